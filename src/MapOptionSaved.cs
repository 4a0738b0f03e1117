/*
 * Saved record for one map: world, level, a score per difficulty, locked by default.
 */
namespace TowerDefense
{
    public class MapOptionSaved
    {
        public int World = 1;
        public int Level = 1;
        public int ScoreEasyMode;
        public int ScoreNormalMode;
        public int ScoreDifficultMode;
        public bool Locked = true;
    }
}
