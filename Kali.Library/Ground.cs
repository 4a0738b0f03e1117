namespace Kali.Library
{
    /// <summary>
    /// One cell of a map grid: what it is made of, what is laid on it, and
    /// whether creeps may walk through it.
    /// </summary>
    public class Ground
    {
        #region Enums

        /// <summary>
        /// The kinds of ground a cell can be made of; each has its own texture.
        /// </summary>
        public enum KingOfGround
        {
            Ground1 = 0,
            Ground2 = 1,
            Ground3 = 2,
            Ground4 = 3,
        }

        #endregion

        #region Properties

        /// <summary>
        /// 1 when creeps may walk through the cell, 0 when it is blocked.
        /// </summary>
        public byte IsPassable { get; set; }

        /// <summary>
        /// Index of the decoration tile laid on the cell.
        /// </summary>
        public int LayoutDecoration { get; set; }

        /// <summary>
        /// The kind of ground of the cell.
        /// </summary>
        public KingOfGround GroundType { get; set; }

        /// <summary>
        /// The decoration laid on the cell, or null.
        /// </summary>
        public Decoration Decoration { get; set; }

        #endregion
    }
}
