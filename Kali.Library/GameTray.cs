using System.Xml;

namespace Kali.Library
{
    /// <summary>
    /// A tray of tiles: a Width x Height grid of ground cells, indexed [x][y].
    /// </summary>
    public class GameTray
    {
        #region Fields

        /// <summary>
        /// Number of cells across.
        /// </summary>
        public int Width;

        /// <summary>
        /// Number of cells down.
        /// </summary>
        public int Height;

        /// <summary>
        /// The cells, indexed [x][y].
        /// </summary>
        public Ground[][] Area;

        /// <summary>
        /// Width in pixels of the tile set the decoration tiles are cut from.
        /// </summary>
        public int WidthTileSet;

        /// <summary>
        /// Size in pixels of one square tile.
        /// </summary>
        protected int tileSize = 32;

        #endregion

        #region Loading

        /// <summary>
        /// Reads the third layer of a tray file (the decorations). The base tray has
        /// nothing to read there; derived trays override it.
        /// </summary>
        public virtual void LoadLayer3(XmlTextReader reader)
        {
        }

        #endregion
    }
}
