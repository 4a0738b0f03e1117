/*
 * Tests the menu screens by driving the shared GameHarness: Choose picks an entry by index, Press
 * sends a key, Run advances frames, and Top gives the screen on top. Dialog text is read through
 * Message, which LevelTests also uses. Several tests delete or overwrite files in the harness save
 * folder, or change shared settings such as TVResizer.Zoom, the AudioManager flags or
 * Game._shouldExit. They then set those back so later tests start with zoom 0, sound on and no
 * pending exit.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TowerDefense.Tests
{
    /// <summary>
    /// The menus, run through the program's own start and screens.
    /// </summary>
    public class MenuTests
    {
        readonly GameHarness game = GameHarness.Instance;

        /// <summary>
        /// Reads the non-public instance field "message" of MessageBoxScreen. If the field is
        /// absent, GetField returns null and the call throws; box must be a MessageBoxScreen or
        /// GetValue throws.
        /// </summary>
        internal static string Message(GameScreen box)
        {
            return (string)typeof(MessageBoxScreen).GetField("message", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>
        /// Loads the options file from the harness's current storage device.
        /// </summary>
        GameOption SavedOptions()
        {
            return OptionsMenuScreen.DoLoadOptions(game.Screens.Device);
        }

        [Fact]
        public void Start_SplashThenMainMenu_WritesTheOptionsFile()
        {
            // Empties the screen stack and deletes the save folder so the start runs as a first
            // launch from the splash screen.
            foreach (GameScreen screen in game.Screens.GetScreens())
                game.Screens.RemoveScreen(screen);
            if (Directory.Exists(game.SaveFolder))
                Directory.Delete(game.SaveFolder, true);
            game.Screens.AddScreen(new TaldevexGamesScreen(), null);

            game.Run(80, 0.1);

            // The splash has gone; the background lies under the main menu.
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, game.Screens.GetScreens().Select(s => s.GetType()));
            // The options file exists after start even though the folder was deleted before it.
            Assert.True(File.Exists(Path.Combine(game.SaveFolder, "saveoptions.jmc")));
            Assert.NotNull(AudioManager.introductionCue);

            // While no device is chosen, the menu asks for one once, however many frames it runs.
            game.Screens.Device = null;
            // With the device cleared, two updates of a new main menu must add only one
            // StorageScreen, and 10 frames later a device is set again.
            MainMenuScreen menu = new MainMenuScreen(null);
            game.Screens.AddScreen(menu, null);
            menu.Update(new GameTime(), false, false);
            menu.Update(new GameTime(), false, false);
            Assert.Single(game.Screens.GetScreens().OfType<StorageScreen>());
            game.Run(10);
            Assert.NotNull(game.Screens.Device);
        }

        [Fact]
        public void History_SelectTurnsThePages_AndCancelSkipsToTheMenu()
        {
            game.ToMainMenu();
            game.Choose(0);
            game.Run(20);
            Assert.IsType<HistoryScreen>(game.Top);

            // Five Enters turn the pages while the history stays on top, and the sixth leaves to
            // the main menu.
            for (int page = 1; page < 6; page++)
                game.Press(Keys.Enter);
            Assert.IsType<HistoryScreen>(game.Top);
            game.Press(Keys.Enter);
            Assert.IsType<MainMenuScreen>(game.Top);

            game.Choose(0);
            game.Run(20);
            // Escape on the first page goes straight back to the main menu.
            game.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(game.Top);
        }

        [Fact]
        public void Options_TogglesAndResize_AreSavedByBack_AndReadAgainAtTheNextStart()
        {
            game.ToMainMenu();
            game.Choose(3);
            Assert.IsType<OptionsMenuScreen>(game.Top);

            game.Choose(2);                    // Play Music
            game.Choose(1);                    // Play Sounds
            game.Choose(1);                    // Resize Screen: 4 %
            game.Choose(0);                    // Resize Screen: 8 %
            // One press of Play Music turned music off, and the two Resize presses left the zoom
            // at 8.
            Assert.False(AudioManager.PlayMusics);
            Assert.Equal(8f, game.Screens.TVResizer.Zoom);
            // Back saves them even where no options file has been saved yet.
            File.Delete(Path.Combine(game.SaveFolder, "saveoptions.jmc"));
            game.Press(Keys.Escape);

            // The reloaded file holds all three changes.
            GameOption saved = SavedOptions();
            Assert.False(saved.PlayMusic);
            Assert.False(saved.PlaySounds);
            Assert.Equal(8f, saved.ResizeScreen);

            // A new main menu (as after a restart) reads them back.
            game.Screens.TVResizer.Zoom = 0;
            foreach (GameScreen screen in game.Screens.GetScreens())
                game.Screens.RemoveScreen(screen);
            game.Screens.AddScreen(new MainMenuScreen(null), null);
            game.Run(10);
            Assert.Equal(8f, game.Screens.TVResizer.Zoom);
            Assert.False(AudioManager.PlaySounds);
            // Puts zoom and both sound flags back for the tests that follow.
            game.Screens.TVResizer.Zoom = 0;
            AudioManager.PlayMusics = AudioManager.PlaySounds = true;
        }

        [Fact]
        public void Options_ControlsAndHelp_OpenAndGoBack()
        {
            game.ToMainMenu();
            game.Choose(3);
            // Options entry 0 opens the controls and entry 1 the help, and Escape from each
            // returns to the options menu.
            game.Choose(0);
            Assert.IsType<ControlsMenuScreen>(game.Top);
            game.Press(Keys.Escape);
            game.Choose(1);
            Assert.IsType<HelpsMenuScreen>(game.Top);
            game.Press(Keys.Escape);
            Assert.IsType<OptionsMenuScreen>(game.Top);
        }

        [Fact]
        public void PurchaseFullVersion_InTheTrial_BuysNothing()
        {
            game.ToMainMenu();
            // In trial mode, choosing the purchase entry leaves the main menu on top with that
            // entry still offered.
            game.Choose(2);
            Assert.True(Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode);
            Assert.IsType<MainMenuScreen>(game.Top);
            Assert.Contains(GameHarness.Entries(game.Top), e => e.Text == "Purchase Full Version");
        }

        [Fact]
        public void Exit_AsksFirst_CancelReturns_AcceptQuits()
        {
            game.ToMainMenu();
            game.Choose(4);
            Assert.Equal("Do you want to exit?", Message(game.Top));
            game.Press(Keys.Escape);
            Assert.IsType<MainMenuScreen>(game.Top);

            // Game keeps its exit request in the private field _shouldExit. The test reads it to
            // confirm the exit was accepted, then clears it so the shared game goes on running.
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            // One Enter opens the question again from the still-selected entry, and the next
            // accepts it.
            game.Press(Keys.Enter);
            game.Press(Keys.Enter);
            Assert.True((bool)shouldExit.GetValue(game.Game));
            shouldExit.SetValue(game.Game, false);
        }

        [Fact]
        public void MapMenu_OpenMapGoesToDifficulty_LockedAndFullVersionMapsAreRefused()
        {
            game.ToMainMenu();
            game.Choose(1);
            Assert.IsType<ContinentsMenuScreen>(game.Top);
            // A save file that can't be read is written anew.
            File.WriteAllText(Path.Combine(game.SaveFolder, "savegame.jmc"), "not a save");
            // Opening the first continent replaces the unreadable save with a fresh ListMapsSaved
            // XML file, and the map menu lists five entries.
            game.Choose(0);
            Assert.IsType<MapMenuScreen>(game.Top);
            Assert.Contains("<ListMapsSaved", File.ReadAllText(Path.Combine(game.SaveFolder, "savegame.jmc")));
            Assert.Equal(5, GameHarness.Entries(game.Top).Count);

            // Entry 1 is a locked map and shows a box, which Enter closes. Entry 4 leads to the
            // difficulty menu.
            game.Choose(1);
            Assert.StartsWith("Map locked", Message(game.Top));
            game.Press(Keys.Enter);
            game.Choose(4);
            Assert.IsType<DifficultiesMenuScreen>(game.Top);
            Assert.Equal(new[] { "Normal", "Easy", "Expert", "Back" }, GameHarness.Entries(game.Top).Select(e => e.Text));

            // Back, entry 3, returns to the map menu.
            game.Choose(3);
            Assert.IsType<MapMenuScreen>(game.Top);
            game.Press(Keys.Escape);
            // With no device, the maps are offered as on a first run.
            game.Screens.Device = null;
            // With no device, the next two choices end on the refusal reserved for the full
            // version.
            game.Choose(1);
            game.Choose(0);
            Assert.StartsWith("Available only on FULL VERSION", Message(game.Top));
        }
    }
}
