/*
 * Shows the difficulty choice before a game begins. Picking a level stops the introduction music
 * if it is playing, writes the level into the shared game options and starts loading a new World
 * built from those options and the map settings. Back uses the base cancel behaviour. The screen
 * must have a controlling player, because every handler reads ControllingPlayer.Value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Kali.Library;

namespace TowerDefense
{
    class DifficultiesMenuScreen : MenuScreen
    {
        #region Fields

        MenuEntry easyMenuEntry;
        MenuEntry normalMenuEntry;
        MenuEntry expertMenuEntry;
        #endregion
        /// <summary>
        /// These three settings objects are kept as passed and handed to the World each handler
        /// creates, so setting Difficulty changes the caller's GameOption too.
        /// </summary>
        GameOption gameOption;
        MapOption mapOption;
        MapOptionSaved mapOptionSaved;
        public DifficultiesMenuScreen(GameOption gameOption,MapOption mapOption,MapOptionSaved mapOptionSaved)
            : base("Select difficulty")
        {
            this.gameOption = gameOption;
            this.mapOption = mapOption;
            this.mapOptionSaved = mapOptionSaved;
            // Create our menu entries.
            easyMenuEntry = new MenuEntry("Easy");
            normalMenuEntry = new MenuEntry("Normal");
            expertMenuEntry = new MenuEntry("Expert");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            easyMenuEntry.Selected += EasyMenuEntrySelected;
            normalMenuEntry.Selected += NormalMenuEntrySelected;
            expertMenuEntry.Selected += ExpertMenuEntrySelected;
            // Back is a local entry wired to the base OnCancel, so it needs no field.
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(normalMenuEntry);
            MenuEntries.Add(easyMenuEntry);
            MenuEntries.Add(expertMenuEntry);
            MenuEntries.Add(backMenuEntry);

            // The numeric value of the current difficulty is used as an index into MenuEntries, in
            // the order the entries were added above.
            selectedEntry = (int) gameOption.Difficulty ;
        }

        /// <summary>
        /// Each difficulty handler repeats the same steps with a different level: stop the music,
        /// record the level, then load the game.
        /// </summary>
        void EasyMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
                if (gameOption.PlayMusic && AudioManager.introductionCue != null)
                {
                    AudioManager.introductionCue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                    AudioManager.introductionCue.Dispose();
                    // Setting the shared cue to null tells other code the introduction music is
                    // gone and keeps it from being disposed twice.
                    AudioManager.introductionCue = null;
                }
            this.gameOption.Difficulty = Difficulties.Easy;
            // ControllingPlayer.Value throws if the screen has no controlling player.
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer.Value, new World(this.gameOption, mapOption, mapOptionSaved));
        }

        void NormalMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (gameOption.PlayMusic && AudioManager.introductionCue != null)
            {
                AudioManager.introductionCue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
                AudioManager.introductionCue.Dispose();
                AudioManager.introductionCue = null;
            }
            this.gameOption.Difficulty = Difficulties.Normal;
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer.Value, new World(this.gameOption, mapOption, mapOptionSaved));
        }

       void ExpertMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
           if (gameOption.PlayMusic && AudioManager.introductionCue != null)
           {
               AudioManager.introductionCue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.Immediate);
               AudioManager.introductionCue.Dispose();
               AudioManager.introductionCue = null;
           }
            this.gameOption.Difficulty = Difficulties.Expert;
           LoadingScreen.Load(ScreenManager, true, ControllingPlayer.Value, new World(this.gameOption,mapOption,mapOptionSaved));
            
        }


        public override void Draw(GameTime gameTime)
        {
            // Darken the screens beneath this menu.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // The two vectors are passed to the base Draw overload, which decides how the menu is
            // laid out.
            Draw(gameTime, new Vector2(800, 300), new Vector2(800, 250));
        }
    }
}
