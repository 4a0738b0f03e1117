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
            ContentManager content = new ContentManager(GameHarness.Instance.Game.Services, "Content");
            Creep.LoadContent(content);
            ListMaps maps = content.Load<ListMaps>("Maps/maps");
            Assert.Equal(10, maps.Maps.Count);

            for (int i = 1; i <= maps.Maps.Count; i++)
            {
                Map map = content.Load<Map>("Maps/map" + i.ToString("000"));
                foreach (Point start in map.StartPoints)
                    Assert.NotNull(new PathFinder(map.Area).FindPath(start, map.EndPoint));

                foreach (Wave wave in content.Load<List<Wave>>("Waves/waves" + i.ToString("000")))
                {
                    Creep creep = Creep.Creeps[wave.CreepLevel - 1][wave.CreepIdentifiant];
                    Assert.Equal(wave.CreepLevel, creep.Level);
                }
            }
            content.Unload();
        }
    }
}
