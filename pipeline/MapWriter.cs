#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
#endregion

namespace TowerDefense.Pipeline
{
    #region Data

    /// <summary>
    /// Build-time form of Kali.Library.Map. The grid is given as Rows, one string per row
    /// (y), one character per cell (x):
    ///   '.' passable Ground1,  ',' passable Ground2,
    ///   '#' blocked Ground3,   '~' blocked Ground4.
    /// Every row has the same length; Width is that length and Height the number of rows.
    /// </summary>
    public class MapData
    {
        public string Name;
        public string AnimalTextureName;
        public int TileSize = 32;
        public string[] Rows;
        public List<Point> StartPoints = new List<Point>();
        public Point EndPoint;
    }

    #endregion

    #region Writer

    /// <summary>
    /// Writes a map in the layout Kali.Library's MapReader reads: name, animal texture, width,
    /// height, tile size, then column by column (x outer, y inner) each cell's passability
    /// (byte), ground type and layout decoration (int), then the start points and the end point.
    /// </summary>
    [ContentTypeWriter]
    public class MapWriter : ContentTypeWriter<MapData>
    {
        protected override void Write(ContentWriter output, MapData value)
        {
            int height = value.Rows.Length;
            int width = value.Rows[0].Length;

            foreach (string row in value.Rows)
            {
                if (row.Length != width)
                    throw new InvalidContentException(String.Format("Map \"{0}\": every row must be {1} cells long.", value.Name, width));
            }

            output.Write(value.Name);
            output.Write(value.AnimalTextureName);
            output.Write(width);
            output.Write(height);
            output.Write(value.TileSize);

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    char cell = value.Rows[y][x];

                    output.Write(IsPassable(cell) ? (byte)1 : (byte)0);
                    output.Write(GroundType(cell, value.Name));
                    // No decoration layer: the ground tiles are the whole picture.
                    output.Write(0);
                }
            }

            output.Write(value.StartPoints.Count);
            foreach (Point point in value.StartPoints)
            {
                output.Write(point.X);
                output.Write(point.Y);
            }

            output.Write(value.EndPoint.X);
            output.Write(value.EndPoint.Y);
        }

        static bool IsPassable(char cell)
        {
            return cell == '.' || cell == ',';
        }

        /// <summary>
        /// Ground.KingOfGround as int: Ground1 = 0 .. Ground4 = 3.
        /// </summary>
        static int GroundType(char cell, string mapName)
        {
            switch (cell)
            {
                case '.': return 0;
                case ',': return 1;
                case '#': return 2;
                case '~': return 3;
                default:
                    throw new InvalidContentException(String.Format("Map \"{0}\": unknown cell '{1}'.", mapName, cell));
            }
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "Kali.Library.Map, Kali.Library";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "Kali.Library.MapReader, Kali.Library";
        }
    }

    #endregion
}
