namespace TowerDefense
{
    /// <summary>
    /// Game difficulty. It scales creep life (WaveManager) and the final score, which is kept as
    /// the best score for that difficulty (World).
    /// </summary>                
    public enum Difficulties
    {
        /// <summary>
        /// The explicit values keep meaning stable if the number is stored; the order does not
        /// follow increasing difficulty.
        /// </summary>
        Normal = 0, 
        Easy = 1, 
        Expert = 2
    }
}
