/*
 * A help screen that lists five topic entries and shows one help picture at a time beside the
 * menu. Choosing a topic sets currentPage to that topic's index. Right/PageDown/d-pad right and
 * left/PageUp/d-pad left step the page within 0 to pageMax. Draw picks the picture for the current
 * page. The five pictures load into this screen's own ContentManager and are released together in
 * UnloadContent. When the screen is shown as a popup, cancelling adds a new options screen, built
 * from the same option objects, before the base cancel handling runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kali.Library;

namespace TowerDefense {
    public class HelpsMenuScreen : MenuScreen {

        MenuEntry help1MenuEntry;
        MenuEntry help2MenuEntry;
        MenuEntry help3MenuEntry;
        MenuEntry help4MenuEntry;
        MenuEntry help5MenuEntry;
        // Variables for Resources
        ContentManager content;
        Texture2D help1Texture,help2Texture,help3Texture,help4Texture,help5Texture;
        // Variables for this screen
        int currentPage;

        GameOption gameOptions;
        MapOption mapOption;
        MapOptionSaved mapOptionSaved;
        /// <summary>
        /// The three option objects are kept only so they can be handed back to a new
        /// OptionsMenuScreen on cancel.
        /// </summary>
        public HelpsMenuScreen(GameOption gameOptions, MapOption mapOption, MapOptionSaved mapOptionSaved, bool isPopup): base("Helps") {
            // Pages are indexed 0 to 4, one for each of the five help pictures.
            pageMax = 4;
            // Fade in and out over half a second.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.gameOptions = gameOptions;
            this.mapOption = mapOption;
            this.mapOptionSaved = mapOptionSaved;
            // IsPopup controls two things: the background fade in Draw and the reopening of the
            // options screen in OnCancel.
            this.IsPopup = isPopup;

            // Create our menu entries.
            help1MenuEntry = new MenuEntry("Control panel");
            help2MenuEntry = new MenuEntry("Basics");
            help3MenuEntry = new MenuEntry("Waves view");
            help4MenuEntry = new MenuEntry("Tips waves");
            help5MenuEntry = new MenuEntry("Tips path");

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            help1MenuEntry.Selected += Help1MenuEntrySelected;
            help2MenuEntry.Selected += Help2MenuEntrySelected;
            help3MenuEntry.Selected += Help3MenuEntrySelected;
            help4MenuEntry.Selected += Help4MenuEntrySelected;
            help5MenuEntry.Selected += Help5MenuEntrySelected;
            // Back goes through the same cancel path as the cancel input.
            backMenuEntry.Selected += this.OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(help1MenuEntry);
            MenuEntries.Add(help2MenuEntry);
            MenuEntries.Add(help3MenuEntry);
            MenuEntries.Add(help4MenuEntry);
            MenuEntries.Add(help5MenuEntry);
        }
        /// <summary>
        /// Last page index, set in the constructor.
        /// </summary>
        int pageMax;
        public override void LoadContent() {
            // The manager is created once and reused if LoadContent runs again.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // The load order matches the page order: Help1 is page 0 and Help5 is page 4.
            help1Texture = content.Load<Texture2D>("Textures/Options/Help1");
            help2Texture = content.Load<Texture2D>("Textures/Options/Help2");
            help3Texture = content.Load<Texture2D>("Textures/Options/Help3");
            help4Texture = content.Load<Texture2D>("Textures/Options/Help4");
            help5Texture = content.Load<Texture2D>("Textures/Options/Help5");
        }
        /// <summary>
        /// Unload releases all five pictures together, so none may be drawn after this.
        /// </summary>
        public override void UnloadContent() {
            // Unload the custom content.
            content.Unload();
        }

        /// <summary>
        /// Each handler only sets the page index. The entry order (Control panel, Basics, Waves
        /// view, Tips waves, Tips path) matches pages 0 to 4.
        /// </summary>
        void Help1MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            currentPage = 0;
        }
        void Help2MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            currentPage = 1;
        }
        void Help3MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            currentPage = 2;
        }
        void Help4MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            currentPage = 3;
        }
        void Help5MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            currentPage = 4;
        }

        protected override void OnCancel(PlayerIndex playerIndex) {
            // Adding the options screen before calling base.OnCancel means the player lands back
            // on options when this popup closes.
            if (IsPopup)
                ScreenManager.AddScreen(new OptionsMenuScreen(gameOptions, mapOption, mapOptionSaved, true), playerIndex);
            base.OnCancel(playerIndex);
        }
        public override void HandleInput(GameTime gameTime, InputState input) {
            PlayerIndex player;
            // ControllingPlayer must have a value here, or reading .Value throws. Stepping forward
            // stops at pageMax: on page 4 the page stays at 4.
            if (input.IsNewKeyPress(Keys.PageDown, ControllingPlayer.Value, out player) || input.IsNewKeyPress(Keys.Right, ControllingPlayer.Value, out player) || input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer.Value, out player)) {
                if (currentPage < pageMax) currentPage++;
            }
            // Both directions are checked in the same frame. If forward and back are both newly
            // pressed in the middle range, the page ends where it started.
            if (input.IsNewKeyPress(Keys.PageUp, ControllingPlayer.Value, out player) || input.IsNewKeyPress(Keys.Left, ControllingPlayer.Value, out player) || input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer.Value, out player)) {
                if (currentPage > 0) currentPage--;
            }
            base.HandleInput(gameTime, input);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            // Passes false for coveredByOtherScreen, so the base update always treats this screen
            // as uncovered.
            base.Update(gameTime, otherScreenHasFocus, false);
        }
        public override void Draw(GameTime gameTime) {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont buttonsFont = ScreenManager.Buttons;
            SpriteFont spriteFont = ScreenManager.Font;

            // If the menu is a Pop Up, fade the background
            if (IsPopup)
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            spriteBatch.Begin();

            // A button-font glyph at 40% scale sits just left of the Back label, as the hint for
            // the cancel control.
            spriteBatch.DrawString(buttonsFont, ")",
                new Vector2(100, 460),
                Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            spriteBatch.DrawString(spriteFont, "Back",
                new Vector2(140, 480),
                Color.White);

            // The picture is the current page, set by selecting an entry or by left/right. Pages
            // run from 0 to 4, so the default branch is never reached.
            if (currentPage == 0 || currentPage == 1 || currentPage == 2 || currentPage == 3 || currentPage == 4) {
                Texture2D tex;
                switch (currentPage) {
                    case 0:
                        tex = help1Texture;
                        break;
                    case 1:
                        tex = help2Texture;
                        break;
                    case 2:
                        tex = help3Texture;
                        break;
                    case 3:
                        tex = help4Texture;
                        break;
                    case 4:
                        tex = help5Texture;
                        break;
                    default:
                        tex = help1Texture;
                        break;
                }
                // The picture's origin is its centre, so it is centred at x 900 and at half the
                // viewport height. It is drawn at layer depth 1.
                spriteBatch.Draw(tex, new Vector2(900, ScreenManager.GraphicsDevice.Viewport.Height / 2), null,
                    Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 1, SpriteEffects.None, 1);
            }
            

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
