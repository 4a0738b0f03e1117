/*
 * Per-map settings: world and level 1, gold 1000, lives 10, both flags true by default.
 */
namespace TowerDefense
{
    public class MapOption
    {
        public int World = 1;
        public int Level = 1;
        public int Gold = 1000;
        public int Lives = 10;
        public bool FullVersionOnly = true;
        public bool Locked = true;
    }
}
