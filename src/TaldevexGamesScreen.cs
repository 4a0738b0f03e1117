/*
 * Shows a splash image stretched over the whole viewport, fading in and out over 2.5-second
 * transitions. Its images load through a ContentManager owned by the screen and released in
 * UnloadContent. Once the game has run for 4 seconds, the screen exits itself and queues the
 * background and main menu screens.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Kali.Library;

namespace TowerDefense
{
    public class TaldevexGamesScreen : GameScreen
    {
        ContentManager content;

        Texture2D taldevexGamesTexture;

        /// <summary>
        /// Set once the timeout fires, so later updates do not queue the menu screens again.
        /// </summary>
        bool isTimeout;

        public TaldevexGamesScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(2.5);
            TransitionOffTime = TimeSpan.FromSeconds(2.5);
        }


        public override void LoadContent()
        {
            if (content == null)
            {
                // Created only on the first load, so a reload reuses the same manager whose
                // contents UnloadContent releases.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            taldevexGamesTexture = content.Load<Texture2D>("Screens/TaldevexGames");

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Updates the state of the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            if (!isTimeout)
            {
                // Seconds is the seconds part of the time since the game started, not since this
                // screen appeared. With the threshold of 4, the splash ends about 4 seconds into
                // the run.
                if (gameTime.TotalGameTime.Seconds >= 4)
                {
                    isTimeout = true;
                    ExitScreen();
                    ScreenManager.AddScreen(new BackgroundScreen(), null);
                    ScreenManager.AddScreen(new MainMenuScreen(null), null);
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            
            // The image fills the viewport whatever its own aspect ratio.
            Rectangle fullscreen = new Rectangle(0, 0,
                                                 viewport.Width,
                                                 viewport.Height);

            spriteBatch.Begin();
            spriteBatch.Draw(taldevexGamesTexture, fullscreen, Color.White);
            spriteBatch.End();

            // While transitioning, fade the whole frame towards black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

            base.Draw(gameTime);
        }
    }
}
