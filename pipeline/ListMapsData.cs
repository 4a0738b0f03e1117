#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
#endregion

namespace TowerDefense.Pipeline
{
    /// <summary>
    /// Build-time form of TowerDefense.ListMaps. It has no content reader in the game, so it is
    /// written and read reflectively: the fields match the game type's in name, type and order.
    /// </summary>
    [ContentSerializerRuntimeType("TowerDefense.ListMaps, TowerDefense")]
    public class ListMapsData
    {
        public List<MapOptionData> Maps = new List<MapOptionData>();
    }

    /// <summary>
    /// Build-time form of TowerDefense.MapOption, written reflectively.
    /// </summary>
    [ContentSerializerRuntimeType("TowerDefense.MapOption, TowerDefense")]
    public class MapOptionData
    {
        public int World = 1;
        public int Level = 1;
        public int Gold = 1000;
        public int Lives = 10;
        public bool FullVersionOnly = true;
        public bool Locked = true;
    }
}
