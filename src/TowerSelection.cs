/*
 * Drives the panel for the selected tower, which offers three actions: upgrade, toggle targeting,
 * and sell. HandleInput only moves the highlighted action and raises a request flag. Update then
 * prices the highlighted action, carries out any pending request against world.towerSelected and
 * the gold in world.mapOptions, and clears the flag. Draw renders the action icons, the price and
 * details from the Cost that Update last computed, so Update should run before Draw in each frame.
 * Every method except LoadContent dereferences world.towerSelected, so callers must only use them
 * while a tower is selected. Selling sets that field to null and reroutes the ground creeps.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Kali.Library;

namespace TowerDefense
{
    public class TowerSelection
    {
        #region Fields

        /// <summary>
        /// The implicit values 0, 1 and 2 double as the icon indices that DrawUpdate expects.
        /// </summary>
        public enum Updates {Update,Strategy,Sell };
        public Updates currentUpdateSelected = Updates.Update;
        /// <summary>
        /// Request flags set by HandleInput on a confirm press and cleared by Update once it has
        /// handled them.
        /// </summary>
        private bool updateAsked;
        private bool updateStrategyAsked;
        private bool updateSellAsked;
        /// <summary>
        /// Price of the highlighted action, recomputed at the start of each Update: an upgrade
        /// charge, 0 for Strategy, or the sell refund.
        /// </summary>
        private int Cost;
        private int saveCost;        
        #endregion
        
        #region Properties
        /// <summary>
        /// The flags are public, so other code can raise or cancel a request that the next Update
        /// will act on.
        /// </summary>
        public bool UpdateAsked
        {
            get { return this.updateAsked; }    // get method
            set { this.updateAsked = value; }  // set method
        }
        public bool UpdateStrategyAsked
        {
            get { return this.updateStrategyAsked; }    // get method
            set { this.updateStrategyAsked = value; }  // set method
        }
        public bool UpdateSellAsked
        {
            get { return this.updateSellAsked; }    // get method
            set { this.updateSellAsked = value; }  // set method
        }
        #endregion

        #region Fonts & textures
        private static SpriteFont gameFont = null;
        private static SpriteFont gameFont20 = null;
        private static Texture2D textureSelection = null;
        private static Texture2D textureUpdate = null;
        private static Texture2D textureStrategyUpdate = null;
        private static Texture2D textureSellUpdate = null;
        private static Texture2D textureUp = null;
        private static Texture2D textureForbidden = null;
        #endregion
        private static Texture2D cercleTexture;
        public TowerSelection()
        {

        }

        /// <summary>
        /// Reads input only from ControllingPlayer, cast to an index, so the nullable must hold a
        /// value.
        /// </summary>
        public void HandleInput(World world,  GameTime gameTime, InputState input, PlayerIndex? ControllingPlayer)
        {
            PlayerIndex pIndex;

            //Map
            KeyboardState keyboardState = input.CurrentKeyboardStates[(int)ControllingPlayer];
            GamePadState gamePadState =input.CurrentGamePadStates[(int)ControllingPlayer];

            if (input.IsNewKeyPress(Keys.B, ControllingPlayer, out pIndex)
    || input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out pIndex))
            {
                
            }
            // Space or the A button requests only the highlighted action, and Update carries it
            // out.
            if (input.IsNewKeyPress(Keys.Space, ControllingPlayer, out pIndex)
|| input.IsNewButtonPress(Buttons.A, ControllingPlayer, out pIndex))
            {

                if (currentUpdateSelected == Updates.Update)
                {
                    this.updateAsked = true;
                }
                 if (currentUpdateSelected == Updates.Strategy)
                {
                    this.updateStrategyAsked = true;
                }
                 if (currentUpdateSelected == Updates.Sell)
                 {
                     this.updateSellAsked = true;
                 }
            }
            // PageUp or thumbstick-down steps forward through the actions and wraps from Sell back
            // to Update.
            if (input.IsNewKeyPress(Keys.PageUp, ControllingPlayer, out pIndex)
|| input.IsNewButtonPress(Buttons.LeftThumbstickDown, ControllingPlayer, out pIndex))
            {
                if (currentUpdateSelected < Updates.Sell)
                {
                    currentUpdateSelected +=1;  
                }
                else
                {
                    currentUpdateSelected = Updates.Update;
                }
                
            }
            // PageDown or thumbstick-up steps backward and wraps from Update to Sell.
            if (input.IsNewKeyPress(Keys.PageDown, ControllingPlayer, out pIndex)
|| input.IsNewButtonPress(Buttons.LeftThumbstickUp, ControllingPlayer, out pIndex))
            {
                if (currentUpdateSelected > Updates.Update)
                {
                    currentUpdateSelected -=1;
                }
                else
                {
                    currentUpdateSelected = Updates.Sell;
                }
            }
        }

        /// <summary>
        /// Cost must be settled before the requests below, because the upgrade checks gold against
        /// it.
        /// </summary>
        public void Update(World world)
        {
            // Cost is reset first, so with no upgrade left the Update case leaves it at 0.
            Cost = 0 ;
            switch (currentUpdateSelected)
            {
                case Updates.Update:
                    if (world.towerSelected.TowerUpdateIndex < world.towerSelected.TowerUpdates.Count)
                    {
                        // The next level's value, minus the tower's current Price, gives the
                        // upgrade charge. The value is the average damage, times shots per second,
                        // times Range/100, times MultiFactor. For example, damage 10 to 20 gives
                        // 15; DelayFire 0.5 gives 2 shots per second; Range 150 gives 1.5; with
                        // MultiFactor 1 the value is 45, and with Price 30 the charge is 15.
                        Cost = (int)((world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMin + world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMax) / 2
            * (1f / world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DelayFire) * (world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].Range / 100f) * world.towerSelected.MultiFactor) - world.towerSelected.Price;
                        saveCost = Cost;
                    }
                    break;
                case Updates.Strategy:
                    Cost = 0;
                    break;
                case Updates.Sell:
                    Cost = world.towerSelected.Sell;
                    break;
            }
            if (updateAsked)
            {
                // An upgrade needs a next level to exist and enough gold that the balance stays at
                // or above zero after paying.
                if (world.towerSelected.TowerUpdateIndex < world.towerSelected.TowerUpdates.Count && world.mapOptions.Gold - Cost >= 0)
                {
                    world.towerSelected.Weapon.DamageMin = world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMin;
                    world.towerSelected.Weapon.DamageMax = world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMax;
                    world.towerSelected.Weapon.fireDelay = world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DelayFire;
                    world.towerSelected.Range = world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].Range;
                    // The index moves forward only after the current level's stats are copied, so
                    // it points at the next level to offer.
                    world.towerSelected.TowerUpdateIndex++;
                    world.mapOptions.Gold -= Cost;
                    // Price is recomputed from the new stats with the same formula, so the next
                    // upgrade charges only the difference in value.
                    world.towerSelected.Price = (int)((world.towerSelected.Weapon.DamageMin + world.towerSelected.Weapon.DamageMax ) / 2
            * (1f / world.towerSelected.Weapon.fireDelay) * (world.towerSelected.Range / 100f) * world.towerSelected.MultiFactor);
                    if (AudioManager.PlaySounds)
                    {
                        AudioManager.PlayCue("update");
                    }
                }
                else
                {
                    // A failed upgrade can show both messages, each at the centre of the selected
                    // tile.
                    if (world.mapOptions.Gold - Cost < 0)
                    {
                        world.messagePopupManager.AddMessage("No enough money", Color.Gold, new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2, world.map.GetMouseCoordinates(world.SelectedPoint).Y+Map.GetTileSize/2));
                    }
                    if (world.towerSelected.TowerUpdateIndex == world.towerSelected.TowerUpdates.Count)
                    {
                        world.messagePopupManager.AddMessage("No update", Color.Blue, new Vector2(world.map.GetMouseCoordinates(world.SelectedPoint).X + Map.GetTileSize / 2, world.map.GetMouseCoordinates(world.SelectedPoint).Y + Map.GetTileSize / 2));
                    }
                }
                updateAsked = false;
            }
            // Toggling targeting is free and always succeeds.
            if (updateStrategyAsked)
            {
                world.towerSelected.ShootTheCloser = !world.towerSelected.ShootTheCloser;
                updateStrategyAsked = false;
                if (AudioManager.PlaySounds)
                {
                    AudioManager.PlayCue("update");
                }
            }
            // Selling refunds the tower's Sell value, queues the tower for removal and frees the
            // tiles it held.
            if (updateSellAsked)
            {
                world.mapOptions.Gold += world.towerSelected.Sell;
                world.Towers.QueuePendingRemoval(world.towerSelected);
                // A tower covers the 2x2 block of tiles whose top-left tile is SelectedPoint, so
                // all four become passable again.
                world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y].IsPassable = 1;
                world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y].IsPassable = 1;
                world.map.Area[world.SelectedPoint.X][world.SelectedPoint.Y + 1].IsPassable = 1;
                world.map.Area[world.SelectedPoint.X + 1][world.SelectedPoint.Y + 1].IsPassable = 1;
                // towerSelected is null from here on, so the panel methods must not run again
                // until another tower is selected.
                world.towerSelected = null;
                updateSellAsked = false;
                // A new Creep, used only for its method, recomputes the shared paths from every
                // start point over the freed tiles.
                Creep pathCreep = new Creep();
                pathCreep.CalcultePathGrid(world, Creep.StartPoints);
                // Aircraft are skipped, since only ground creeps follow the path grid.
                foreach (Creep creep in world.Creeps)
                {
                    if (!creep.IsAircraft)
                    {
                        int i = 0;
                        // The creep's start point gives the index of its shared path in
                        // FoundPaths; a creep whose start point is not in the list is left as it
                        // is.
                        foreach (Point p in Creep.StartPoints)
                        {
                            if (p.Equals(creep.InitialPosition))
                            {
                                // A creep still on its start point's new shared path takes that
                                // path; otherwise it computes its own path from where it stands.
                                if (creep.IsOnSamePath(world, Creep.FoundPaths[i]))
                                {
                                    creep.foundPath = Creep.FoundPaths[i];
                                }
                                else
                                {
                                    creep.CalcultePathGrid(world);
                                }
                                break;
                            }
                            i++;
                        }
                    }
                }
                 if (AudioManager.PlaySounds)
                    {
                        AudioManager.PlayCue("update");
                    }
            }
        }

        /// <summary>
        /// Uses the Cost from the last Update, so the price shown matches what an upgrade would
        /// charge.
        /// </summary>
        public void Draw(World world, GameTime gameTime, SpriteBatch spriteBatch)
        {
            int posTextX = 1020;
            int posTextY = 80;
            Color colorPrice = Color.Orange;
            // The two other actions sit on each side, at (current+2)%3 on the left and
            // (current+1)%3 on the right. For Strategy (1), Update (0) is on the left and Sell (2)
            // on the right.
            DrawUpdate(world, spriteBatch, ((int)(currentUpdateSelected) + 2) % 3, new Vector2(1080, 250), 1f, Color.White, 255);
            DrawUpdate(world, spriteBatch, ((int)(currentUpdateSelected) + 1) % 3, new Vector2(1200, 250), 1f, Color.White, 255);
            world.presentation.DrawConnector(spriteBatch);
            // The highlighted action is drawn last, at 1.4 scale, so it sits on top of the
            // connector and the side icons.
            DrawUpdate(world, spriteBatch, (int)currentUpdateSelected, new Vector2(1140, 250), 1.4f, Color.White, 255);
            switch (currentUpdateSelected)
            {
                case Updates.Update:
                    if (world.towerSelected.TowerUpdateIndex < world.towerSelected.TowerUpdates.Count)
                    {
                        // The price turns red when paying it would leave less than zero gold.
                        if (world.mapOptions.Gold - Cost < 0)
                        {
                            colorPrice = Color.Red;
                        }
                        spriteBatch.DrawString(gameFont20, string.Format("Cost: {0}", Cost), new Vector2(posTextX + 20, posTextY), colorPrice);
                    }
                    else
                    {
                        spriteBatch.DrawString(gameFont20, "No update", new Vector2(posTextX + 20, posTextY), Color.Green);
                    }
                    break;
                case Updates.Strategy:
                    spriteBatch.DrawString(gameFont20, "Cost: Free", new Vector2(posTextX + 20, posTextY), Color.Green);
                    break;
                case Updates.Sell:
                    spriteBatch.DrawString(gameFont20, string.Format("Sell: {0}", Cost), new Vector2(posTextX + 20, posTextY), Color.Green);
                    break;
            }
            // The tower's own description and the per-action details are drawn lower down, at y
            // 320 and y 520.
            posTextY = 320;
            world.towerSelected.DescribMe(spriteBatch, posTextX, posTextY);
            DescribMeMore(world, spriteBatch, posTextX, 520);

        }
        /// <summary>
        /// Each row moves down 20 pixels; the Up icon sits at the left edge with its text 20 pixels
        /// to the right.
        /// </summary>
        public void DescribMeMore(World world, SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            Texture2D texture;
            if (currentUpdateSelected == Updates.Update)
            {
            if (world.towerSelected.TowerUpdateIndex < world.towerSelected.TowerUpdates.Count)
            {
                // The level count is shown from 1, so index 0 of 3 levels reads "1/3".
                spriteBatch.DrawString(gameFont, string.Format("Next Update {0}/{1}", world.towerSelected.TowerUpdateIndex + 1, world.towerSelected.TowerUpdates.Count), new Vector2(posTextX, posTextY), Color.Orange);
                posTextY += 20;
                texture = textureUp;
                spriteBatch.Draw(texture, new Vector2(posTextX, posTextY), null, Color.White, 0, Vector2.Zero, 0.25f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, string.Format("Range: {0}", world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].Range), new Vector2(posTextX + 20, posTextY), Color.Orange);
                posTextY += 20;
                texture = textureUp;
                spriteBatch.Draw(texture, new Vector2(posTextX, posTextY), null, Color.White, 0, Vector2.Zero, 0.25f, SpriteEffects.None, 0);
                    string strFormat = "Dmg: {0}-{1}";
                    // Freeze and poison weapons show the same two numbers with their own wording
                    // instead of damage.
                    if (world.towerSelected.Weapon is FreezeWeapon)
                    {
                    strFormat = "{0}-{1} % slowed";
                    }
                    if (world.towerSelected.Weapon is PoisonWeapon)
                    {
                    strFormat = "{0}-{1} tick/s (4s)";
                    }
                    spriteBatch.DrawString(gameFont, string.Format(strFormat, world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMin, world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DamageMax), new Vector2(posTextX + 20, posTextY), Color.Orange);
                posTextY += 20;
                texture = textureUp;
                spriteBatch.Draw(texture, new Vector2(posTextX, posTextY), null, Color.White, 0, Vector2.Zero, 0.25f, SpriteEffects.None, 0);
                // The value shown is the next level's DelayFire, with two decimal places.
                spriteBatch.DrawString(gameFont, string.Format("Rate: {0:0.00} ", world.towerSelected.TowerUpdates[world.towerSelected.TowerUpdateIndex].DelayFire), new Vector2(posTextX + 20, posTextY), Color.Orange);
            }
            else
            {
                    spriteBatch.DrawString(gameFont, "No update", new Vector2(posTextX, posTextY), Color.Orange);
                }
            }
            if (currentUpdateSelected == Updates.Strategy)
            {
                    spriteBatch.DrawString(gameFont, "Tower behaviour", new Vector2(posTextX, posTextY), Color.Orange);
                    posTextY += 20;
                    texture = textureUp;
                    spriteBatch.Draw(texture, new Vector2(posTextX, posTextY), null, Color.White, 0, Vector2.Zero, 0.25f, SpriteEffects.None, 0);
                    // The text says "The closest" when ShootTheCloser is false and "The first"
                    // when it is true.
                    spriteBatch.DrawString(gameFont, string.Format("Shoot: {0}", !world.towerSelected.ShootTheCloser ? "The closest" : "The first"), new Vector2(posTextX + 20, posTextY), Color.Orange);
            }
            if (currentUpdateSelected == Updates.Sell)
            {
                spriteBatch.DrawString(gameFont, "Sell the tower", new Vector2(posTextX, posTextY), Color.Orange);
            }
        }

        /// <summary>
        /// indexUpdate follows the Updates values: 0 upgrade, 1 strategy, 2 sell. Other values draw
        /// nothing.
        /// </summary>
        private void DrawUpdate(World world, SpriteBatch spriteBatch, int indexUpdate, Vector2 position, float scale, Color color, byte alpha)
        {
            Texture2D texture;
            if (indexUpdate == 0)
            {
                texture = textureUpdate;
                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                // The upgrade icon gets the forbidden overlay when no levels are left, or when the
                // upgrade is highlighted and its Cost is 0 or -1.
                if ((world.towerSelected.TowerUpdateIndex == world.towerSelected.TowerUpdates.Count)||((Cost == 0 || Cost==-1)&&currentUpdateSelected == Updates.Update))
                {
                    texture = textureForbidden;
                    spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                }
            }
            if (indexUpdate == 1)
            {
                texture = textureStrategyUpdate;
                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
            }
            if (indexUpdate == 2)
            {
                texture = textureSellUpdate;
                spriteBatch.Draw(texture, position, null, new Color(color, alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
                
            }
           
        }

        /// <summary>
        /// The circle is scaled by Range/100, so a range of 150 draws it at 1.5 times the texture
        /// size, centred on the tower.
        /// </summary>
        public void DrawCercle(World world, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(cercleTexture, world.towerSelected.Position, null, Color.Blue, 0f, new Vector2(cercleTexture.Width / 2.0f, cercleTexture.Height / 2.0f), world.towerSelected.Range / 100.0f, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Marks the selected tower's current target, if it has one, with a small green selection
        /// sprite.
        /// </summary>
        public void DrawTarget(World world, SpriteBatch spriteBatch)
        {
            if (world.towerSelected.CreepTarget != null)
            {
                Texture2D texture = textureSelection;
                spriteBatch.Draw(texture, world.towerSelected.CreepTarget.Position, null, Color.LightGreen, 0, new Vector2(texture.Width / 2, texture.Height / 2), 0.25f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// All of these are static, so one load serves every instance, and it must happen before
        /// any Draw.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            textureSelection = contentManager.Load<Texture2D>(@"Textures/Selection");
            textureUpdate = contentManager.Load<Texture2D>(@"Textures/Presentation/Update");
            textureStrategyUpdate = contentManager.Load<Texture2D>(@"Textures/Presentation/StrategyUpdate");
            textureSellUpdate = contentManager.Load<Texture2D>(@"Textures/Presentation/SellUpdate");
            textureUp = contentManager.Load<Texture2D>(@"Textures/Presentation/Up");
            textureForbidden = contentManager.Load<Texture2D>(@"Textures/Presentation/Forbidden");
            gameFont = contentManager.Load<SpriteFont>(@"Screens/gamefont");
            gameFont20 = contentManager.Load<SpriteFont>(@"Screens/gameFont20");
            cercleTexture = contentManager.Load<Texture2D>(@"Textures/Cercle");
        }

    }
}
