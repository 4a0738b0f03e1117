namespace TowerDefense
{
    #region Using Statements

    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Storage;
    using Kali.Library;
    using System.Xml.Serialization;
    using System.Reflection;

    #endregion

    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    public class MainMenuScreen : MenuScreen
    {
        #region Fields
        
        private GameOption gameOptions;
        private MenuEntry purchaseFullVersionMenuEntry;
        private ContentManager content;
        private Texture2D endGameTexture;
        private bool GameSaveRequested = false;
        private IAsyncResult result;
        private bool once;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen(GameOption gameOptions)
            : base("Menu")
        {
            // Create our menu entries.
            MenuEntry historyMenuEntry = new MenuEntry("History");
            MenuEntry playMapMenuEntry = new MenuEntry("Play Now");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            this.purchaseFullVersionMenuEntry = new MenuEntry("Purchase Full Version");
            MenuEntry creditsMenuEntry = new MenuEntry("Credit");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            historyMenuEntry.Selected += HistoryMenuEntrySelected;
            playMapMenuEntry.Selected += PlayMapMenuEntrySelected;
            this.purchaseFullVersionMenuEntry.Selected += PurchaseFullVersionMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(historyMenuEntry);
            MenuEntries.Add(playMapMenuEntry);

            if (Guide.IsTrialMode)
                this.MenuEntries.Add(this.purchaseFullVersionMenuEntry);

            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
            
            // Unsubscribing first keeps the handler from being attached twice to the static event;
            // UnloadContent takes it off when the screen goes.
            StorageDevice.DeviceChanged -= this.StorageDevice_DeviceChanged;
            StorageDevice.DeviceChanged += this.StorageDevice_DeviceChanged;
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            if (this.content == null)
                this.content = new ContentManager(this.ScreenManager.Game.Services, "Content");

            this.endGameTexture = this.content.Load<Texture2D>("Screens/endgamebackground");

            base.LoadContent();
        }

        /// <summary>
        /// Releases the menu's content and its handler on the static device event, so a screen
        /// that has gone is not kept alive by it.
        /// </summary>
        public override void UnloadContent()
        {
            StorageDevice.DeviceChanged -= this.StorageDevice_DeviceChanged;
            this.content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // With no storage device chosen yet, one device selection screen is pushed.
            if (this.ScreenManager.Device == null) // GameSave hasn't been chosen
            {
                if (!this.once)
                {
                    StorageScreen storage = new StorageScreen("Please select a device");
                    this.ScreenManager.Device = null;
                    this.ScreenManager.AddScreen(storage, ControllingPlayer);
                    this.once = true;
                }
            }

            // The selection screen stays until a connected device is chosen, so later frames
            // with a null device, or once a connected device exists, push no other one from here.
            if (this.ScreenManager.Device != null && this.ScreenManager.Device.IsConnected)
                once = true;

            // Options load only once per screen, on the first frame that has a connected device.
            if (this.gameOptions == null && this.ScreenManager.Device != null && this.ScreenManager.Device.IsConnected)
            {
                try
                {
                    if (this.ScreenManager.Device != null && this.ScreenManager.Device.IsConnected)
                    {
                        this.gameOptions = OptionsMenuScreen.DoLoadOptions(this.ScreenManager.Device);
                        this.ScreenManager.TVResizer.Zoom = this.gameOptions.ResizeScreen;
                    }
                }
                catch (Exception)
                {
                    // Loading failed, for example because the options file does not exist, so
                    // defaults are created and written back; any failure while saving is swallowed
                    // and play continues with the defaults.
                    try
                    {
                        this.gameOptions = new GameOption();
                        if (this.ScreenManager.Device != null && this.ScreenManager.Device.IsConnected)
                            OptionsMenuScreen.DoSaveOptions(this.ScreenManager.Device, this.gameOptions);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Setup Audio
                AudioManager.PlayMusics = gameOptions.PlayMusic;
                AudioManager.PlaySounds = gameOptions.PlaySounds;

                // The intro cue is created only when none exists, so the intro music is not
                // started twice.
                if (gameOptions.PlayMusic && AudioManager.introductionCue == null)
                {
                    AudioManager.introductionCue = AudioManager.GetCue("Introduction");

                    AudioManager.introductionCue.Play();
                }
            }

            // Removal runs every frame, so the purchase entry disappears as soon as the game stops
            // being a trial, including after a purchase made elsewhere.
            if (!Guide.IsTrialMode)
            {
                this.MenuEntries.Remove(this.purchaseFullVersionMenuEntry);
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Any change of device clears the current choice and asks the player to choose again.
        /// </summary>
        private void StorageDevice_DeviceChanged(object sender, EventArgs e)
        {
            StorageScreen storage = new StorageScreen("Storage device connected or disconnected\nPlease select a device\nIf only one is active, HD will be chosen automatically");
            this.ScreenManager.Device = null;
            this.ScreenManager.AddScreen(storage, ControllingPlayer);
        }

        /// <summary>
        /// Event handler for when the History menu entry is selected.
        /// </summary>
        void HistoryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The intro music is stopped and released before loading so it does not play over the
            // history screen.
            if (AudioManager.introductionCue != null)
            {
                AudioManager.introductionCue.Stop(AudioStopOptions.Immediate);
                AudioManager.introductionCue.Dispose();
                AudioManager.introductionCue = null;
            }
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new HistoryScreen());
        }

        /// <summary>
        /// Event handler for when the Play Map menu entry is selected.
        /// </summary>
        void PlayMapMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.AddScreen(new ContinentsMenuScreen(this.gameOptions), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the Controls menu entry is selected.
        /// </summary>
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (this.gameOptions.PlayMusic)
            {
                if (AudioManager.introductionCue != null)
                {
                    AudioManager.introductionCue.Stop(AudioStopOptions.Immediate);
                    AudioManager.introductionCue.Dispose();
                    AudioManager.introductionCue = null;
                }
            }
        }

        /// <summary>
        /// Event handler for when the Purchase Full Version menu entry is selected.
        /// </summary>
        void PurchaseFullVersionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Purchasing needs a signed-in profile, so the sign-in guide is shown first when
            // needed.
            if (!e.PlayerIndex.IsSignedInToLive())
                Guide.ShowSignIn(1, false);

            if (e.PlayerIndex.CanBuyGame())
            {
                Guide.ShowMarketplace(e.PlayerIndex);
		
                // The guide is asynchronous, so trial mode usually has not changed yet; Update
                // removes the entry later.
                if (!Guide.IsTrialMode)
                    this.MenuEntries.Remove(this.purchaseFullVersionMenuEntry);
            }
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.AddScreen(new OptionsMenuScreen(this.gameOptions, null, null, this.IsPopup), e.PlayerIndex);
        }
        
        /// <summary>
        /// Event handler for when the Credits menu entry is selected.
        /// </summary>
        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
        }
        

        /// <summary>
        /// Event handler for when the Exit menu entry is selected.
        /// </summary>
        void ExitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
                const string message = "Do you want to exit?";
                MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, true);
                confirmExitMessageBox.Accepted += this.ExitMessageBoxAccepted;
                this.ScreenManager.AddScreen(confirmExitMessageBox, e.PlayerIndex);
        }


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ExitMessageBoxAccepted(object sender, EventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        /// <summary>
        /// Cancelling the main menu does nothing.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {

        }

        #endregion

        #region method Draw
        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont button = this.ScreenManager.Buttons;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            spriteBatch.Begin();
            // Shows only the major and minor parts of the assembly version, for example 1.2.
            spriteBatch.DrawString(font, "Version: " + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString(), new Vector2(1080f, 680f), new Color(Color.White, this.TransitionAlpha), 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0);

            if (this.gameOptions != null && this.gameOptions.GameFinished)
                spriteBatch.Draw(this.endGameTexture, fullscreen, Color.White);

            // The "'" character in the button font draws a controller button glyph.
            spriteBatch.DrawString(button, "'", new Vector2(260f, 460f), new Color(Color.White, this.TransitionAlpha), 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Select", new Vector2(300f, 480f), new Color(Color.White, this.TransitionAlpha));

            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
