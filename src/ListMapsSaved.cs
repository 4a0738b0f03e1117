/*
 * Holds a list of saved map records; the list starts null.
 */
namespace TowerDefense
{
    using System.Collections.Generic;

    public class ListMapsSaved
    {
        public List<MapOptionSaved> Maps;
    }
}
