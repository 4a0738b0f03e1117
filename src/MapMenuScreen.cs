/*
 * Shows one continent's maps as a menu of five entries, with a detail sheet for the highlighted
 * map and the player's saved progress. The constructor picks the title from the continent index.
 * LoadContent builds the entries from the map list, loads per-map textures and waves, and reads
 * the progress file from the storage device, or builds a fresh one when it can't be read. It then
 * works out, per world, whether every map has an easy or normal score. Draw and DrawSheet render
 * this state each frame, and selecting an entry opens the difficulty screen for that map. The
 * static save and load methods keep the progress file on the device as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// The map menu 
    /// </summary>
    public class MapMenuScreen : MenuScreen
    {
        #region Constant / Variables

        /// <summary>
        /// Created on the first LoadContent and reused on later loads; UnloadContent releases
        /// everything it loaded.
        /// </summary>
        private ContentManager content;
        private Texture2D blankTexture;
        private Texture2D padlockTexture;
        private Texture2D backgroundTexture;
        private Texture2D frameBackgroundTexture;
        /// <summary>
        /// Indexed by position in Maps.Maps, across all continents, not by menu entry.
        /// </summary>
        private Texture2D[] animalsTextures;
        /// <summary>
        /// Same indexing as animalsTextures; slot i holds miniatureMap number i+1.
        /// </summary>
        private Texture2D[] miniatureMapsTextures;
        private Texture2D BossCreepTexture;
        private Texture2D FlyingCreepTexture;
        private Texture2D SpeedCreepTexture;


        private SpriteFont spriteFont;
        /// <summary>
        /// Map settings from content (world, level, lock, gold, lives, trial flag), read in
        /// LoadContent.
        /// </summary>
        private ListMaps Maps;
        private int currentWorldIndex;
        /// <summary>
        /// Position in Maps.Maps and MapsSaved.Maps of the map last chosen in the menu.
        /// </summary>
        private int currentMapIndex;
        /// <summary>
        /// Saved progress, read by position in parallel with Maps.Maps, so both lists must keep the
        /// same order.
        /// </summary>
        private ListMapsSaved MapsSaved;
        /// <summary>
        /// Waves for each map, same indexing as Maps.Maps; DrawSheet reads them to show creep
        /// abilities.
        /// </summary>
        private List<Wave>[] waves;

        private GameOption gameOptions;

        /// <summary>
        /// Slot 0 marks easy mode done, slot 1 normal mode done, slot 2 both.
        /// </summary>
        private Texture2D[] Medals;
        /// <summary>
        /// One flag per world, index World - 1, so worlds must be 1 to 3. Each starts true and is
        /// cleared in LoadContent by any map of that world with no easy score.
        /// </summary>
        private bool[] EasyModeFinish = { true, true, true };
        /// <summary>
        /// Same as EasyModeFinish, but cleared by a map with no normal score.
        /// </summary>
        private bool[] NormalModeFinish = { true, true, true };

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gameOptions">Options Game</param>
        public MapMenuScreen(GameOption gameOptions)
            : base("Maps")
        {
            // Continent indexes other than 1, 2 or 3 keep the "Maps" title given to the base
            // constructor.
            if (gameOptions.ContinentIndex == 1)
                menuTitle = "Americas";
            if (gameOptions.ContinentIndex == 2)
                menuTitle = "Asia";
            if (gameOptions.ContinentIndex == 3)
                menuTitle = "Europe";

            // The same options object is passed on to DifficultiesMenuScreen, so the MapIndex
            // written on selection stays with it.
            this.gameOptions = gameOptions;  
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Map menu entry is selected.
        /// </summary>
        void MapMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Turns the 0-based entry into a position in the full map lists, five maps per
            // continent. For example, continent 2 with the third entry selected gives (2 - 1) * 5
            // + 2 = 7. This is only the right map when both lists hold the continents in order,
            // five each.
            currentMapIndex = (gameOptions.ContinentIndex - 1) * 5 + selectedEntry;

            // check trial mode
            if (Guide.IsTrialMode && Maps.Maps[currentMapIndex].FullVersionOnly)
            {
                // The trial check runs before the lock check, so a full-version-only map shows
                // this message even when it is also locked.
                ScreenManager.AddScreen(new MessageBoxScreen("Available only on FULL VERSION.\n\n" +
                                                             "Purchasing full version\n- No time limit\n" +
                                                             "- Access to all the maps", false, true), e.PlayerIndex);

            }
            else
            {
                // Locks come from the saved progress, not from the content defaults, so a map
                // unlocked by DoSaveGame stays open here.
                if (MapsSaved.Maps[currentMapIndex].Locked)
                {
                    ScreenManager.AddScreen(new MessageBoxScreen("Map locked\n\n" +
                                                                 "You have first to clear the previous map.", false, true), e.PlayerIndex);
                }
                else
                {
                    // read the game option
                    gameOptions.MapIndex = selectedEntry + 1;
                    // Hands over both the content settings and the saved record of the map, so the
                    // next screen can read and update its scores.
                    ScreenManager.AddScreen(new DifficultiesMenuScreen(gameOptions,Maps.Maps[currentMapIndex],MapsSaved.Maps[currentMapIndex]), e.PlayerIndex);
                }
            }
        }

        #endregion

        #region LoadContent

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {            
            // Keeps the existing manager when the screen is loaded again, so already loaded assets
            // are not loaded twice.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture  = content.Load<Texture2D>("Screens/mainbackground");
            frameBackgroundTexture = content.Load<Texture2D>("Screens/framemainbackground");
            blankTexture = content.Load<Texture2D>("Screens/blank");
            padlockTexture = content.Load<Texture2D>("Textures/Presentation/padlock");
            spriteFont = content.Load<SpriteFont>("Screens/mapfont");
            // Must be loaded before the loops below, which size their arrays and build their
            // entries from this list.
            Maps = content.Load<ListMaps>("Maps/maps");
            BossCreepTexture = content.Load<Texture2D>("Textures/Presentation/BossCreep");
            FlyingCreepTexture = content.Load<Texture2D>("Textures/Presentation/FlyingCreep");
            SpeedCreepTexture = content.Load<Texture2D>("Textures/Presentation/SpeedCreep");
            
            // read all creeps
            Creep.LoadContent(content);

            // read all towers
            Tower.LoadContent(null, content);

            // setup maps menu
            foreach (MapOption option in Maps.Maps)
            {
                // Only maps of the current continent get an entry. Entries are added in list
                // order, which the index arithmetic in MapMenuEntrySelected and Draw depends on.
                if(option.World == gameOptions.ContinentIndex)
                {
                    // Number used both in the entry label and in the content name. For example,
                    // world 2 with option level 3 gives 8, so the entry loads map008 and reads
                    // "Map 8: " plus the map name.
                    int index = (gameOptions.ContinentIndex-1) * 5 + option.Level;
                    Map map = content.Load<Map>("Maps/map" + index.ToString().PadLeft(3, '0'));
                    MenuEntry menuEntry = new MenuEntry("Map " + index + ": " + map.Name);
                    // Every map entry shares one handler, which works out the map from
                    // selectedEntry rather than from the sender.
                    menuEntry.Selected += MapMenuEntrySelected;
                    MenuEntries.Add(menuEntry);
                }
            }
                        
            MenuEntry returnMenuEntry = new MenuEntry("Back");
            returnMenuEntry.Selected += OnCancel;

            // MapIndex is kept 1-based, so the highlight goes back to the map picked last time.
            selectedEntry = gameOptions.MapIndex -1;
            
            // load the miniaturetexture
            miniatureMapsTextures = new Texture2D[Maps.Maps.Count];
            // Both texture arrays cover every map in the list, not only this continent, so
            // DrawSheet can index them directly with its global map index.
            animalsTextures = new Texture2D[Maps.Maps.Count];
            
            for (int i = 0; i < Maps.Maps.Count; i++)
            {
                // Content files are numbered from 1, so slot i uses number i + 1. For example, i =
                // 0 loads map001 and miniatureMap001.
                Map map = content.Load<Map>("Maps/map" + (i+1).ToString().PadLeft(3, '0'));
                miniatureMapsTextures[i] = content.Load<Texture2D>("Textures/Maps/miniatureMap" + (i+1).ToString().PadLeft(3, '0'));
                animalsTextures[i] = content.Load<Texture2D>(map.AnimalTextureName);
            }

            // load saved file
            try
            {
                // With no connected device nothing can be read, so the maps are set up as on a
                // first run below, without being saved.
                if ((ScreenManager.Device != null) && (ScreenManager.Device.IsConnected))
                {
                    // DoLoadGame throws when the file is missing or can't be deserialized. Either
                    // case falls into the catch below and starts a new progress list.
                    MapsSaved = DoLoadGame(ScreenManager.Device);
                }
                else
                    throw new Exception("No storage device");
            }
            catch (Exception)
            {
                // create the file
                MapsSaved = new ListMapsSaved();
                // The new list is built in the same order as Maps.Maps, keeping the positional
                // pairing between the two lists.
                MapsSaved.Maps = new List<MapOptionSaved>();

                // Each saved entry takes its world, level and starting lock from the content map,
                // with all three scores at zero, which the rest of the screen reads as "not
                // played".
                for (int i = 0; i < Maps.Maps.Count; i++)
                {
                    MapOptionSaved mapOptionSaved = new MapOptionSaved();
                    mapOptionSaved.World = Maps.Maps[i].World;
                    mapOptionSaved.Level = Maps.Maps[i].Level;
                    mapOptionSaved.Locked = Maps.Maps[i].Locked;
                    mapOptionSaved.ScoreEasyMode = 0;
                    mapOptionSaved.ScoreNormalMode = 0;
                    mapOptionSaved.ScoreDifficultMode = 0;
                    MapsSaved.Maps.Add(mapOptionSaved);
                }

                // Writes the new list only when a device is connected, replacing the whole file.
                // Without one, progress lives only in memory for this screen.
                if ((ScreenManager.Device != null) && (ScreenManager.Device.IsConnected))
                {
                    DoSaveGame(ScreenManager.Device, MapsSaved);
                }
            }

            // load all waves already designed
            waves = new List<Wave>[Maps.Maps.Count];
            for (int i = 0; i < Maps.Maps.Count; i++)
            {
                // The wave file number comes from world and level, not from the loop index. For
                // example, world 2 level 3 loads waves008.
                waves[i] = content.Load<List<Wave>>(string.Format("Waves/waves{0:000}", ((Maps.Maps[i].World - 1) * 5 + Maps.Maps[i].Level)));
            }

            // check end of mode
            foreach (MapOptionSaved mapOptionSaved in MapsSaved.Maps)
            {
                // A single zero score is enough to clear a world's flag for good. For example, if
                // world 1 has easy scores 120, 0, 80, 95 and 60, EasyModeFinish[0] ends false.
                if (EasyModeFinish[mapOptionSaved.World - 1] && (mapOptionSaved.ScoreEasyMode == 0))
                {
                    EasyModeFinish[mapOptionSaved.World - 1] = false;
                }

                // Normal mode is checked separately, so a world can be finished in one mode and
                // not the other.
                if (NormalModeFinish[mapOptionSaved.World - 1] && (mapOptionSaved.ScoreNormalMode == 0))
                {
                    NormalModeFinish[mapOptionSaved.World - 1] = false;
                }

            }

            // Loaded after the progress logic; Draw reads the three medals by fixed slot.
            Medals = new Texture2D[3];
            Medals[0] = content.Load<Texture2D> ("Textures/Presentation/MedalBronze");
            Medals[1] = content.Load<Texture2D>("Textures/Presentation/MedalArgent");
            Medals[2] = content.Load<Texture2D>("Textures/Presentation/MedalGold");
        }

        /// <summary>
        /// Unload graphics content used by the game screen.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases every asset loaded through this screen's manager, including maps loaded
            // again in DrawSheet.
            content.Unload();       
        }

        #endregion

        #region Updata and Draw

        /// <summary>
        /// Updates the map menu. This overload forces the coveredByOtherScreen
        /// parameter to false so the menu does not transition off while covered.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {            
            // Uses the shared batch, font and button font from the screen manager; only the sheet
            // text uses the screen's own spriteFont.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont spriteFontButton = ScreenManager.Buttons;
            
            // Only the viewport size is used, to stretch the frame background over the whole
            // screen.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // set the background
            Rectangle closedRect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            
            // change color for a little transparency
            byte fade = TransitionAlpha;

            // Everything below, including DrawSheet, draws inside this single batch.
            spriteBatch.Begin();

            // background
            spriteBatch.Draw(frameBackgroundTexture, closedRect, Color.White);

            // draw the sheet of the last letter menu selected
            if (selectedEntry < 5)
            { 
                // The sheet is drawn only for the first five entries, the maps of this continent.
                // DrawSheet ignores the fade value it is given.
                DrawSheet(selectedEntry, new Vector2(620.0f,75.0f),1.0f,0);
            }
            
            // draw the padlock if needed
            for (int i = 0; i < 5; i++)
            {
                // Same index formula as MapMenuEntrySelected, so padlock row i matches menu entry
                // i.
                int indexMap = (gameOptions.ContinentIndex - 1) * 5 + i;
                // Each locked map gets a small padlock 38 pixels below the previous row. For
                // example, the third entry's padlock sits at y = 280 + 2 * 38 = 356.
                if (MapsSaved.Maps[indexMap].Locked)
                {
                    spriteBatch.Draw(padlockTexture, 
                                     new Vector2(40.0f, 280.0f + i * 38), 
                                     null, 
                                     new Color(Color.White, fade), 0, 
                                     Vector2.Zero, 
                                     0.4f, 
                                     SpriteEffects.None, 
                                     1);
                }
            }
           
            // draw the option
            spriteBatch.DrawString(spriteFontButton, ")", new Vector2(100.0f, 460.0f), Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            // Each prompt pairs a glyph from the button font with a label from the main font; the
            // glyphs are not faded, the labels are.
            spriteBatch.DrawString(font, "Back", new Vector2(140.0f, 480.0f), new Color(Color.White, fade));
            spriteBatch.DrawString(spriteFontButton, "'", new Vector2(260.0f, 460.0f), Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
            // Only labels are drawn here; the actions themselves are handled by the menu entries
            // and the base class.
            spriteBatch.DrawString(font, "Play", new Vector2(300.0f, 480.0f), new Color(Color.White, fade));

            // draw stars if mode completed
            if (EasyModeFinish[gameOptions.ContinentIndex - 1])
            {
                // Medals are drawn at half size with a label to their right.
                spriteBatch.Draw(Medals[0], new Vector2(180.0f, 620.0f), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Easy mode finished", new Vector2(220.0f, 620.0f), new Color(154, 117, 52));
            }

            if (NormalModeFinish[gameOptions.ContinentIndex - 1])
            {
                spriteBatch.Draw(Medals[1], new Vector2(100.0f, 590.0f), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "Normal mode finished", new Vector2(140.0f, 590.0f), Color.Silver);
            }

            // The gold medal needs both flags and is drawn above the other two. The bronze and
            // silver medals stay visible beneath it.
            if (EasyModeFinish[gameOptions.ContinentIndex - 1] && NormalModeFinish[gameOptions.ContinentIndex - 1])
            {
                spriteBatch.Draw(Medals[2], new Vector2(140.0f, 560.0f), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, "All modes finished", new Vector2(180.0f, 560.0f), Color.Gold);
            }

            // The batch is ended before the base draw.
            spriteBatch.End();
            base.Draw(gameTime);  
        }


        /// <summary>
        /// Draw the sheet corresponding to the menu entry selected
        /// </summary>
        private void DrawSheet(int entryIndex, Vector2 position, float scale, byte fade)
        {
            // Draws straight into the batch begun by Draw, so it must only be called between Begin
            // and End.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // draw the animal
            Texture2D texture;
                       
            // entryIndex is 0-based; the content file number is one higher, e.g. index 7 loads
            // map008.
            int indexMap = (gameOptions.ContinentIndex - 1) * 5 + entryIndex;

            // Runs every frame, but ContentManager keeps loaded assets, so repeated loads of the
            // same name return the asset already loaded. Only the map name is read from it.
            Map map = content.Load<Map>("Maps/map" + (indexMap + 1).ToString().PadLeft(3, '0'));
             
            // The animal is drawn first, faint (alpha 50) and offset, so the rest of the sheet
            // lies over it.
            texture = animalsTextures[indexMap];
           
            spriteBatch.Draw(texture, new Vector2(position.X + 200, position.Y + 200), null, new Color(Color.White, 50), 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);
			// The blank texture tinted black serves as a backing rectangle behind the miniature.
			texture = blankTexture;
			
			// Drawn two pixels up and left of the miniature, so the black shows as a border
			// wherever it extends past the picture.
			Rectangle rect=  new Rectangle(0, 0, 404, 284);
			// The source rectangle sets the black area to 404 by 284 before scaling.
			spriteBatch.Draw(texture, new Vector2(position.X + 78, position.Y + 18), new Rectangle?(rect), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
			
            texture = miniatureMapsTextures[indexMap];
            // Drawn over the black rectangle at the same scale.
            spriteBatch.Draw(texture, new Vector2(position.X + 80, position.Y + 20), null, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            
            // draw the text
            Vector2 textSize = spriteFont.MeasureString(map.Name);
            // The origin is half the measured text size, so the name is centred on x + 280 and
            // then enlarged 1.8 times.
            spriteBatch.DrawString(spriteFont, map.Name, new Vector2(position.X + 280, position.Y + 2), Color.Black, 0, new Vector2(textSize.X / 2, textSize.Y / 2), scale * 1.8f, SpriteEffects.None, 1);
            spriteBatch.DrawString(spriteFont, "Gold : ", new Vector2(position.X + 10, position.Y + 310), Color.DarkGreen, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            // Gold and lives come from content settings, not from saved progress.
            spriteBatch.DrawString(spriteFont, Maps.Maps[indexMap].Gold.ToString(), new Vector2(position.X + 300, position.Y + 310), Color.Black, 0, Vector2.Zero, scale * 1.2f, SpriteEffects.None, 1);
            spriteBatch.DrawString(spriteFont, "Animals to save:", new Vector2(position.X + 10, position.Y + 340), Color.DarkGreen, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            spriteBatch.DrawString(spriteFont, Maps.Maps[indexMap].Lives.ToString(), new Vector2(position.X + 300, position.Y + 340), Color.Black, 0, Vector2.Zero, scale * 1.2f, SpriteEffects.None, 1);
            spriteBatch.DrawString(spriteFont, "Waves : ", new Vector2(position.X + 10, position.Y + 370), Color.DarkGreen, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            // Shows the wave count less one unless it is a multiple of ten. For example, 21 waves
            // shows 20, while 20 shows 20 and 10 shows 10.
            spriteBatch.DrawString(spriteFont, ((waves[indexMap].Count - (waves[indexMap].Count%10 == 0?0:1)).ToString()) , new Vector2(position.X + 300, position.Y + 370), Color.Black, 0, Vector2.Zero, scale * 1.2f, SpriteEffects.None, 1);

            // Labels and icons sit at fixed places, so every wave draws over the same spots. The
            // sheet ends up showing each ability or sensitivity that any wave's creep has.
            foreach (Wave currentWave in waves[indexMap])
            {
                // show all creeps capilibilities (big icon)
                spriteBatch.DrawString(spriteFont, "Creep capabilities: ", new Vector2(position.X + 10, position.Y + 400), Color.DarkGreen, 0, Vector2.Zero, scale, SpriteEffects.None, 1);

                // A wave names its creep by 1-based level and an identifier, used as indexes into
                // Creep.Creeps, which must already be loaded.
                if (Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].IsBoss)
                {
                    texture = BossCreepTexture;
                    spriteBatch.Draw(texture, new Vector2(position.X + 303, position.Y + 400), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                }

                if (Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].IsAircraft)
                {
                    texture = FlyingCreepTexture;
                    spriteBatch.Draw(texture, new Vector2(position.X + 343, position.Y + 400), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                }

                // Only speeds strictly above 100 get the speed icon.
                if (Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Speed > 100)
                {
                    texture = SpeedCreepTexture;
                    spriteBatch.Draw(texture, new Vector2(position.X + 383, position.Y + 400), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                }


                // show all creeps sensitivities (small icon)
                spriteBatch.DrawString(spriteFont, "Creep sensitivities: ", new Vector2(position.X + 10, position.Y + 430), Color.DarkGreen, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
                // A creep with no immunity at all gets no sensitivity icons, since every tower
                // would hurt it.
                bool hasImmunity = false;
                if (Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Laser ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Freeze ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Poison ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Air ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Rocket ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Magic ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Zone ||
                    Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Black)
                {
                    // Set when any one of the eight immunities is present.
                    hasImmunity = true;
                }
        
                // Otherwise, a tower icon is drawn for each damage type the creep is not immune
                // to, in a four-by-two grid.
                if (hasImmunity)
                {

                    // The index passed to DrawImmune picks a tower by position, so the order
                    // laser, freeze, poison, air, rocket, magic, zone, black must match
                    // Tower.Towers.
                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Laser)
                    {
                        // Top row: indexes 0 to 3 at x offsets 300, 340, 380 and 420, y offset
                        // 430.
                        DrawImmune(0, new Vector2(position.X + 300f, position.Y + 430f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Freeze)
                    {
                        DrawImmune(1, new Vector2(position.X + 340f, position.Y + 430f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Poison)
                    {
                        DrawImmune(2, new Vector2(position.X + 380f, position.Y + 430f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Air)
                    {
                        DrawImmune(3, new Vector2(position.X +420f, position.Y + 430f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Rocket)
                    {
                        // Bottom row: indexes 4 to 7 at the same x offsets, y offset 470.
                        DrawImmune(4, new Vector2(position.X + 300f, position.Y + 470f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Magic)
                    {
                        DrawImmune(5, new Vector2(position.X + 340f, position.Y + 470f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Zone)
                    {
                        DrawImmune(6, new Vector2(position.X + 380f, position.Y + 470f));
                    }

                    if (!Creep.Creeps[currentWave.CreepLevel - 1][currentWave.CreepIdentifiant].Immune.Black)
                    {
                        DrawImmune(7, new Vector2(position.X + 420f, position.Y + 470f));
                    }


                }
            }



            // draw the Best Scores part
            spriteBatch.DrawString(spriteFont, "Best Scores : ", new Vector2(position.X + 10, position.Y + 500), Color.Black, -0.1f, Vector2.Zero, 1.2f, SpriteEffects.None, 1);
            
            // Scores come from saved progress; zero means the mode was never cleared and is shown
            // as "None" in black.
            spriteBatch.DrawString(spriteFont, "Normal mode: ", new Vector2(position.X + 100, position.Y + 520), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            // A real score is drawn in dark blue.
            spriteBatch.DrawString(spriteFont, MapsSaved.Maps[indexMap].ScoreNormalMode == 0 ? "None" : MapsSaved.Maps[indexMap].ScoreNormalMode.ToString(), new Vector2(position.X + 300, position.Y + 520), MapsSaved.Maps[indexMap].ScoreNormalMode == 0 ? Color.Black : Color.DarkBlue, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            
            spriteBatch.DrawString(spriteFont, "Easy mode: ",new Vector2(position.X + 100, position.Y + 550), Color.Black, 0, Vector2.Zero, scale, SpriteEffects.None, 1);
            // Same rule for easy mode.
            spriteBatch.DrawString(spriteFont, MapsSaved.Maps[indexMap].ScoreEasyMode == 0? "None":MapsSaved.Maps[indexMap].ScoreEasyMode.ToString(), new Vector2(position.X + 300, position.Y + 550), MapsSaved.Maps[indexMap].ScoreEasyMode == 0?Color.Black:Color.DarkBlue, 0, Vector2.Zero, scale, SpriteEffects.None, 1);

            // check TrialMode
            if (Guide.IsTrialMode && Maps.Maps[indexMap].FullVersionOnly)
            {
                // darken the sheet of the map selected
                spriteBatch.Draw(blankTexture, new Vector2(position.X - 20, position.Y - 16), new Rectangle(0, 0, 600, 600), new Color(Color.Black, 150));

            }

            // draw the lock 
            if (MapsSaved.Maps[indexMap].Locked)
            {
                // The large padlock is drawn at twice its size over the miniature.
                texture = padlockTexture;
                spriteBatch.Draw(texture, new Vector2(position.X + 200, position.Y + 60), null, Color.White, 0, Vector2.Zero, 2.0f, SpriteEffects.None, 1);
            }
            
            // check TrialMode
            if (Guide.IsTrialMode && Maps.Maps[indexMap].FullVersionOnly)
            {
                // Drawn after the dark overlay and padlock so it stays readable. It is red and
                // rotated -0.7 radians.
                spriteBatch.DrawString(ScreenManager.Font, "ONLY ON FULL VERSION", new Vector2(position.X - 20, position.Y + 460), Color.Red, -0.7f, Vector2.Zero, 2.2f, SpriteEffects.None, 1);
            }
        }
        
        /// <summary>
        /// Draws a tower icon in two layers: the primary texture tinted with the tower's colour,
        /// then the overlay untinted. The index selects the tower and both textures.
        /// </summary>
        private void DrawImmune(int index, Vector2 position)
        {
            // Reuses the shared batch, so it runs only inside Draw's Begin/End pair.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            float scale = 0.6f;

            // duplicate the tower to apply upgrades primaryColor
            Tower tower = (Tower)Tower.Towers[index].Clone();
           
            // Tower.primaryTextures and Tower.overlayTextures must use the same order as
            // Tower.Towers.
            Texture2D texture = Tower.primaryTextures[index];
            
            // Uses the clone's colour as tint; the textures come from the shared arrays.
            spriteBatch.Draw(texture, position, null, tower.Color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            texture = Tower.overlayTextures[index];
            // The overlay is drawn at the same position and scale, so it lines up with the tinted
            // layer.
            spriteBatch.Draw(texture, position, null, Color.White, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
        #endregion

        #region Save/Load Methods

        /// <summary>
        /// Saves to local storage
        /// </summary>
        public static void DoSaveGame(StorageDevice device, MapOptionSaved mapOptionSaved)
        {
            // Open a storage container.
            StorageContainer con = device.OpenContainer("ImpactOfTowersStorage");

            // Get the path of the save game.
            string filename = Path.Combine(con.Path, "savegame.jmc");

            // Open the file.
            if (!File.Exists(filename))
            {
                // The container is disposed before the exception goes to the caller, so it is not
                // left open.
                con.Dispose();
                throw new Exception("File doesn't exist");
            }

            // The whole file is read into memory first and then written back, so only the matching
            // map's scores change.
            FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
            XmlSerializer serial = new XmlSerializer(typeof(ListMapsSaved));
            ListMapsSaved mapsSaved;
            try
            {
                mapsSaved = (ListMapsSaved)serial.Deserialize(stream);
            }
            catch (Exception)
            {
                // A file that can't be read is closed with its container before the failure
                // goes on to the caller.
                stream.Close();
                con.Dispose();
                throw;
            }

            // determine where
            bool done = false;
            // Finds the entry matching the given world and level and copies its three scores. On
            // the next pass it unlocks the entry after it and stops. If the match is the last
            // entry, nothing is unlocked.
            foreach (MapOptionSaved item in mapsSaved.Maps)
            {
                if (done)
                {
                    // Unlocks by list position, so this is the next map only while the file keeps
                    // the order set up in LoadContent. For example, clearing world 1 level 5
                    // unlocks whatever entry follows it.
                    item.Locked = false;
                    done = false;
                    break;
                }

                // Matched by world and level rather than by position, so the caller's record need
                // only carry those two values and the scores.
                if ((item.World == mapOptionSaved.World) && (item.Level == mapOptionSaved.Level))
                {
                    item.ScoreEasyMode = mapOptionSaved.ScoreEasyMode;
                    item.ScoreNormalMode = mapOptionSaved.ScoreNormalMode;
                    // Every score in the record is copied, so a lower score passed in replaces a
                    // higher saved one.
                    item.ScoreDifficultMode = mapOptionSaved.ScoreDifficultMode;
                    done = true;
                }
            }
            
            // The read stream is closed before the file is reopened for writing.
            stream.Close();

            // save
            stream = File.Open(filename, FileMode.Create);
            // FileMode.Create above empties the file, so the whole updated list is written back.
            serial = new XmlSerializer(typeof(ListMapsSaved));
            serial.Serialize(stream, mapsSaved);
            stream.Close();
            // Disposing the container comes last, after the stream is closed.
            con.Dispose();
        }

        /// <summary>
        /// Saves to local storage
        /// </summary>
        public static void DoSaveGame(StorageDevice device, ListMapsSaved listMapsSaved)
        {
            // Open a storage container.
            StorageContainer con = device.OpenContainer("ImpactOfTowersStorage");

            // Get the path of the save game.
            string filename = Path.Combine(con.Path, "savegame.jmc");

                        // save
            FileStream stream = File.Open(filename, FileMode.Create);
            // Replaces the whole file with the list given, without reading what was there.
            XmlSerializer serial = new XmlSerializer(typeof(ListMapsSaved));
            serial.Serialize(stream, listMapsSaved);
            stream.Close();
            // The container is disposed after the stream closes, as in the other save.
            con.Dispose();
        }

        /// <summary>
        /// Loads from local storage
        /// </summary>
        private static ListMapsSaved DoLoadGame(StorageDevice device)
        {
            // Open a storage container.
            StorageContainer con = device.OpenContainer("ImpactOfTowersStorage");

            // Get the path of the save game.
            string filename = Path.Combine(con.Path, "savegame.jmc");
            
            // Open the file.
            if (!File.Exists(filename))
            {
                // A missing file throws after disposing the container; LoadContent reads this as a
                // first run.
                con.Dispose();
                throw new Exception("File doesn't exist");
            }

            // Opened read-only.
            FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
            XmlSerializer serial = new XmlSerializer(typeof(ListMapsSaved));

            // Read the data from the file; a file that can't be read is still closed, so the
            // caller can write it anew.
            ListMapsSaved mapsSaved;
            try
            {
                mapsSaved = (ListMapsSaved)serial.Deserialize(stream);
            }
            finally
            {
                stream.Close();

                con.Dispose();
            }

            // Only reached when deserialization succeeded.
            return mapsSaved;
        }
        #endregion

    }
}
