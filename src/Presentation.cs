/*
 * Draws the side panel of the game screen, which starts at x = 1000, plus the gold, lives, zoom
 * and mode readouts over it. Fonts and textures are static and are filled by the static
 * LoadContent, which has to run before any draw method. Each instance reads its World for the
 * figures it shows. HandleInput flips the world's display type between stats and waves. Update
 * counts frames to produce the FPS figure that DrawStats prints.
 */
using Kali.Library;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

using System;








namespace TowerDefense

{
    public class Presentation

    {

        #region Fields and Properties

        /// <summary>
        /// Fonts and textures are static, so every instance shares them and each LoadContent call
        /// replaces them for all.
        /// </summary>
        private static SpriteFont gameFont;

        private static SpriteFont gameFont12;

        private static SpriteFont gameFont16;

        private static SpriteFont gameFont24;



        private static Texture2D blankTexture;

        private static Texture2D leftBackGroundTexture;

        private static Texture2D leftBackGroundTexture_top;

        private static Texture2D leftBackGroundTexture_connector;

        private static Texture2D leftBackGroundTexture_middle;

        private static Texture2D leftBackGroundTexture_bottom;

        private static Texture2D leftBackGroundTexture_contour;

        private static Texture2D heartTexture;

        private static Texture2D animalTexture;

        private static Texture2D goldTexture;

        private static Texture2D zoomTexture;

        private static Texture2D typeWavesTexture;

        private static Texture2D typeDefensesTexture;

        private static Texture2D typeStatsTexture;



        /// <summary>
        /// The FPS figure is recomputed once per interval rather than every frame, so the displayed
        /// number changes at most once per interval.
        /// </summary>
        private float fps;

        private float timeSinceLastUpdate = 0;

        /// <summary>
        /// Length of one FPS sampling window, in seconds.
        /// </summary>
        private float updateInterval = 1;

        private float framecount;

        private World world;

        #endregion



        #region Constructors

        public Presentation(World world)

        {

            this.world = world;

        }

        #endregion



        #region Methods

        public void HandleInput(GameTime gameTime, InputState input, PlayerIndex? ControllingPlayer)

        {

            if (input == null)

            {

                throw new ArgumentNullException("input");

            }

            // The controlling player has to be set; reading Value on a null nullable throws.
            int playerIndex = (int)ControllingPlayer.Value;



            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];

            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];



            // Receives the player reported by the press checks below; the toggle does not use it.
            PlayerIndex pressingPlayer;



            // D or the right shoulder button both count, and only on the frame the press begins;
            // it switches the view between the stats and the waves.
            if (input.IsNewKeyPress(Keys.D, ControllingPlayer, out pressingPlayer) ||

                input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out pressingPlayer))

            {
                world.currentDisplayType = world.currentDisplayType == World.DisplayTypes.Waves ? World.DisplayTypes.Stats : World.DisplayTypes.Waves;
            }

        }

        public void Update(GameTime gameTime)

        {

            // Real elapsed time, not game time, so the figure reflects actual frame rate even when
            // the game runs slowly.
            float elapsed = (float)gameTime.ElapsedRealTime.TotalSeconds;

            framecount++;

            timeSinceLastUpdate += elapsed;

            // With 60 frames counted over 1.02 s, fps = 60 / 1.02 ≈ 58.8; the comparison is
            // strict, so exactly 1.0 s waits one more frame.
            if (timeSinceLastUpdate > updateInterval)

            {

                fps = framecount / timeSinceLastUpdate;

                framecount = 0;

                // Subtracting the interval rather than zeroing keeps the 0.02 s overshoot in the
                // next window.
                timeSinceLastUpdate -= updateInterval;

            }

        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)

        {




            // Top row of the panel: gold, then lives, laid out left to right from these
            // coordinates.
            int X = 1020; int Y = 15;



            spriteBatch.Draw(goldTexture,

            new Vector2(X, Y),

            null, Color.White, 0, Vector2.Zero, 0.5f,

            SpriteEffects.None, 0);

            spriteBatch.DrawString(gameFont16, String.Format("{0} ", world.mapOptions.Gold.ToString()),

            new Vector2(X + 36, Y), Color.White);



            // Lives start 120 px right of gold, at x = 1140; the animal icon is drawn 5 px higher
            // at a tenth of its size.
            X = X + 120;

            spriteBatch.Draw(animalTexture,

            new Vector2(X, Y-5),

            null, Color.White, 0, Vector2.Zero, 0.1f,

            SpriteEffects.None, 0);

            spriteBatch.DrawString(gameFont16, String.Format("{0} ", world.mapOptions.Lives.ToString()),

            new Vector2(X + 56, Y), Color.White);



            // The zoom badge sits at x = 950, left of the panel edge, and its value is printed on
            // top of it in black.
            spriteBatch.Draw(zoomTexture,

            new Vector2(X - 190, Y - 10),

            null, new Color(Color.White, (byte)250), 0, Vector2.Zero, 0.65f,

            SpriteEffects.None, 0);

            // Zoom is shown with one decimal, for example 1.0 or 2.5.
            spriteBatch.DrawString(gameFont12, String.Format("{0:0.0} ", world.camera.Zoom),

            new Vector2(X - 180, Y - 3), Color.Black);



            // Only the Arsenal and Upgrade modes get a title.
            if (world.currentMode == World.Modes.Arsenal || world.currentMode == World.Modes.Upgrade)

            {

                // The two black copies use origins of (1,1) and (-1,-1), shifting them one pixel
                // up-left and down-right. The white copy drawn last sits between them, giving the
                // text a dark outline.
                spriteBatch.DrawString(gameFont24, String.Format("{0} ", world.currentMode.ToString()),

                new Vector2(1080, 140), Color.Black, 0, new Vector2(1, 1), 1, SpriteEffects.None, 0);

                spriteBatch.DrawString(gameFont24, String.Format("{0} ", world.currentMode.ToString()),

                new Vector2(1080, 140), Color.Black, 0, new Vector2(-1, -1), 1, SpriteEffects.None, 0);

                spriteBatch.DrawString(gameFont24, String.Format("{0} ", world.currentMode.ToString()),

                new Vector2(1080, 140), Color.White);

            }



            // The contour is drawn last so that it overlays everything drawn before it in this
            // method.
            spriteBatch.Draw(leftBackGroundTexture_contour,

            new Vector2(1000, 0),

            Color.White);

        }

        public void DrawBackGround(SpriteBatch spriteBatch)

        {

            // All four layers share the origin (1000, 0) and are drawn in this order, so each one
            // covers the ones before it.
            spriteBatch.Draw(leftBackGroundTexture,

            new Vector2(1000, 0),

            Color.White);



            spriteBatch.Draw(leftBackGroundTexture_top,

            new Vector2(1000, 0),

            Color.White);



            spriteBatch.Draw(leftBackGroundTexture_middle,

            new Vector2(1000, 0),

            Color.White);



            spriteBatch.Draw(leftBackGroundTexture_bottom,

            new Vector2(1000, 0),

            Color.White);

        }

        /// <summary>
        /// Drawn separately so DrawDisplay can place it just before the display-type icon.
        /// </summary>
        public void DrawConnector(SpriteBatch spriteBatch)

        {

            spriteBatch.Draw(leftBackGroundTexture_connector,

            new Vector2(1000, 0),

            Color.White);

        }

        public void DrawDisplay(World world, SpriteBatch spriteBatch)

        {

            // Only the Stats and Waves cases assign icons; the draw below uses the current icon's
            // size for its origin.
            Texture2D otherTypeIcon = null;

            Texture2D currentTypeIcon = null;



            switch (world.currentDisplayType)

            {

                case World.DisplayTypes.Stats:

                    currentTypeIcon = typeStatsTexture;

                    otherTypeIcon = typeWavesTexture;

                    break;

                case World.DisplayTypes.Waves:

                    currentTypeIcon = typeWavesTexture;

                    otherTypeIcon = typeStatsTexture;

                    break;

            }



            // The other type's icon is assigned and then replaced before use, so only the
            // current type's icon is ever drawn.
            Texture2D SelectedType = otherTypeIcon;

            // The connector goes down before the icon, so the icon appears on top of it.
            DrawConnector(spriteBatch);

            SelectedType = currentTypeIcon;

            // The origin is the texture's centre, so the icon is centred on (1140, 250) whatever
            // its size.
            spriteBatch.Draw(SelectedType,

            new Vector2(1140, 250), null, Color.White, 0f,

            new Vector2(SelectedType.Width / 2, SelectedType.Height / 2),

            1f, SpriteEffects.None, 0);

        }

        public void DrawStats(World world, SpriteBatch spriteBatch)

        {

            // The stats column starts at y = 360, with 20 px between lines.
            int X = 1020; int Y = 360;

            Color textColor = Color.Black;



            spriteBatch.DrawString(gameFont, String.Format("Level: {0}-{1} ",

                                    world.mapOptions.World, world.mapOptions.Level),

                                    new Vector2(X, Y), textColor);

            Y += 20;

            spriteBatch.DrawString(gameFont, "Firepower: " + world.FirePower.ToString(),

            new Vector2(X, Y), Color.Blue);

            Y += 20;



            // The second step leaves an empty row, so the creep count lands at y = 420 rather than
            // 400.
            Y += 20;



            spriteBatch.DrawString(gameFont,

            String.Format("Creeps in game: {0} ", world.Creeps.Count.ToString()),

            new Vector2(X, Y), textColor);



            // FPS is pinned at y = 520 regardless of how many lines precede it.
            Y = 520;

            spriteBatch.DrawString(gameFont,

            String.Format("FPS: {0:0}", fps),

            new Vector2(X, Y), textColor);

            Y += 20;

        }

        /// <summary>
        /// Must run before any draw call, because the draw methods read these static fields
        /// directly.
        /// </summary>
        public static void LoadContent(ContentManager content, Map map)

        {

            gameFont = content.Load<SpriteFont>("Screens/gamefont");

            gameFont12 = content.Load<SpriteFont>("Screens/gamefont12");

            gameFont16 = content.Load<SpriteFont>("Screens/gamefont16");

            gameFont24 = content.Load<SpriteFont>("Screens/gameFont24");



            blankTexture = content.Load<Texture2D>("Screens/blank");

            leftBackGroundTexture = content.Load<Texture2D>("Textures/Presentation/LeftBackGround");

            leftBackGroundTexture_top = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-top");

            leftBackGroundTexture_connector = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-connector");

            leftBackGroundTexture_middle = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-middle");

            leftBackGroundTexture_bottom = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-bottom");

            leftBackGroundTexture_contour = content.Load<Texture2D>("Textures/Presentation/LeftBackGround-contour");

            heartTexture = content.Load<Texture2D>("Textures/Presentation/Heart");

            // The lives icon comes from the map, so loading content for another map changes this
            // icon for every instance.
            animalTexture = content.Load<Texture2D>(map.AnimalTextureName);

            goldTexture = content.Load<Texture2D>("Textures/Presentation/Gold");

            zoomTexture = content.Load<Texture2D>("Textures/Presentation/Zoom");

            typeWavesTexture = content.Load<Texture2D>("Textures/Presentation/TypeWaves");

            typeStatsTexture = content.Load<Texture2D>("Textures/Presentation/TypeStats");

            typeDefensesTexture = content.Load<Texture2D>("Textures/Presentation/TypeDefenses");

        }

        #endregion

    }

}
