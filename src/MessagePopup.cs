/*
 * Shows a text message that holds still, then grows and fades out, and then raises its Finish
 * flag. LoadContent must run once before any Height or Draw call, because the font is shared and
 * static. The owner sets Message, Position and Color and calls Update each frame. The message
 * holds for 0.4 s at full alpha and scale 1, then fades for 0.6 s. After that, each Update only
 * sets Finish again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;

namespace TowerDefense
{
    public class MessagePopup
    {
        public bool Finish;

        float displayTimer = 0.4f;
        float displayTransparentTimer = 0.6f;
        float initialDisplayTransparentTimer;
        byte alpha = 255;
        float scale = 1.0f;
        
        public Vector2 Position;
        public string Message;
        public Color Color;

        static SpriteFont gameFont;

        public int TextWidth = 350;
        /// <summary>
        /// Integer division of the one-line width by TextWidth counts the extra lines. For example,
        /// text 800 px wide gives 800/350 = 2, plus 1 makes 3 lines, and 3 times (18 + 6) gives 72
        /// px.
        /// </summary>
        public int Height
        { get { return ((int)gameFont.MeasureString(Message).X / TextWidth + 1) * (gameFont.LineSpacing + 6); } }

        public MessagePopup(string message)
        {
            Message = message;

            initialDisplayTransparentTimer = displayTransparentTimer;
        }

        public void Update(float elapsedTime)
        {
            if (displayTimer > 0.0f)
            {
                // Time left over when the hold ends is not carried into the fade, which starts on
                // the next Update.
                displayTimer = MathHelper.Max(displayTimer - elapsedTime, 0.0f);
                return;
            }
            if (displayTransparentTimer > 0.0f)
            {
                displayTransparentTimer = MathHelper.Max(displayTransparentTimer - elapsedTime, 0.0f);
                // Alpha follows the share of fade time left: 255 as the fade starts, 0 as the
                // timer ends.
                alpha = (byte)(255 * displayTransparentTimer / initialDisplayTransparentTimer);
                // Scale grows by one for each second of fade, so over the 0.6 s fade it ends at
                // 1.6, below the 5.0 cap.
                scale = MathHelper.Min(1.0f + (initialDisplayTransparentTimer - displayTransparentTimer), 5.0f);
                return;
            }

            Finish = true;

        }

        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            Rectangle rcMessage = new Rectangle((int)Position.X, (int)Position.Y, TextWidth, Height);

            // These two black copies are offset by origins of one pixel in opposite directions.
            // Together they outline the colored copy drawn last, and all three use the same alpha
            // and scale.
            spriteBatch.DrawString(gameFont, StringBuilder.MultiLine(gameFont, Message, TextWidth), Position, new Color(Color.Black, alpha), 0.0f, new Vector2(1.0f, 1.0f), scale, SpriteEffects.None, 1.0f);
            spriteBatch.DrawString(gameFont, StringBuilder.MultiLine(gameFont, Message, TextWidth), Position, new Color(Color.Black, alpha), 0.0f, new Vector2(-1.0f, -1.0f), scale, SpriteEffects.None, 1.0f);
            spriteBatch.DrawString(gameFont, StringBuilder.MultiLine(gameFont, Message, TextWidth), Position, new Color(Color, alpha), 0.0f, Vector2.Zero, scale, SpriteEffects.None, 1.0f);
        }

        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");

            gameFont = contentManager.Load<SpriteFont>(@"Screens/gamefont");
            // Height depends on this spacing.
            gameFont.LineSpacing = 18;
        }

    }
}
