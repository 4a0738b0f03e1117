/*
 * Checks the shipped content that the levels rest on, loaded through the harness's one game. For
 * each listed map, every start point must have a path to the end point, and each wave must name a
 * creep of the level it gives. A second test feeds LoadLayer3 rows written back to back and checks
 * where each value lands.
 */
using System.Collections.Generic;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace TowerDefense.Tests
{
    /// <summary>
    /// The shipped data the levels rest on.
    /// </summary>
    public class ContentTests
    {
        [Fact]
        public void EveryMap_LetsEachStartPointReachTheWarehouse_AndItsWavesNameLoadedCreeps()
        {
            // Borrows the services of the harness's game, so no second game is made.
            ContentManager content = new ContentManager(GameHarness.Instance.Game.Services, "Content");
            Creep.LoadContent(content);
            ListMaps maps = content.Load<ListMaps>("Maps/maps");
            Assert.Equal(10, maps.Maps.Count);

            // Files are numbered from 1 with three digits; i = 7 reads "Maps/map007".
            for (int i = 1; i <= maps.Maps.Count; i++)
            {
                Map map = content.Load<Map>("Maps/map" + i.ToString("000"));
                foreach (Point start in map.StartPoints)
                    Assert.NotNull(new PathFinder(map.Area).FindPath(start, map.EndPoint));

                foreach (Wave wave in content.Load<List<Wave>>("Waves/waves" + i.ToString("000")))
                {
                    // Creep levels count from 1, so level 1 is at index 0.
                    Creep creep = Creep.Creeps[wave.CreepLevel - 1][wave.CreepIdentifiant];
                    Assert.Equal(wave.CreepLevel, creep.Level);
                }
            }
            content.Unload();
        }

        [Fact]
        public void MapLayer_ReadsEveryRow_AlsoWhenNoWhitespaceLiesBetweenThem()
        {
            // Two columns by three rows; Area is indexed [x][y].
            ExtendedGameTray tray = new ExtendedGameTray { Width = 2, Height = 3, WidthTileSet = 64 };
            tray.Area = new Ground[2][];
            for (int x = 0; x < 2; x++)
                tray.Area[x] = new[] { new Ground(), new Ground(), new Ground() };

            using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(
                "<layer><RowInfo>1,-1</RowInfo><RowInfo>-1,2</RowInfo><RowInfo>3,4</RowInfo></layer>")))
            {
                // Moves onto the layer element before LoadLayer3 reads its rows.
                reader.Read();
                tray.LoadLayer3(reader);
            }

            // Each RowInfo is one row, so column 0 gathers the first value of every row: 1, -1, 3.
            Assert.Equal(new[] { 1, -1, 3 }, Creep.ArrayPoints[0]);
            Assert.Equal(new[] { -1, 2, 4 }, Creep.ArrayPoints[1]);
            // The 4 at row 2, column 1 lands in Area[1][2].
            Assert.Equal(4, tray.Area[1][2].LayoutDecoration);
        }
    }
}
