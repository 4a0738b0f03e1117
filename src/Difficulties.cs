namespace TowerDefense
{
    /// <summary>
    /// Indicates difficult configuration for drop and spawn rates which also effects the amount of
    /// money the player is given by killing creeps.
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
