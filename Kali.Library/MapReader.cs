#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Kali.Library
{
    /// <summary>
    /// Reads a Map from content. The fields come in this order: Name,
    /// AnimalTextureName, Width, Height, TileSize; then for x from 0 to Width - 1
    /// and for y from 0 to Height - 1 a cell as byte IsPassable, int GroundType,
    /// int LayoutDecoration; then the count of start points and each start point
    /// as int X, int Y; then the end point as int X, int Y.
    /// </summary>
    public class MapReader : ContentTypeReader<Map>
    {
        protected override Map Read(ContentReader input, Map existingInstance)
        {
            Map map = existingInstance ?? new Map();

            map.Name = input.ReadString();
            map.AnimalTextureName = input.ReadString();
            map.Width = input.ReadInt32();
            map.Height = input.ReadInt32();
            map.SetTileSize(input.ReadInt32());

            map.Area = new Ground[map.Width][];
            for (int x = 0; x < map.Width; x++)
            {
                map.Area[x] = new Ground[map.Height];
                for (int y = 0; y < map.Height; y++)
                {
                    Ground ground = new Ground();
                    ground.IsPassable = input.ReadByte();
                    ground.GroundType = (Ground.KingOfGround)input.ReadInt32();
                    ground.LayoutDecoration = input.ReadInt32();
                    map.Area[x][y] = ground;
                }
            }

            int startPointCount = input.ReadInt32();
            map.StartPoints = new System.Collections.Generic.List<Point>(startPointCount);
            for (int i = 0; i < startPointCount; i++)
            {
                int x = input.ReadInt32();
                int y = input.ReadInt32();
                map.StartPoints.Add(new Point(x, y));
            }

            int endX = input.ReadInt32();
            int endY = input.ReadInt32();
            map.EndPoint = new Point(endX, endY);

            return map;
        }
    }
}
