/*
 * Pops up over the running game with resume, restart, options and quit entries. It keeps the game,
 * map and saved-map options it is given, so that the options, restart and quit paths can build
 * their next screens from them. Restart loads the maps list through this screen's own content
 * manager and picks the current map. It then hands a new World to the loading screen. Quit loads a
 * fresh menu stack instead.
 */
using Kali.Library;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Content;




namespace TowerDefense

{
    public class PauseMenuScreen : MenuScreen

    {

        GameOption gameOption;

        MapOption mapOption;

        MapOptionSaved mapOptionSaved;

        ListMaps Maps;

        ContentManager content;



        public PauseMenuScreen(GameOption gameOption, MapOption mapOption, MapOptionSaved mapOptionSaved)

            : base("Paused")

        {

            this.gameOption = gameOption;

            this.mapOption = mapOption;

            this.mapOptionSaved = mapOptionSaved;

            // Marked as a popup so the screens beneath stay visible; Draw then dims them.
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");

            MenuEntry optionsMenuEntry = new MenuEntry("Options");

            MenuEntry restartGameMenuEntry = new MenuEntry("Restart");

            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");



            // Resume reuses the base menu's cancel handler, the same path as backing out of the
            // menu.
            resumeGameMenuEntry.Selected += OnCancel;

            optionsMenuEntry.Selected += OptionsMenuEntrySelected;

            restartGameMenuEntry.Selected += RestartMenuEntrySelected;

            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;



            // Entries are shown in the order added: Resume, Restart, Options, Quit, which differs
            // from the order they were created.
            MenuEntries.Add(resumeGameMenuEntry);

            MenuEntries.Add(restartGameMenuEntry);

            MenuEntries.Add(optionsMenuEntry);

            MenuEntries.Add(quitGameMenuEntry);

        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)

        {

            // This popup closes before the options screen is pushed; the trailing true is passed
            // through to the options screen.
            ExitScreen();

            ScreenManager.AddScreen(new OptionsMenuScreen(

                gameOption, mapOption, mapOptionSaved, true),

                e.PlayerIndex);

        }



        void RestartMenuEntrySelected(object sender, PlayerIndexEventArgs e)

        {

            // The content manager is created on the first restart only and reused on later ones.
            if (content == null)

            {

                content = new ContentManager(ScreenManager.Game.Services, "Content");

            }



            Maps = content.Load<ListMaps>("Maps/maps");



            // Continent and map indices are 1-based with five maps per continent, so continent 2,
            // map 3 gives (2-1)*5 + (3-1) = 7.
            int mapIndex = (gameOption.ContinentIndex - 1) * 5 + (gameOption.MapIndex - 1);



            // The restart builds a new World from the stored options and the saved map options, so
            // earlier in-game state is not carried over.
            LoadingScreen.Load(ScreenManager, true, ControllingPlayer.Value,

                new World(gameOption, Maps.Maps[mapIndex], mapOptionSaved));

        }



        /// <summary>
        /// The maps list loaded for a restart is released with this screen.
        /// </summary>
        public override void UnloadContent()

        {

            // The manager is null if Restart was never chosen, so there is nothing to release.
            if (content != null)

                content.Unload();

        }



        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)

        {

            // Quit replaces every screen with the menu stack, added in this order: background,
            // main menu, continents, map menu.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,

                               new BackgroundScreen(),

                               new MainMenuScreen(gameOption),

                               new ContinentsMenuScreen(gameOption),

                               new MapMenuScreen(gameOption));

        }



        /// <summary>
        /// Only 2/3 of the transition alpha is used, so the game underneath stays partly visible.
        /// </summary>
        public override void Draw(GameTime gameTime)

        {

            // Darken down any other screens that were drawn beneath the popup.

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);

        }

    }

}
