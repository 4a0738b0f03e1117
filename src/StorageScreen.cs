/*
 * A modal screen that dims the screens beneath it and keeps asking the player, through the Guide,
 * to pick a storage device. Once a connected device is stored on the ScreenManager, the screen
 * closes itself.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace TowerDefense
{
    public class StorageScreen : Kali.Library.GameScreen
    {
        string message;

        Texture2D gradientTexture;

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        bool GameSaveRequested;
        IAsyncResult result;

        public StorageScreen(string message)
        {
            this.message = message;
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            gradientTexture = content.Load<Texture2D>("Screens/gradient");
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the back buffer to two-thirds of the transition alpha; the screen itself draws
            // nothing else.
            this.ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha * 2 / 3);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // A device that was unplugged is dropped, so the selector is shown again below.
            if ((this.ScreenManager.Device != null) && (!this.ScreenManager.Device.IsConnected))
            {
                this.ScreenManager.Device = null;
            }

            if ((this.ScreenManager.Device == null) && (!Guide.IsVisible) && (!this.GameSaveRequested))
            {
                // The Guide may already be open for another reason. The exception is swallowed,
                // and because GameSaveRequested stays false, the request is retried on a later
                // frame.
                try
                {
                    this.result = Guide.BeginShowStorageDeviceSelector(null, null);
                    this.GameSaveRequested = true;
                }
                catch (GuideAlreadyVisibleException)
                {
                }
            }

            if (this.GameSaveRequested)
            {
                // Polled each frame instead of using a callback. If it completes without a
                // connected device, the checks above start a new request on the next frame.
                if (this.result.IsCompleted)
                {
                    this.ScreenManager.Device = Guide.EndShowStorageDeviceSelector(this.result);
                    this.GameSaveRequested = false;
                }
            }

            if ((ScreenManager.Device != null) && (ScreenManager.Device.IsConnected))
            {
                this.ExitScreen();
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
