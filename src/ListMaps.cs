/*
 * Holds a list of map settings; the list starts null.
 */
namespace TowerDefense
{
    using System.Collections.Generic;

    public class ListMaps
    {
        public List<MapOption> Maps;
    }
}
