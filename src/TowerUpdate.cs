/*
 * Tower damage bounds, fire delay and range, read in that order by TowerUpdateContentReader.
 */
namespace TowerDefense
{
    public class TowerUpdate
    {
        public int DamageMin;
        public int DamageMax;
        public float DelayFire;
        public int Range;
    }
}
