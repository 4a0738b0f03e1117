/*
 * Drives the side panel shown while a rock on the map is selected; its only action is selling that
 * rock. HandleInput turns Space or the A button into a sell-request flag. The next Update reads
 * that flag and carries out the sale on the World. Draw renders the sell icon, the price and the
 * rock's own description. Fonts and textures are static and must be loaded through LoadContent
 * before the first Draw, and Update and Draw both read world.rockSelected, so they are only valid
 * while a rock is selected.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Kali.Library;

namespace TowerDefense
{
    public class RockSelection
    {
        #region Fields

        private static SpriteFont gameFont;

        private static SpriteFont gameFont20;

        // Used to do operation on update and length of the selected rock
        private int Cost;

        // Meant to keep the rock's sell value once the reference is cleared; it is never read
        private int saveCost;

        // Handling of the selected rock
        private enum Updates { Sell };
        /// <summary>
        /// Left at its default, which is Sell, the first and only value of Updates, so every switch
        /// on it takes the Sell branch.
        /// </summary>
        private Updates currentUpdateSelected;

        private bool updateSellAsked;

        public bool UpdateSellAsked
        {
            get { return updateSellAsked; }
            set { updateSellAsked = value; }
        }
        #endregion

        #region Initialization

        public RockSelection()
        {
        }

        #endregion

        #region Update and display

        public void HandleInput(World world, GameTime gameTime, InputState input,
                                    PlayerIndex? ControllingPlayer)
        {
            PlayerIndex index;
            // ControllingPlayer must have a value; Value throws on a null PlayerIndex.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // Quit
            if (input.IsNewKeyPress(Keys.Escape, ControllingPlayer, out index) ||
                   input.IsNewButtonPress(Buttons.B, ControllingPlayer, out index))
            {
            }

            // Validate
            if (input.IsNewKeyPress(Keys.Space, ControllingPlayer, out index) ||
                    input.IsNewButtonPress(Buttons.A, ControllingPlayer, out index))
            {
                switch (currentUpdateSelected)
                {
                    // Sell rock
                    case Updates.Sell:
                        // Only raises the flag; the gold, map and path changes happen in the next
                        // Update call.
                        updateSellAsked = true;
                        break;
                }
            }
        }

        public void Update(World world)
        {
            // Cost is reset and refilled on each call, so Draw shows the current rock's sell
            // value.
            Cost = 0;

            switch (currentUpdateSelected)
            {
                case Updates.Sell:
                    Cost = world.rockSelected.Sell;
                    break;
            }

            // Update
            if (updateSellAsked)
            {
                // The gold and the removal both read rockSelected, so they run before it is
                // cleared. The freed tile at SelectedPoint is then marked passable with 1.
                world.mapOptions.Gold += world.rockSelected.Sell;
                world.Rocks.QueuePendingRemoval(world.rockSelected);
                world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 1;
                world.rockSelected = null;
                updateSellAsked = false;

                // A freed tile can change the route, so each ground creep recomputes its path
                // against the updated grid; aircraft are left as they are.
                foreach (var creep in world.Creeps)
                {
                    if (!creep.IsAircraft)
                    {
                        creep.CalcultePathGrid(world);
                    }
                }
            }
        }

        public void Draw(World world, GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Position of my text
            int posTextX = 1020;
            int posTextY = 80;

            world.presentation.DrawConnector(spriteBatch);

            // The sell icon is drawn centred on (1140, 250) at 1.4 scale, because DrawUpdate uses
            // the texture's middle as origin.
            DrawUpdate(world, spriteBatch, (int)currentUpdateSelected, new Vector2(1140, 250), 1.4f, Color.White, 255);

            switch (currentUpdateSelected)
            {
                case Updates.Sell:
                    spriteBatch.DrawString(gameFont20,
                                String.Format("Sell: {0}", Cost),
                                new Vector2(posTextX + 20, posTextY),
                                Color.Green);
                    break;
            }
            // Below the sell price line, the rock's description starts at y 320 and the extra text
            // at y 520, both at x 1020.
            posTextY = 320;

            // Texture + Name + Stats + Sell
            world.rockSelected.DescribMe(spriteBatch, posTextX, posTextY);

            DescribMeMore(world, spriteBatch, posTextX, 520);
        }

        public void DescribMeMore(World world, SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            switch (currentUpdateSelected)
            {
                case Updates.Sell:
                    spriteBatch.DrawString(gameFont,
                                        "Sell the rock",
                                        new Vector2(posTextX, posTextY),
                                        Color.Orange);
                    break;
            }
        }

        #endregion

        #region Display and stats

        private static Texture2D textureSelection = null;

        private static Texture2D textureWeaponUpdate = null;
        private static Texture2D textureDelayFireUpdate = null;
        private static Texture2D textureRangeUpdate = null;
        private static Texture2D textureSellUpdate = null;
        private static Texture2D textureForbidden = null;

        private void DrawUpdate(World world, SpriteBatch spriteBatch, int indexUpdate, Vector2 position, float scale, Color color, byte alpha)
        {
            Texture2D texture;

            switch (indexUpdate)
            {
                // Sell
                case (int)Updates.Sell:
                    // The origin is half the texture size, so position marks the icon's centre;
                    // for example, a 64 by 64 texture gets origin (32, 32).
                    texture = textureSellUpdate;
                    spriteBatch.Draw(texture,
                        position,
                        null, new Color(color, alpha), 0f,
                        new Vector2(texture.Width / 2, texture.Height / 2), scale,
                        SpriteEffects.None,
                        0f);
                    break;
            }
        }

        #endregion

        public static void LoadContent(ContentManager contentManager)
        {
            // These statics are shared by every RockSelection, so loading once before any Draw is
            // enough; drawing before this call would pass null textures and fonts.
            textureSelection = contentManager.Load<Texture2D>("Textures/Selection");

            textureSellUpdate = contentManager.Load<Texture2D>("Textures/Presentation/SellUpdate");
            textureForbidden = contentManager.Load<Texture2D>("Textures/Presentation/Forbidden");

            gameFont = contentManager.Load<SpriteFont>("Screens/gamefont");
            gameFont20 = contentManager.Load<SpriteFont>("Screens/gameFont20");
        }
    }
}
