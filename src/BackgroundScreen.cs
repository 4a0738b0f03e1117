using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it may be doing.
    /// </summary>
    public class BackgroundScreen : GameScreen
    {
        // Private members
        private ContentManager content;
        private Texture2D backgroundTexture;
        private Texture2D backgroundTitleTexture;

        /// <summary>
        /// Constructor
        /// </summary>
        public BackgroundScreen()
        {
            // Both transitions take half a second, so the background fades in and out at the same
            // pace as the menus drawn over it.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is made once and kept, so loading again after an unload reuses
            // it instead of building a second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("Screens/mainbackground");
            backgroundTitleTexture = content.Load<Texture2D>("Screens/mainbackground-title");
        }

        /// <summary>
        /// Unload graphics content for the screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Unloading releases every asset this screen's own content manager loaded; the
            // textures must not be drawn again until LoadContent runs.
            content.Unload();
        }


        /// <summary>
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passing false for coveredByOtherScreen keeps the base Update from ever moving this
            // screen into its transition-off state.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            // TransitionAlpha scales all three colour channels, so the picture fades towards black
            // rather than becoming transparent.
            byte fade = TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(backgroundTexture, fullscreen, new Color(fade, fade, fade));
            // The title is drawn about its own centre, turned by -0.15 radians and scaled by 1.1;
            // its X position sits 350 pixels left of the viewport centre.
            spriteBatch.Draw(backgroundTitleTexture, new Vector2(viewport.Width / 2 - 350, backgroundTitleTexture.Height / 2 + 60), null, new Color(fade, fade, fade), -0.15f, new
                Vector2(backgroundTitleTexture.Width / 2, backgroundTitleTexture.Height / 2), 1.1f, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
