using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TowerDefense
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    public class LoadingScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// When false, nothing is drawn while waiting.
        /// </summary>
        bool loadingIsSlow;
        /// <summary>
        /// Set in Draw and read in Update, so the load only starts after a frame has been drawn
        /// without the old screens.
        /// </summary>
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        #endregion

        #region Initialization

        /// <summary>
        /// The constructor is private: loading screens should
        /// be activated via the static Load method instead.
        /// </summary>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // Fades in over half a second while the exiting screens fade out.
            TransitionOnTime = System.TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();


            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);
            // Added after the ExitScreen loop, so the loading screen is not itself told to exit.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // If all the previous screens have finished transitioning off, it is time to
            // actually perform the load.
            if (otherScreensAreGone)
            {
                // Remove this screen first, so it is gone from the list before the new screens are
                // added.
                ScreenManager.RemoveScreen(this);

                // Screens are added in array order, and null entries are skipped.
                foreach (GameScreen screen in screensToLoad)
                {
                    //check for a null screen, the host screen may not be set.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Active means this screen's own fade-in is complete. Length 1 means every other
            // screen has been removed; any screen added meanwhile delays the load.
            if ((ScreenState == ScreenState.Active) && (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString("LOADING");
                // Centred text, e.g. a 1280x720 viewport and 200x40 text gives (540, 340).
                Vector2 textPosition = (viewportSize - textSize) / 2;

                // The text alpha follows this screen's transition, so LOADING fades in.
                Color color = new Color(255, 255, 255, (int)TransitionAlpha);
                                
                spriteBatch.Begin();
                // A black fill covers the whole viewport behind the text.
                spriteBatch.Draw(ScreenManager.Blank, new Rectangle(0, 0, (int)viewportSize.X, (int)viewportSize.Y), Color.Black);
                spriteBatch.DrawString(font, "LOADING", textPosition, color);
                spriteBatch.End(); 
            }
        }

        #endregion
    }
}
