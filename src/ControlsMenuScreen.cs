/*
 * Shows one of two controller layout pictures beside a two entry menu, either alone or as a popup
 * over dimmed screens. The picture follows the highlighted entry, while page keys, arrow keys and
 * the d-pad move a separate page counter between 0 and pageMax, which the entry handlers also set.
 * Cancelling from the popup form adds a new options menu popup before the base cancel runs; the
 * game and map options are held only to pass them on to that screen.
 */
#region Using Statements
using System;
using Kali.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace TowerDefense
{
    /// <summary>
    /// The controls screen shows the controller layouts, either on its own
    /// or as a popup over the options menu.
    /// </summary>
    public class ControlsMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry frontControlsMenuEntry;
        MenuEntry topControlsMenuEntry;
        ContentManager content;
        Texture2D frontControlsTexture;
        Texture2D topControlsTexture;
        /// <summary>
        /// Page counter kept between 0 and pageMax; in this class only HandleInput and the two
        /// entry handlers change it.
        /// </summary>
        int currentPage = 0;
        int pageMax = 1;

        GameOption gameOptions;
        MapOption mapOption;
        MapOptionSaved mapOptionSaved;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ControlsMenuScreen(GameOption gameOptions, MapOption mapOption, MapOptionSaved mapOptionSaved, bool isPopup)
            : base("Controls")
        {
            // Half a second to fade in and out; in popup form the backdrop dimming in Draw follows
            // this fade.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);            

            this.gameOptions = gameOptions;
            this.mapOption = mapOption;
            this.mapOptionSaved = mapOptionSaved;
            // Decides both the dimming in Draw and whether OnCancel opens the options menu again.
            IsPopup = isPopup;
            // Create our menu entries.
            frontControlsMenuEntry = new MenuEntry("Front Controls");
            topControlsMenuEntry = new MenuEntry("Top Controls");            
            
            MenuEntry backMenuEntry = new MenuEntry("Back");
         
            // Hook up menu event handlers.
            frontControlsMenuEntry.Selected += FrontControlsMenuEntrySelected;
            topControlsMenuEntry.Selected += TopControlsMenuEntrySelected;
            backMenuEntry.Selected += OnCancel;
            
            // Add entries to the menu.
            MenuEntries.Add(frontControlsMenuEntry);
            MenuEntries.Add(topControlsMenuEntry);                        
        }
        #endregion

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Both layouts are loaded up front, so switching entries in Draw needs no further
            // loading.
            frontControlsTexture = content.Load<Texture2D>("Textures/Options/FrontControls");
            topControlsTexture = content.Load<Texture2D>("Textures/Options/TopControls");
        }

		/// <summary>
		/// Unload ContentManager
		/// </summary>
		public override void UnloadContent()
		{
			content.Unload();
		}
        #region Handle Input

        void FrontControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentPage = 0;
        }

        void TopControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            currentPage = 1;
        }
                   

        /// <summary>
        /// Returns to the options menu when shown as a popup, then closes this screen.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // Added before base.OnCancel runs, and the new options screen is itself created as a
            // popup.
            if (IsPopup)
                ScreenManager.AddScreen(new OptionsMenuScreen(gameOptions, mapOption, mapOptionSaved, true), playerIndex);
            base.OnCancel(playerIndex);
        }

        public override void HandleInput( GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;
            // Any one of PageDown, Right or d-pad right, newly pressed this frame by the
            // controlling player, moves one page on and stops at pageMax; with pageMax 1, page 1
            // stays at 1.
            if (input.IsNewKeyPress(Keys.PageDown, this.ControllingPlayer, out playerIndex) ||
                (input.IsNewKeyPress(Keys.Right, this.ControllingPlayer, out playerIndex) ||
                input.IsNewButtonPress(Buttons.DPadRight, this.ControllingPlayer, out playerIndex)))
            {
                if (currentPage < pageMax)
                    currentPage++;
            }

            if (input.IsNewKeyPress(Keys.PageUp, this.ControllingPlayer, out playerIndex) ||
                (input.IsNewKeyPress(Keys.Left, this.ControllingPlayer, out playerIndex) ||
                input.IsNewButtonPress(Buttons.DPadLeft, this.ControllingPlayer, out playerIndex)))
            {
                // Mirror of the check above: PageUp, Left or d-pad left step back one page and
                // stop at 0.
                if (currentPage > 0)
                    currentPage--;
            }
            // The base input handling runs after the page keys have been read.
            base.HandleInput(gameTime, input);
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen whatever the caller gives, so the base update
            // treats this screen as never covered.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont spriteButtons = ScreenManager.Buttons;
            SpriteFont spriteNormal = ScreenManager.Font;

            // Darken down any other screens that were drawn beneath the popup.
            if (IsPopup)
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            spriteBatch.Begin();

			// Back hint: a glyph from the Buttons font at scale 0.4 with its label beside it.
			spriteBatch.DrawString(spriteButtons, ")", new Vector2(100.0f, 460.0f), Color.White, 0, Vector2.Zero,
				0.4f, SpriteEffects.None, 0.0f);
			spriteBatch.DrawString(spriteNormal, "Back", new Vector2(140.0f, 480.0f), Color.White);		
			

            // The picture tracks selectedEntry, the highlighted entry, not currentPage: entry 0
            // shows the front layout, entry 1 the top layout, and any other value draws none.
            if (selectedEntry == 0 || selectedEntry == 1)
            {
                Texture2D controlsTexture;
                if (selectedEntry == 0)
                    controlsTexture = frontControlsTexture;
                else
                    controlsTexture = topControlsTexture;

                // The origin is the texture's centre, so the picture is centred on x 900 at half
                // the viewport height, for example (900, 360) on a viewport 720 pixels high.
                spriteBatch.Draw(controlsTexture, new Vector2(900, ScreenManager.GraphicsDevice.Viewport.Height / 2), null, Color.White,
                    0, new Vector2(controlsTexture.Width / 2, controlsTexture.Height / 2), 1.0f, SpriteEffects.None, 1);
            }
            spriteBatch.End();
            // Draw the screen
            base.Draw(gameTime);
        }
        #endregion
    }
}
