using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    public class MenuEntry
    {
        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// </summary>
        /// <remarks>
        /// The entries transition out of the selection effect when they are deselected.
        /// </remarks>
        float selectionFade;

        /// <summary>
        /// Red channel of the selected entry, swept up and down. selectedRedRising true means it is
        /// rising.
        /// </summary>
        byte selectedRed;
        bool selectedRedRising = true;

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
                                                      GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
            {
                // With a fade speed of 4 per second, a full fade in or out takes 0.25 s.
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);

                // The step is about 200 per second, truncated to a whole byte. At 60 frames per
                // second, 3.33 becomes 3, and frames shorter than 5 ms add nothing.
                selectedRed += (byte)((selectedRedRising?1:-1) * (200f * (float)gameTime.ElapsedGameTime.TotalSeconds));
                // Reversing direction near 180 and near 2 makes the red pulse between dark and
                // bright.
                if (selectedRed > 180)
                    selectedRedRising = false;
                if (selectedRed < 2)
                    selectedRedRising = true;


            }
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }


        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in black, otherwise white.
            Color color = isSelected ? Color.Black : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Ranges 0 to 2 with a period of 2π/6, about 1.05 s.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // A fully selected entry swings between 1.4 and 1.42 scale. Unselected entries stay at
            // 1.4.
            float scale = 1.4f + pulsate * 0.01f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            if (isSelected)
                color = new Color(selectedRed, 0,0, (int)screen.TransitionAlpha);
            else
                color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // A vertical origin of half the line spacing makes position the vertical middle of the
            // line, with x at its left edge.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // The height is one font line of the screen manager's font.
            return screen.ScreenManager.Font.LineSpacing;
        }

    }
}
