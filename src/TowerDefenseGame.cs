#region Using Statements
using Microsoft.Xna.Framework;
using Kali.Library;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// The game: a 1280x720 window, the screen manager, the audio banks, and the splash screen as
    /// the first screen.
    /// </summary>
    public class TowerDefenseGame : Game
    {
        #region Fields
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        #endregion

        #region Initialization
        /// <summary>
        /// The main game constructor.
        /// </summary>
        public TowerDefenseGame()
        {
            Content.RootDirectory = "Content";

            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // Create the screen manager component.
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            // The audio banks are read from the output folder.
            AudioManager.Initialize(this, "Content/Audio/TowerDefense.xgs", "Content/Audio/Wave Bank.xwb", "Content/Audio/Sound Bank.xsb");

            // Activate the first screen.
            screenManager.AddScreen(new TaldevexGamesScreen(), null);
        }
        #endregion
    }
}
