/*
 * Starts levels through the shared GameHarness, drives them with key presses, menu choices and
 * runs of frames, and checks the World that results: creeps, towers, rocks, bombs, gold, lives,
 * score, modes and the screen on top. Each test calls StartLevel itself, then works on that World
 * through its public fields. Some tests change state that outlives them, such as the static
 * WaveManager.Waves list and the save files read back after a win.
 */
using System.IO;
using System.Linq;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TowerDefense.Tests
{
    /// <summary>
    /// Play inside a level, run through the menus into the real World of map001.
    /// </summary>
    public class LevelTests
    {
        /// <summary>
        /// GameHarness.Instance is the same object here and in MenuTests, so every test drives one
        /// game and one screen stack.
        /// </summary>
        readonly GameHarness game = GameHarness.Instance;

        [Fact]
        public void Level_WavesStartOnY_CreepsWalkToTheWarehouse_AndCostLives()
        {
            // After 60 frames there are still no creeps, so a level waits for a wave to be called.
            World world = game.StartLevel(0);
            Assert.Equal("Green Valley", world.map.Name);
            game.Run(60);
            Assert.Empty(world.Creeps);

            // V calls a wave, and its creeps are in world.Creeps right after the press.
            game.Press(Keys.V);
            Assert.NotEmpty(world.Creeps);
            Creep first = world.Creeps[0];
            Vector2 start = first.Position;
            game.Run(60);
            // On this map creeps walk toward larger X, so after 60 frames the first one is right
            // of its start.
            Assert.True(first.Position.X > start.X);

            int lives = world.mapOptions.Lives;
            // 500 more frames give creeps time to reach the warehouse, which costs lives and
            // counts lost animals.
            game.Run(500, 0.05);
            Assert.True(world.mapOptions.Lives < lives);
            Assert.True(world.score.AnimalsLost > 0);

            // The last wave can end while the pop-up of the wave called before it still fades.
            WaveManager.Waves.RemoveRange(1, WaveManager.Waves.Count - 2);
            // RemoveRange(1, Count - 2) keeps only the first and last waves. With 10 waves it
            // removes indices 1 to 8 and leaves 2. A one-unit interval makes the last wave end
            // soon after it is called, so after 60 frames the wave manager must be empty.
            WaveManager.Waves[1].WaveInterval = 1;
            game.Press(Keys.V);
            game.Run(60);
            Assert.True(world.waveManager.IsEmpty);
        }

        [Fact]
        public void Build_ChoosesTheDefense_MovesTheCursor_BuildsForGold_AndShoots()
        {
            World world = game.StartLevel(0);
            int gold = world.mapOptions.Gold;

            // PageDown moves DefenseWanted from 0 to 1, and PageUp moves it back before the cursor
            // is checked.
            game.Press(Keys.PageDown);
            Assert.Equal(1, world.defenseManager.DefenseWanted);
            game.Press(Keys.PageUp);
            Point before = world.SelectedPoint;
            // Up lowers SelectedPoint.Y by one.
            game.Press(Keys.Up);
            Assert.Equal(before.Y - 1, world.SelectedPoint.Y);

            // A laser tower just above the creeps' row.
            world.SelectedPoint = new Point(10, 8);
            // C builds the chosen defense at SelectedPoint and takes its Price from the gold. The
            // new tower must mark cell [11][9] impassable.
            game.Press(Keys.C);
            Tower tower = Assert.Single(world.Towers);
            Assert.Equal(gold - tower.Price, world.mapOptions.Gold);
            Assert.Equal(0, world.map.Area[11][9].IsPassable);

            game.Press(Keys.V);
            // Up to 40 rounds of 20 frames, 800 frames in all, stopping at the first kill. A kill
            // pays gold, so gold ends above what was left after building.
            int killed = 0;
            for (int i = 0; i < 40 && killed == 0; i++)
            {
                game.Run(20, 0.05);
                killed = world.score.CreepsDestroyed;
            }
            Assert.True(killed > 0);
            Assert.True(world.mapOptions.Gold > gold - tower.Price);
        }

        [Fact]
        public void Build_IsRefused_WhenItBlocksEveryPath_OrGoldIsShort()
        {
            World world = game.StartLevel(0);
            // A wall across the map with a gap of two cells at rows 9 and 10.
            for (int y = 2; y < 20; y++)
                if (y != 9 && y != 10)
                    world.map.Area[12][y].IsPassable = 0;

            // A tower at (12, 9) would close the gap, so it is refused: no tower appears and the
            // cell stays passable.
            world.SelectedPoint = new Point(12, 9);
            game.Press(Keys.C);
            Assert.Empty(world.Towers);
            Assert.Equal(1, world.map.Area[12][9].IsPassable);

            world.SelectedPoint = new Point(5, 5);
            // With 1 gold the build fails on cost, and the selection zone reports NotEnoughGold
            // instead of a blocked path.
            world.mapOptions.Gold = 1;
            game.Press(Keys.C);
            Assert.Empty(world.Towers);
            Assert.Equal(SelectionZone.BuildableStates.NotEnoughGold, world.selectionZone.BuildableState);
        }

        [Fact]
        public void TowerUpgradeAndSell_RockBuildAndSell_AndTheBombs()
        {
            World world = game.StartLevel(0);
            // 5000 gold is enough for the tower, its upgrade, the rock and all three bombs bought
            // below.
            world.mapOptions.Gold = 5000;
            world.SelectedPoint = new Point(6, 6);
            game.Press(Keys.C);
            Tower tower = Assert.Single(world.Towers);

            // On the tower the panel upgrades it, then sells it.
            Assert.Equal(World.Modes.Upgrade, world.currentMode);
            int gold = world.mapOptions.Gold;
            // Space on the first panel entry upgrades the tower. TowerUpdateIndex becomes 1 and
            // the upgrade cost comes off the gold.
            game.Press(Keys.Space);
            Assert.Equal(1, tower.TowerUpdateIndex);
            Assert.True(world.mapOptions.Gold < gold);
            gold = world.mapOptions.Gold;
            // Sell is read after the upgrade, and selling must refund exactly that amount and free
            // cell [6][6].
            int sell = tower.Sell;
            game.Press(Keys.PageDown);
            game.Press(Keys.Space);
            Assert.Empty(world.Towers);
            Assert.Equal(gold + sell, world.mapOptions.Gold);
            Assert.Equal(1, world.map.Area[6][6].IsPassable);

            // The rock follows the eight towers.
            for (int i = 0; i < 8; i++)
                game.Press(Keys.PageDown);
            // Eight PageDown presses step past the towers to the Block type.
            Assert.Equal(World.DefenseTypes.Block, world.currentDefenseType);
            gold = world.mapOptions.Gold;
            game.Press(Keys.C);
            Rock rock = Assert.Single(world.Rocks);
            Assert.Equal(gold - rock.Price, world.mapOptions.Gold);
            Assert.Equal(0, world.map.Area[6][6].IsPassable);
            // Space on the rock sells it, and its cell becomes passable again.
            game.Press(Keys.Space);
            Assert.Empty(world.Rocks);
            Assert.Equal(1, world.map.Area[6][6].IsPassable);

            // Each of the three bombs is bought and goes off.
            game.Press(Keys.V);
            for (int bomb = 0; bomb < 3; bomb++)
            {
                game.Press(Keys.PageDown);
                Assert.Equal(World.DefenseTypes.Bomb, world.currentDefenseType);
                gold = world.mapOptions.Gold;
                game.Press(Keys.C);
                Assert.Equal(gold - Bomb.Bombs[bomb].Price, world.mapOptions.Gold);
            }
            // After 300 frames all three bombs have gone off and left world.Bombs.
            game.Run(300);
            Assert.Empty(world.Bombs);
        }
    
        [Fact]
        public void ViewMode_CallsTheNextWaveEarlyWithTheTimeBonus_ShowsImpassableCells_AndZooms()
        {
            World world = game.StartLevel(0);
            // V calls the first wave, then D switches from the starting mode to View with the
            // Stats display.
            game.Press(Keys.V);
            game.Press(Keys.D);
            Assert.Equal(World.Modes.View, world.currentMode);
            Assert.Equal(World.DisplayTypes.Stats, world.currentDisplayType);

            // The first wave lasts 25 s; about 2 s have run, and it is wave 1 of the level.
            game.Press(Keys.V);
            // About 23 s of the 25 s wave remain, so the range is 2 × 22.5 = 45 to 2 × 23.5 = 47.
            Assert.InRange(world.score.TimeSaved, 2 * (25 - 2.5), 2 * (25 - 1.5));

            // F shows impassable cells, OemPlus zooms past 1, and D then leads on to Arsenal mode.
            game.Press(Keys.F);
            Assert.True(world.map.ShowPassablePoints);
            game.Press(Keys.OemPlus);
            Assert.True(world.camera.Zoom > 1f);
            game.Press(Keys.D);
            Assert.Equal(World.Modes.Arsenal, world.currentMode);
        }

        [Fact]
        public void Pause_Resumes_OpensOptionsAsAPopupBackToPause_Restarts_AndQuits()
        {
            World world = game.StartLevel(0);
            // Escape pauses, and Enter resumes with the same World on top.
            game.Press(Keys.Escape);
            Assert.IsType<PauseMenuScreen>(game.Top);
            game.Press(Keys.Enter);
            Assert.Same(world, game.Top);

            game.Press(Keys.Escape);
            // Entry 2 of the pause menu opens the options as a popup, and Escape from it returns
            // to the pause menu rather than the level.
            game.Choose(2);
            Assert.True(Assert.IsType<OptionsMenuScreen>(game.Top).IsPopup);
            game.Press(Keys.Escape);
            Assert.IsType<PauseMenuScreen>(game.Top);

            // Entry 1 restarts the level, and after 120 frames a new World object is on top.
            game.Choose(1);
            game.Run(120);
            World restarted = Assert.IsType<World>(game.Top);
            Assert.NotSame(world, restarted);

            game.Press(Keys.Escape);
            // Entry 3 quits to the map menu.
            game.Choose(3);
            Assert.IsType<MapMenuScreen>(game.Top);
        }

        [Fact]
        public void Win_ShowsTheScore_SavesTheBestScoreOfTheDifficulty_UnlocksTheNextMap_AndAdvances()
        {
            // The level opened by StartLevel(1) runs on Easy.
            World world = game.StartLevel(1);
            Assert.Equal(Difficulties.Easy, world.gameOptions.Difficulty);
            // Every wave is called at once, and every creep dies before it reaches the warehouse.
            for (int i = 0; i < 200 && game.Top == world; i++)
            {
                // V is pressed in the first 13 rounds to call the waves. Every creep is killed
                // with Die(null, false) before it can cost a life. The loop ends once the World
                // leaves the top, at most after 200 rounds.
                if (i < 13)
                    game.Press(Keys.V);
                foreach (Creep creep in world.Creeps)
                    creep.Die(null, false);
                game.Run(10, 0.05);
            }
            Assert.StartsWith("You Win", MenuTests.Message(game.Top));

            // Score is kills plus whole seconds of TimeSaved, minus 200 per lost animal. On Easy
            // 60 % of it is saved. For example, 100 kills and 45.7 s give 145, which is saved as
            // 87.
            int score = world.score.CreepsDestroyed + (int)world.score.TimeSaved - world.score.AnimalsLost * 200;
            Assert.Equal(0, world.score.AnimalsLost);
            ListMapsSaved saved;
            // The save file is read back with XmlSerializer as a ListMapsSaved.
            using (FileStream file = File.OpenRead(Path.Combine(game.SaveFolder, "savegame.jmc")))
                saved = (ListMapsSaved)new System.Xml.Serialization.XmlSerializer(typeof(ListMapsSaved)).Deserialize(file);
            Assert.Equal((int)(score * 0.6), saved.Maps[0].ScoreEasyMode);
            Assert.Equal(0, saved.Maps[0].ScoreNormalMode);
            // Only the next map is unlocked, and the options saved on the device hold MapIndex 2.
            Assert.False(saved.Maps[1].Locked);
            Assert.True(saved.Maps[2].Locked);
            Assert.Equal(2, OptionsMenuScreen.DoLoadOptions(game.Screens.Device).MapIndex);

            // Enter closes the win box, and after 60 frames the map menu is on top.
            game.Press(Keys.Enter);
            game.Run(60);
            Assert.IsType<MapMenuScreen>(game.Top);
        }

        [Fact]
        public void Lose_WhenTheLivesAreGone_ShowsGameOver_AndGoesBackToTheMenus()
        {
            World world = game.StartLevel(0);
            // With one life, the first creep to reach the warehouse ends the game.
            world.mapOptions.Lives = 1;
            game.Press(Keys.V);
            // Up to 100 rounds of 10 frames, stopping once the World is no longer on top.
            for (int i = 0; i < 100 && game.Top == world; i++)
                game.Run(10, 0.05);
            Assert.Equal(0, world.mapOptions.Lives);
            Assert.StartsWith(" Game Over", MenuTests.Message(game.Top));

            game.Press(Keys.Enter);
            game.Run(60);
            Assert.IsType<MapMenuScreen>(game.Top);
        }
    }
}
