namespace TowerDefense
{
    #region Using Statements

    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Kali.Library;
    using System.Xml.Serialization;
    using System.IO;
    using Microsoft.Xna.Framework.Storage;

    #endregion

    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various ways.
    /// </summary>
    internal class OptionsMenuScreen : MenuScreen
    {
        #region Fields

        // Language
        private static string[] languages = { "English", "French" };
        /// <summary>
        /// Static, so the chosen language is kept when the screen is rebuilt.
        /// </summary>
        private static int currentLanguage = 0;

        MenuEntry languageMenuEntry;
        MenuEntry controlsMenuEntry;
        MenuEntry helpMenuEntry;
        MenuEntry playMusicMenuEntry;
        MenuEntry playSoundsMenuEntry;
        MenuEntry resizeScreenMenuEntry;
        MenuEntry showCloudsMenuEntry;

        GameOption gameOptions;
        MapOption mapOption;
        MapOptionSaved mapOptionSaved;       
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="isPopup">Is it a popup ?</param>
        public OptionsMenuScreen(GameOption gameOption, MapOption mapOption, MapOptionSaved mapOptionSaved, bool isPopup)
            : base("Options")
        {
            gameOptions = gameOption;
            this.mapOption = mapOption;
            this.mapOptionSaved = mapOptionSaved;
            base.IsPopup = isPopup;

            this.languageMenuEntry = new MenuEntry(string.Empty);
            this.playMusicMenuEntry = new MenuEntry(string.Empty);
            this.playSoundsMenuEntry = new MenuEntry(string.Empty);
            this.resizeScreenMenuEntry = new MenuEntry(string.Empty);
            this.showCloudsMenuEntry = new MenuEntry(string.Empty);
            this.controlsMenuEntry = new MenuEntry(string.Empty);
            this.helpMenuEntry = new MenuEntry(string.Empty);           

            SetMenuEntryText();

            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            this.languageMenuEntry.Selected += LanguageMenuEntrySelected;
            this.playMusicMenuEntry.Selected += PlayMusicMenuEntrySelected;
            this.playSoundsMenuEntry.Selected += PlaySoundsMenuEntrySelected;
            this.resizeScreenMenuEntry.Selected += ResizeScreenMenuEntrySelected;
            this.showCloudsMenuEntry.Selected += ShowCloudsMenuEntrySelected;
            this.controlsMenuEntry.Selected += ControlsMenuEntrySelected;
            this.helpMenuEntry.Selected += HelpMenuEntrySelected;
            backMenuEntry.Selected += this.OnCancel;


            // Add entries to the menu.
            MenuEntries.Add(this.controlsMenuEntry);
            MenuEntries.Add(this.helpMenuEntry);
            MenuEntries.Add(this.playMusicMenuEntry);
            MenuEntries.Add(this.playSoundsMenuEntry);
            MenuEntries.Add(this.resizeScreenMenuEntry);

        }

        private void SetMenuEntryText()
        {
            this.languageMenuEntry.Text = "Language: " + languages[currentLanguage];
            this.playMusicMenuEntry.Text = "Play Music: " + gameOptions.PlayMusic;
            this.playSoundsMenuEntry.Text = "Play Sounds: " + gameOptions.PlaySounds;
            this.resizeScreenMenuEntry.Text = "Resize Screen: " + gameOptions.ResizeScreen.ToString() + "%";
            this.showCloudsMenuEntry.Text = "Show Clouds: " + gameOptions.ShowClouds;
            this.controlsMenuEntry.Text = "Controls";
            this.helpMenuEntry.Text = "Help";
        }

        #endregion
        #region Handle Input


        /// <summary>
        /// Event handler for when the language menu entry is selected.
        /// </summary>
        void LanguageMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {           
            currentLanguage = (currentLanguage + 1) % languages.Length;
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the resize screen menu entry is selected.
        /// </summary>
        void ResizeScreenMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Steps through 0, 4, 8 and 12 and then back to 0; for example 12 + 4 = 16, and 16 %
            // 16 = 0.
            gameOptions.ResizeScreen = (gameOptions.ResizeScreen + 4.0f) % 16;
            this.ScreenManager.TVResizer.Zoom = gameOptions.ResizeScreen;
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the play music menu entry is selected.
        /// </summary>
        void PlayMusicMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.gameOptions.PlayMusic = !this.gameOptions.PlayMusic;
            AudioManager.PlayMusics = this.gameOptions.PlayMusic;

            // Music is stopped rather than disposed, so the cue can be rebuilt by name when music
            // is turned back on.
            if (AudioManager.gameCue != null)
            {
                if (AudioManager.PlayMusics)
                {
                    // A stopped cue cannot replay, so a new one with the same name is fetched
                    // after the old one is disposed.
                    string currentMusicName = AudioManager.gameCue.Name;
                    AudioManager.gameCue.Dispose();
                    AudioManager.gameCue = AudioManager.GetCue(currentMusicName);
                    AudioManager.gameCue.Play();
                }
                else
                {
                    
                    AudioManager.gameCue.Stop(AudioStopOptions.Immediate);
                }
            }
            else if (AudioManager.PlayMusics)
            {
                AudioManager.introductionCue = AudioManager.GetCue("Introduction");
                AudioManager.introductionCue.Play();
            }
            else if (AudioManager.introductionCue != null)
            {
                AudioManager.introductionCue.Stop(AudioStopOptions.Immediate);
                AudioManager.introductionCue.Dispose();
                AudioManager.introductionCue = null;
            }

            this.SetMenuEntryText();            
        }

        /// <summary>
        /// Event handler for when the play sounds menu entry is selected.
        /// </summary>
        void PlaySoundsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.gameOptions.PlaySounds = !this.gameOptions.PlaySounds;
            AudioManager.PlaySounds = this.gameOptions.PlaySounds;
            this.SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the show clouds menu entry is selected.
        /// </summary>
        void ShowCloudsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.gameOptions.ShowClouds = !this.gameOptions.ShowClouds;
            AudioManager.PlayMusics = this.gameOptions.PlayMusic;
            AudioManager.PlaySounds = this.gameOptions.PlaySounds;

            this.SetMenuEntryText();
        }


        /// <summary>
        /// Event handler for when the controls menu entry is selected.
        /// </summary>
        void ControlsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // As a popup this screen closes before the child opens; the child gets IsPopup so it
            // can return to the options menu.
            if (this.IsPopup)
                this.ExitScreen();

            this.ScreenManager.AddScreen(new ControlsMenuScreen(this.gameOptions, this.mapOption, this.mapOptionSaved, this.IsPopup), e.PlayerIndex);
        }

        /// <summary>
        /// Event handler for when the help menu entry is selected.
        /// </summary>
        void HelpMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (this.IsPopup)
                this.ExitScreen();

            this.ScreenManager.AddScreen(new HelpsMenuScreen(this.gameOptions, this.mapOption, this.mapOptionSaved, this.IsPopup), e.PlayerIndex);
        }

        /// <summary>
        /// When the user cancels, saves the options and, as a popup,
        /// goes back to the pause menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            if (this.ScreenManager.Device != null && this.ScreenManager.Device.IsConnected)
            {
                // Loading first keeps the stored continent and map from being overwritten by
                // outdated values when opened from the main menu. With no readable options file
                // (none saved yet), the current values are kept and saved.
                GameOption gameOptionTemp;
                try
                {
                    gameOptionTemp = DoLoadOptions(this.ScreenManager.Device);
                }
                catch (Exception)
                {
                    gameOptionTemp = this.gameOptions;
                }
                if (!base.IsPopup)
                {
                    this.gameOptions.ContinentIndex = gameOptionTemp.ContinentIndex;
                    this.gameOptions.MapIndex = gameOptionTemp.MapIndex;
                }
                DoSaveOptions(this.ScreenManager.Device, this.gameOptions);
            }

            // As a popup, the pause menu is reopened, since the pause menu was left when this
            // screen opened.
            if (this.IsPopup)
            {
                this.ScreenManager.AddScreen(new PauseMenuScreen(gameOptions, mapOption, mapOptionSaved), playerIndex);
            }
            base.OnCancel(playerIndex);
        }
        #endregion
        #region method Draw
        /// <summary>
        /// Draws the begin of the options screen by fading it just a little.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont button = this.ScreenManager.Buttons;

            if (base.IsPopup)
            {
                // Darkens the screen behind the popup to two thirds of the transition alpha.
                this.ScreenManager.FadeBackBufferToBlack(base.TransitionAlpha * 2 / 3);
            }

            spriteBatch.Begin();
            spriteBatch.DrawString(button, ")", new Vector2(100f, 460f), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Back", new Vector2(140f, 480f), Color.White);
            spriteBatch.DrawString(button, "'", new Vector2(260f, 460f), Color.White, 0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, "Select", new Vector2(300f, 480f), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Creates or overwrites the options file in the container; the container is opened on
        /// every call.
        /// </summary>
        public static void DoSaveOptions(StorageDevice device, GameOption gameOptions)
        {

            // Container
            StorageContainer container = device.OpenContainer("ImpactOfTowersStorage");

            // Save options
            string filename = Path.Combine(container.Path, "saveoptions.jmc");

            // An exception from here on leaves the stream and the container undisposed.
            FileStream fileStream = File.Open(filename, FileMode.Create);

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameOption));

            xmlSerializer.Serialize(fileStream, gameOptions);

            fileStream.Close();

            container.Dispose();
        }

        public static GameOption DoLoadOptions(StorageDevice device)
        {

            // Container
            StorageContainer container = device.OpenContainer("ImpactOfTowersStorage");

            // Load options
            string filename = Path.Combine(container.Path, "saveoptions.jmc");

            // A missing file is reported as an exception so callers can fall back to defaults.
            if (!File.Exists(filename))
            {
                container.Dispose();
                throw new Exception("File doesn't exist");
            }

            FileStream fileStream = File.Open(filename, FileMode.Open, FileAccess.Read);

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(GameOption));

            // A file that can't be read is still closed with its container.
            GameOption gameOptions;
            try
            {
                gameOptions = (GameOption)xmlSerializer.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();

                container.Dispose();
            }

            return gameOptions;
        }
        #endregion
    }
}
