/*
 * Score tallies, each starting at zero until set.
 */
namespace TowerDefense
{
    public class Score
    {
        public int CreepsDestroyed;
        public double TimeSaved;
        public int AnimalsLost;
        public int RandomBonus;
    }
}
