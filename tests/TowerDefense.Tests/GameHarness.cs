using System;
using System.IO;
using System.Linq;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// The game, its screens and its managers are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TowerDefense.Tests
{
    /// <summary>
    /// The program's own game, started once for the menu and level tests, with its real content and its
    /// storage in a temporary folder. Frames are run through the game's components with a
    /// fixed step, and keys reach the top screen through an InputState, as the screen manager
    /// hands them on.
    /// </summary>
    public sealed class GameHarness
    {
        static GameHarness instance;

        public static GameHarness Instance
        {
            get { return instance ?? (instance = new GameHarness()); }
        }

        public readonly TowerDefenseGame Game;
        public readonly ScreenManager Screens;
        public readonly string SaveFolder;
        TimeSpan total;

        GameHarness()
        {
            string data = Path.Combine(Path.GetTempPath(), "td-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            SaveFolder = Path.Combine(data, "SavedGames", "ImpactOfTowersStorage");
            Game = new TowerDefenseGame();
            Game.RunOneFrame();
            Screens = Game.Components.OfType<ScreenManager>().Single();
        }

        /// <summary>
        /// Runs frames of the given length: every one updated, every tenth and the last drawn.
        /// </summary>
        public void Run(int frames, double seconds = 1 / 60.0)
        {
            for (int i = 0; i < frames; i++)
            {
                total += TimeSpan.FromSeconds(seconds);
                GameTime gameTime = new GameTime(total, TimeSpan.FromSeconds(seconds));
                foreach (IUpdateable component in Game.Components.OfType<IUpdateable>().ToList())
                    component.Update(gameTime);
                if (i % 10 == 9 || i == frames - 1)
                    Screens.Draw(gameTime);
            }
        }

        /// <summary>
        /// The screen that gets the input: the topmost one that is on or coming on.
        /// </summary>
        public GameScreen Top
        {
            get
            {
                return Screens.GetScreens().Last(s => s.ScreenState == ScreenState.Active || s.ScreenState == ScreenState.TransitionOn);
            }
        }

        /// <summary>
        /// Presses the keys for one frame on player one's keyboard, then lets the screens run.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(keys);
            Top.HandleInput(new GameTime(total, TimeSpan.FromSeconds(1 / 60.0)), input);
            Run(60);
        }

        /// <summary>
        /// The entries of a menu screen.
        /// </summary>
        public static System.Collections.Generic.IList<MenuEntry> Entries(GameScreen menu)
        {
            return (System.Collections.Generic.IList<MenuEntry>)typeof(MenuScreen)
                .GetProperty("MenuEntries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
        }

        /// <summary>
        /// Clears the screens, the saves and the trial switch, and opens the main menu the way
        /// the splash screen does.
        /// </summary>
        public void ToMainMenu()
        {
            foreach (GameScreen screen in Screens.GetScreens())
                Screens.RemoveScreen(screen);
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            Screens.AddScreen(new BackgroundScreen(), null);
            Screens.AddScreen(new MainMenuScreen(null), null);
            Run(60);
        }

        /// <summary>
        /// Plays Now, Americas, the first map, at the difficulty the given number of entries
        /// down (Normal, Easy), and waits for the level to come on.
        /// </summary>
        public World StartLevel(int difficultyDown)
        {
            ToMainMenu();
            Choose(1);
            Choose(0);
            Choose(0);
            Choose(difficultyDown);
            Run(120);
            return Assert.IsType<World>(Top);
        }

        /// <summary>
        /// Moves the menu cursor down the given number of entries and selects.
        /// </summary>
        public void Choose(int entriesDown)
        {
            for (int i = 0; i < entriesDown; i++)
                Press(Keys.Down);
            Press(Keys.Enter);
        }
    }
}
