/*
 * Reads one map layer from XML into two grids indexed by column, then row: the static
 * Creep.ArrayPoints table of raw tile indices, and the tray's Area cells. Each RowInfo element
 * holds one row of comma-separated indices; rows fill from zero in the order they appear, and
 * columns follow each entry's position in its row. Reading stops at the closing layer tag, and
 * then control passes to the base loader. An entry of -1 is stored in ArrayPoints but leaves its
 * Area cell unchanged.
 */
using System;
using System.Xml;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Kali.Library;


namespace TowerDefense
{
    public class ExtendedGameTray : GameTray
    {
        public override void LoadLayer3(XmlTextReader reader)
        {
            // The table is replaced on every load, so values from an earlier map are dropped. A
            // row longer than Width, or more RowInfo rows than Height, throws
            // IndexOutOfRangeException.
            Creep.ArrayPoints = new int[base.Width][];
            for (int i = 0; i < base.Width; i++)
                Creep.ArrayPoints[i] = new int[base.Height];

            int row = 0;
            while (reader.Read())
            {
                // Only the end of the layer element stops the loop, matched without regard to
                // case, so elements other than RowInfo are skipped.
                if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name.Equals("layer", StringComparison.OrdinalIgnoreCase)))
                    break;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "RowInfo":
                            // ReadString stops on the row's end tag, so the loop's Read reaches
                            // the next element even when no whitespace lies between them.
                            string[] tileIndices = reader.ReadString().Split(',');
                            for (int col = 0; col < tileIndices.Length; col++)
                            {
                                // An entry that is not an integer, such as the empty string after
                                // a trailing comma, throws FormatException.
                                Creep.ArrayPoints[col][row] = int.Parse(tileIndices[col]);
                                if (Convert.ToInt32(tileIndices[col]) != -1)
                                {
                                    // Any index other than -1 marks the cell as decorated ground
                                    // that carries this layout index.
                                    Area[col][row].LayoutDecoration = Convert.ToInt32(tileIndices[col]);
                                    Area[col][row].GroundType = Ground.KingOfGround.Ground4;
                                    Area[col][row].Decoration = new Decoration();

                                    int colUV = WidthTileSet / tileSize;
                                    int xUV = Area[col][row].LayoutDecoration % colUV - 1;
                                    if (xUV == -1)
                                        xUV = colUV - 1;
                                    int yUV = (Area[col][row].LayoutDecoration - 1) / colUV;
                                }
                            }
                            // Only RowInfo elements advance the row.
                            row++;
                            break;
                    }

                }
            }

            // The base tray reads nothing more here.
            base.LoadLayer3(reader);
        }

    }
}
