using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TowerDefense
{
    /// <summary>
    /// Floating "+ value" text that rises 50 pixels per second. It is opaque for the first 80
    /// pixels, fades out over the next 80, and sets Finish at 160, about 3.2 seconds after
    /// starting.
    /// </summary>
    public class GoldAward
    {
        public bool Finish = false;

        /// <summary>
        /// Initial position
        /// </summary>
        public Vector2 InitialPosition;

        /// <summary>
        /// current position
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// amount of gold shown
        /// </summary>
        public int Value;

        /// <summary>
        /// opacity of the text, fading out once it rises more than 80 pixels above the initial position
        /// </summary>
        byte alpha = 255;

        /// <summary>
        /// the font to draw the text, shared by all awards
        /// </summary>
        static SpriteFont gameFont;

        /// <summary>
        /// Update call to move the gold upwards
        /// </summary>
        public void Update(float elapsedTime)
        {
            Position.Y -= 50.0f * elapsedTime;

            //if more than 160 pixels above Initial position - finish
            if (Position.Y <= InitialPosition.Y - 160)
            {
                Finish = true;
            }

            //if more than 80 pixels above Initial position - fade out until 160 pixels above
            else if (Position.Y <= InitialPosition.Y - 80)
            {
                // The fade is linear: 120 pixels up gives 255 - 255 × 40/80 ≈ 127. This branch
                // only runs between 80 and 160 pixels, so the value stays within byte range.
                alpha = (byte)(255 - 255 * ((InitialPosition.Y - Position.Y - 80) / 80));
            }

            //otherwise = 255
            else
            {
                alpha = 255;
            }
        }

        /// <summary>
        /// Draw call, draw the text with a black "shadow"
        /// </summary>
        public void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // The shadow is drawn first, one pixel up and to the left, so the gold text lands on
            // top of it.
            spriteBatch.DrawString(gameFont, string.Format("+ {0}", Value), new Vector2(Position.X - 1, Position.Y - 1), new Color(Color.Black, alpha));
            spriteBatch.DrawString(gameFont, string.Format("+ {0}", Value), Position, new Color(Color.Gold, alpha));
        }

        /// <summary>
        /// Call to load the font
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            //check
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            //load
            gameFont = contentManager.Load<SpriteFont>("Screens/gamefont12");
        }
    }
}
