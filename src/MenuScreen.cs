using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Kali.Library;
using Microsoft.Xna.Framework.Audio;

namespace TowerDefense
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
       #region Properties

        /// <summary>
        /// Position of the menu.
        /// </summary>
        public Vector2 position = new Vector2(100, 300);

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            // Returns the live list, not a copy, so derived classes add entries in place.
            get { return menuEntries; }
        }
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        /// <summary>
        /// Gets the index of the selected menu entry.
        /// </summary>
        public int selectedEntry = 0;

        /// <summary>
        /// Gets the title of the menu.
        /// </summary>
        public string menuTitle;

        
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // Move to the previous menu entry?
            if (input.IsMenuUp(ControllingPlayer))
            {
                // The laser cue plays only when sound is on.
                if (AudioManager.PlaySounds)
                    AudioManager.PlayCue("laser");
                selectedEntry--;

                // Wraps from the first entry to the last.
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (input.IsMenuDown(ControllingPlayer))
            {
                if (AudioManager.PlaySounds)
                    AudioManager.PlayCue("laser");
                selectedEntry++;

                // Wraps from the last entry back to the first.
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }

            // Accept or cancel the menu?
            PlayerIndex playerIndex;
            // Select is tested first, so a frame reporting both select and cancel only selects.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Dispatches to the entry at selectedEntry.
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            // Matches the event-handler signature, so it can be attached to a MenuEntry event
            // directly.
            OnCancel(e.PlayerIndex);
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only the active screen highlights its current entry.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Position of menu entry in the left-hand side of the screen
            Vector2 position = new Vector2(80, 300);
             
            // Position of menu heading
            Vector2 titlePosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 4, 250);

            // Entries start at (80, 300). The title is centred a quarter of the way across, e.g.
            // at 320 on a 1280-wide viewport.
            Draw(gameTime, position, titlePosition);
        }

        /// <summary>
        /// Both positions are Vector2 copies, so the slide offsets below do not leak back to the
        /// caller.
        /// </summary>
        public void Draw(GameTime gameTime, Vector2 position, Vector2 titlePosition)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Squaring eases the slide: TransitionPosition 0.5 gives 0.25, a 64-pixel shift.
            // Screens coming on slide in from the left; otherwise they move off to the right.
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 256;


            // Draw each menu entry in turn.
            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Entries stack by each one's own height.
                position.Y += menuEntry.GetHeight(this);
            }

            // Make the menu title slide into place during transitions.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = Color.Black;
            float titleScale = 1.25f;

            if (ScreenState == ScreenState.TransitionOn)
                titlePosition.X -= transitionOffset * 256;
            else
                titlePosition.X += transitionOffset * 256;

            // With the origin at half the measured size, the title is centred on titlePosition and
            // scaled by 1.25 about that centre.
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            // Entries and title share one Begin/End batch.
            spriteBatch.End();
        }
        

        #endregion
    }
}
