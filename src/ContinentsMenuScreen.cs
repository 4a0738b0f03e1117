/*
 * Offers the continents as menu entries and, when one is chosen, stores its number in the shared
 * GameOption and rebuilds the menu stack through LoadingScreen. The choice lives only in
 * gameOptions, the one object passed to every screen built here, so the new main, continents and
 * map screens all read the updated continent and map index. Drawing adds the end game background
 * once the game is finished, plus the back and select hints, and leaves the menu entries to the
 * base MenuScreen.
 */
#region Using Statements
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Lets the player pick the continent whose maps are offered next.
    /// </summary>
    class ContinentsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry americaMenuEntry;
        MenuEntry europaMenuEntry;
        MenuEntry asiaMenuEntry;
        /// <summary>
        /// Shared with every screen this class creates; the selection handlers below write
        /// ContinentIndex and MapIndex into it.
        /// </summary>
        GameOption gameOptions;
        ContentManager content;
        Texture2D worldMapTexture;
        Texture2D endGameTexture;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public ContinentsMenuScreen(GameOption gameOptions) : base("Continents")
        {
            // Create our menu entries.
            this.gameOptions = gameOptions;

            europaMenuEntry = new MenuEntry("Europe");
            americaMenuEntry = new MenuEntry("Americas");
            asiaMenuEntry = new MenuEntry("Asia");

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            europaMenuEntry.Selected += EuropaMenuEntrySelected;
            americaMenuEntry.Selected += AmericaMenuEntrySelected;
            asiaMenuEntry.Selected += AsiaMenuEntrySelected;
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(americaMenuEntry);
            MenuEntries.Add(asiaMenuEntry);

            // Puts the cursor on the current continent: ContinentIndex counts from 1 while entries
            // count from 0, so ContinentIndex 2 (Asia) gives 1, the second entry added.
            selectedEntry = gameOptions.ContinentIndex - 1;
        }

        #endregion
        public override void LoadContent()
        {
            // Created on the first load and reused on any later load of this screen.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            endGameTexture = content.Load<Texture2D>("Screens/endgamebackground");

            base.LoadContent();
        }

        /// <summary>
        /// Releases what this screen's content manager loaded.
        /// </summary>
        public override void UnloadContent()
        {
            // Drops every asset loaded through this screen's own content manager, here the end
            // game background.
            content.Unload();
        }
        #region Handle Input

        /// <summary>
        /// Event handler for when the Americas menu entry is selected.
        /// </summary>
        void AmericaMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Checked before ContinentIndex is overwritten: moving to another continent restarts
            // at map 1, while picking the current one keeps the chosen map.
            if (gameOptions.ContinentIndex != 1)
                gameOptions.MapIndex = 1;

            gameOptions.ContinentIndex = 1;

            // Replaces the screens with a fresh background, main menu, continents menu and map
            // menu, all sharing gameOptions, so the map menu opens for the continent just stored.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(),
                new MainMenuScreen(gameOptions), new ContinentsMenuScreen(gameOptions), new MapMenuScreen(gameOptions));
        }

        /// <summary>
        /// Same steps as the Americas handler, with continent number 2.
        /// </summary>
        void AsiaMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (gameOptions.ContinentIndex != 2)
                gameOptions.MapIndex = 1;

            gameOptions.ContinentIndex = 2;

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(),
                new MainMenuScreen(gameOptions), new ContinentsMenuScreen(gameOptions), new MapMenuScreen(gameOptions));
        }

        /// <summary>
        /// Same steps as the Americas handler, with continent number 3.
        /// </summary>
        void EuropaMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (gameOptions.ContinentIndex != 3)
                gameOptions.MapIndex = 1;

            gameOptions.ContinentIndex = 3;

            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new BackgroundScreen(),
                new MainMenuScreen(gameOptions), new ContinentsMenuScreen(gameOptions), new MapMenuScreen(gameOptions));
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the end game background, the button hints and the menu entries.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Get user hardware/application properties.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont spriteButtons = ScreenManager.Buttons;
            SpriteFont spriteNormal = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // Covers the whole viewport, so the end game texture is stretched to the screen size.
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin();

            // Without a finished game nothing is drawn behind the hints in this method.
            if (gameOptions.GameFinished)
                spriteBatch.Draw(endGameTexture, fullscreen, Color.White);

            // Button glyph from the Buttons font, scaled to 0.4 and set a little above and left of
            // its label, at the same spot as the back hint on the controls screen.
            spriteBatch.DrawString(spriteButtons, ")", new Vector2(100.0f, 460.0f), Color.White, 0, Vector2.Zero,
               0.4f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(spriteNormal, "Back", new Vector2(140.0f, 480.0f), Color.White);
            
            spriteBatch.DrawString(spriteButtons, "'", new Vector2(260.0f, 460.0f), Color.White, 0, Vector2.Zero,
              0.4f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(spriteNormal, "Select", new Vector2(300.0f, 480.0f), Color.White);
            

            // Ended before base.Draw, so the menu entries are drawn after, and over, this
            // background and these hints.
            spriteBatch.End();
            
            // Draw the menu entries
            base.Draw(gameTime);
        }
        #endregion
    }
}
