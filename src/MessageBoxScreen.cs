/*
 * A popup that shows a centred message on a padded gradient box. It can add Yes/No button hints or
 * a "Press any key" line. The result is reported through the Accepted or Cancelled event.
 * HandleInput raises Accepted on a menu-select input, or otherwise Cancelled on a menu-cancel
 * input, passing the player who pressed, then exits the screen. Draw darkens the screens beneath,
 * sizes the box from the measured message and fades the box and text with TransitionAlpha. The
 * gradient texture comes from the game's shared ContentManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;

namespace TowerDefense {
    public class MessageBoxScreen : GameScreen {

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        string message;
        Texture2D gradientTexture;
        bool includeUsageText;
        bool pressAnyKey;
        /// <summary>
        /// Gray unless the four-argument constructor supplies another colour.
        /// </summary>
        Color backgroundColor = Color.Gray;
        /// <summary>
        /// With one argument, the box shows neither the Yes/No hints nor the press-any-key line.
        /// </summary>
        public MessageBoxScreen(string message): this(message, false) { }

        public MessageBoxScreen(string message, bool includeUsageText) {
            this.includeUsageText = includeUsageText;
            this.message = message;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        public MessageBoxScreen(string message, bool includeUsageText, bool pressAnyKey) {
            this.includeUsageText = includeUsageText;
            this.pressAnyKey = pressAnyKey;
            this.message = message;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public MessageBoxScreen(string message, bool includeUsageText, bool pressAnyKey, Color color) {
            this.backgroundColor = color;
            this.includeUsageText = includeUsageText;
            this.pressAnyKey = pressAnyKey;
            this.message = message;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        public override void LoadContent() {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("Screens/gradient");
        }

        public override void HandleInput(GameTime gameTime, InputState input) {

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex)) {
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                // The event fires before ExitScreen, so handlers run while this screen is still in
                // place.
                ExitScreen();
            } else if (input.IsMenuCancel(ControllingPlayer, out playerIndex)) {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font2;
            SpriteFont buttonsFont = ScreenManager.Buttons;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // For a 1280x720 viewport and a 400x40 message, the text starts at (440, 340).
            Vector2 textPosition = (viewportSize - textSize) / 2;
            Vector2 usageTextPosition;
            if (pressAnyKey) {
                // The prompt's right edge lines up with the message's right edge, just below it.
                // In the example above, the prompt starts at 840 minus the prompt's width.
                usageTextPosition = new Vector2(
                    textPosition.X + textSize.X - font.MeasureString("- Press any key -").X,
                    textPosition.Y + textSize.Y);
            }
            else {
                // Otherwise the hints start 32 pixels in from the message's left edge, just below
                // it.
                usageTextPosition = new Vector2(textPosition.X + 32, textPosition.Y + textSize.Y);
            }

            // The background includes a border somewhat larger than the text itself.
            
            const int hPad = 32;
            const int vPad = 64;

            // Pads 32 pixels on the left and 16 above, and adds 64 to the width and 96 to the
            // height. The 400x40 message at (440, 340) gives the box (408, 324, 464, 136).
            Rectangle backgroundRectangle = new Rectangle(
                (int)textPosition.X - hPad,
                (int)textPosition.Y - vPad / 4,
                (int)textSize.X + hPad * 2,
                (int)textSize.Y + vPad * 3 / 2);

            // The outline is 4 pixels larger on every side than the box.
            Rectangle outlineRectangle = new Rectangle(backgroundRectangle.X - 4,
                backgroundRectangle.Y - 4,
                backgroundRectangle.Width + 8,
                backgroundRectangle.Height + 8);

            
            // Fade the popup alpha during transitions.
            Color boxColor = new Color(backgroundColor, TransitionAlpha);
            Color textColor = new Color(Color.White, TransitionAlpha);

            spriteBatch.Begin();
            // Draw the background rectangle.
            spriteBatch.Draw(gradientTexture, outlineRectangle, Color.Black);
            spriteBatch.Draw(gradientTexture, backgroundRectangle, boxColor);
            spriteBatch.DrawString(font, message, textPosition, textColor);

            // The glyphs sit at offsets 0 and 150 from usageTextPosition, and their labels sit 50
            // pixels further right and 30 lower.
            if (includeUsageText) {
                // Cancel button glyph and its "No" label.
                spriteBatch.DrawString(buttonsFont, ")",
                    usageTextPosition,
                    new Color(Color.White, TransitionAlpha), 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "No",
                    new Vector2(usageTextPosition.X + 50, usageTextPosition.Y + 30),
                    new Color(Color.White, TransitionAlpha), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

                // Select button glyph and its "Yes" label.
                spriteBatch.DrawString(buttonsFont, "'",
                    new Vector2(usageTextPosition.X + 150, usageTextPosition.Y),
                    new Color(Color.White, TransitionAlpha), 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Yes",
                    new Vector2(usageTextPosition.X + 200, usageTextPosition.Y + 30),
                    new Color(Color.White, TransitionAlpha), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

            }
            if (pressAnyKey) {
                // Drawn in black at 80% scale, offset 30 right and 20 down from the aligned
                // position. It can appear together with the Yes/No hints.
                spriteBatch.DrawString(font, "- Press any key -",
                    new Vector2(usageTextPosition.X + 30, usageTextPosition.Y + 20),
                    new Color(Color.Black, TransitionAlpha), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);
            }

            spriteBatch.End();
        }
    }
}
