/*
 * Defines a tower type: its stats loaded from content, its per-frame targeting, turning and
 * firing, and its drawing on the map and in the info panel. LoadContent reads the prototype list
 * through TowerContentReader and gives each entry its variation index, its textures, a weapon
 * chosen by that index and the World. Clone makes shallow copies of a tower. Each frame Update
 * picks a target with FindTarget, turns the barrel toward it and calls the weapon's Fire once
 * aligned; it then advances the weapon and the tower's projectiles, removing inactive ones. Draw
 * renders the base, level marks, barrel and projectiles using the static textures filled by
 * LoadContent.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using System.Collections.Generic;

using System.Linq;
using Kali.Library;
using SpriteSheetRuntime;

namespace TowerDefense
{
    public class Tower : GameplayObject, ICloneable
    {
        #region Fields

        /// <summary>
        /// Size of the static texture and sprite-sheet arrays. LoadContent indexes them by position
        /// in the tower list, so that list can hold at most 8 towers.
        /// </summary>
        private const int variations = 8;

        public string Name = "tower name";
        public string Description = "tower description";

        // Range in wich the tower shoot creep
        public int Range = 100;
        // Price of the unit, need to build the tower
        public int Price = 10;

        // Money given back when the tower is sold
        [ContentSerializerIgnore]
        public int Sell
        {
            // Three quarters of the price, truncated toward zero by the int cast: a price of 10
            // gives 7.5, stored as 7.
            get { return (int)(Price * 0.75f); }
        }

        // If false, tower can't target creeps on the ground.
        public bool GroundTarget;

        // If false, tower can't target creeps in the air.
        public bool AirTarget;

        public float MultiFactor;

        public Color Color;

        /// <summary>
        /// Not read from content, so it starts false, and FindTarget takes the first eligible creep
        /// until something sets it.
        /// </summary>
        [ContentSerializerIgnore]
        public bool ShootTheCloser;

        // If no creep is good to be shot by the tower, returns null
        // If there is, it receives the best creep
        [ContentSerializerIgnore]
        public Creep CreepTarget;

        // Tells if the tower is selected by the player or not
        protected bool isSelected;
        [ContentSerializerIgnore]
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        [ContentSerializerIgnore]
        public World world;

        private Weapon weapon;

        [ContentSerializerIgnore]
        public Weapon Weapon
        {
            get { return weapon; }
            // Rejects null assignments; a tower whose weapon was never assigned still returns null
            // from the getter.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                weapon = value;
            }
        }

        // Projectiles fired by the tower
        private BatchRemovalCollection<Projectile> projectiles = new BatchRemovalCollection<Projectile>();

        [ContentSerializerIgnore]
        public BatchRemovalCollection<Projectile> Projectiles
        {
            get { return projectiles; }
        }

        // Direction from the tower to its target
        private Vector2 targetDirection = Vector2.Zero;

        private float scale = 1f;

        // Color of the barrel
        private Color colorWeapon = Color.White;
        /// <summary>
        /// Index from 0 to 7 into the channel pattern used for the Magic tower's barrel colour;
        /// advanced in Update.
        /// </summary>
        private int colorWeaponDisplayed;

        public List<TowerUpdate> TowerUpdates;
        [ContentSerializerIgnore]
        public int TowerUpdateIndex;

        // Name of my tower graphics
        public string PrimaryTextureName;
        public string OverlayTextureName;

        [ContentSerializerIgnore]
        public static Color[][] Pixels;

        #endregion

        #region Initialization

        public Tower() { }

        #endregion

        #region Textures

        // Images of my towers
        public static Texture2D[] primaryTextures = new Texture2D[variations];

        public static Texture2D[] overlayTextures = new Texture2D[variations];

        [ContentSerializerIgnore]
        public static SpriteSheet[] overlaySpriteSheet = new SpriteSheet[variations];

        // Selection image
        private static Texture2D textureSelection = null;

        // To display the level of an upgraded tower
        private static Texture2D levelTexture = null;

        #endregion

        #region XNA Methods

        public void Update(List<Creep> Creeps, GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float totalTime = (float)gameTime.TotalGameTime.TotalSeconds;

            // The target is chosen again every frame, so the tower switches as soon as another
            // creep becomes the better choice or this one leaves range.
            CreepTarget = FindTarget(Creeps);
            if (CreepTarget != null)
            {
                // Calcul le vecteur direction du creep
                targetDirection = new Vector2(CreepTarget.Position.X - Position.X, CreepTarget.Position.Y - Position.Y);
            }
            else
            {
                // A zero direction skips turning and firing below, leaving the barrel at its last
                // rotation.
                targetDirection = Vector2.Zero;
            }

            // We rotate the tower barrel
            if (targetDirection != Vector2.Zero)
            {
                // Vecteur construit en angle d'Euler + PI/2
                Vector2 vectorTower = new Vector2((float)Math.Sin(rotation), -(float)Math.Cos(rotation));
                // With rotation 0 the barrel points to (0, -1), up the screen. The perpendicular
                // (-y, x) is that vector turned a quarter turn toward +x, which on screen is
                // clockwise.
                Vector2 vectorTowerPerpendicular = new Vector2(-vectorTower.Y, vectorTower.X);

                // Angle formé par les vecteurs orientés sur la tour et vers le creep
                Vector2 vectorCreep = Vector2.Normalize(targetDirection);
                // Acos gives an angle from 0 to PI with no sign, so the turn direction has to come
                // from the perpendicular test below. Rounding can take the dot product of the two
                // unit vectors past 1, hence the clamp.
                float angleToCreep = (float)Math.Acos(MathHelper.Clamp(Vector2.Dot(vectorCreep, vectorTower), -1f, 1f));

                // > vectorTowerPerpendicular ou <
                float sign = Vector2.Dot(vectorCreep, vectorTowerPerpendicular) > 0 ? 1f : -1f;

                // Smooth rotation, but slow
                if (angleToCreep > 0.001f)
                {
                    // The turn speed is 5 radians per second, on either side never more than the
                    // angle left.
                    rotation += sign * Math.Min(angleToCreep, elapsedTime * 5f);
                }

                // If the tower is about facing the creep
                // Fire
                if (Math.Abs(angleToCreep) <= Math.PI * 2 / 100f)
                {
                    // Firing needs the angle measured before this frame's turn to be within
                    // 2π/100, about 0.063 radians. Example: rotation 0 and a creep straight to the
                    // right give an angle of π/2 and a sign of +1. At 60 frames per second the
                    // rotation then grows by 5/60, about 0.083, per frame, so firing starts
                    // roughly a third of a second later.
                    Vector2 direction = Vector2.Normalize(targetDirection);
                    // Fire is called on every frame the barrel stays within that threshold, with
                    // the unit vector toward the creep.
                    this.Weapon.Fire(direction, CreepTarget);
                }
            }

            // Update the weapon
            if (weapon != null)
            {
                // Runs whether or not there is a target.
                weapon.Update(elapsedTime);
            }

            // Update the vector of projectile
            foreach (Projectile projectile in projectiles)
            {
                if (projectile.Active)
                    projectile.Update(elapsedTime);
                else
                {
                    // Inactive projectiles are queued during the loop and taken out by
                    // ApplyPendingRemovals afterwards, since the collection is being enumerated
                    // here.
                    projectiles.QueuePendingRemoval(projectile);
                }
            }
            projectiles.ApplyPendingRemovals();

            // Update the texture scale of the zone tower
            if (weapon is ZoneWeapon)
            {
                // Pulses between 1 and 1.15; |sin(2.5t)| repeats every π/2.5, about 1.26 seconds.
                scale = 1f + (float)Math.Abs(Math.Sin(totalTime * 2.5)) * 0.15f;
            }

            // Update the color of the weapon of the magic tower 
            if (weapon is MagicWeapon)
            {
                // The index advances on every frame while the whole-second part of the game time
                // is even, and holds during odd seconds. The colour therefore flickers through all
                // eight channel mixes for one second and fades steadily during the next.
                if ((int)totalTime % 2 == 0)
                {
                    if (colorWeaponDisplayed < 7)
                    {
                        colorWeaponDisplayed++;
                    }
                    else
                    {
                        colorWeaponDisplayed = 0;
                    }
                }

                // Bits 0, 1 and 2 of the index select which of R, G and B stay at 255. The other
                // channels fall from 255 (totalTime%2 = 0) through 128 (at 1) to about 1 (near 2).
                colorWeapon = new Color(
                        (byte)((colorWeaponDisplayed & 1) == 1 ? 255f : 255f - (totalTime % 2) * 127f),
                        (byte)((colorWeaponDisplayed & 2) == 2 ? 255f : 255f - (totalTime % 2) * 127f),
                        (byte)((colorWeaponDisplayed & 4) == 4 ? 255f : 255f - (totalTime % 2) * 127f));
            }

            // Update sprites
            base.Update(elapsedTime);
        }

        // Returns the creep this tower should attack given its settings, or null if there is none
        private Creep FindTarget(List<Creep> Creeps)
        {
            Creep creepTarget = null;
            // bestDistance starts at the largest float, so the first eligible creep always wins
            // the first comparison.
            float bestDistance = float.MaxValue;
            float distance;

            // A creep qualifies when it is in range, when its layer, air or ground, is one the
            // tower targets, and when it isn't immune to this exact weapon class; immunity to
            // another weapon type doesn't exclude it.
            foreach (Creep creep in Creeps)
                if (IsInTheRange(creep))
                    // Can shoot this creep, if the tower can target the air or the ground
                    if ((creep.IsAircraft && AirTarget) || (!creep.IsAircraft && GroundTarget))
                        // Weapon wuth no effect
                        if ((!creep.Immune.Laser || !(weapon is LaserWeapon)) &&
                            (!creep.Immune.Poison || !(weapon is PoisonWeapon)) &&
                            (!creep.Immune.Freeze || !(weapon is FreezeWeapon)) &&
                            (!creep.Immune.Air || !(weapon is AirWeapon)) &&
                            (!creep.Immune.Rocket || !(weapon is RocketWeapon)) &&
                            (!creep.Immune.Magic || !(weapon is MagicWeapon)) &&
                            (!creep.Immune.Zone || !(weapon is ZoneWeapon)) &&
                            (!creep.Immune.Black || !(weapon is BlackWeapon)))
                        {
                            // Closest mode scans the whole list and keeps the nearest creep; on
                            // equal distances the earlier creep stays, because the test is strict.
                            // Otherwise the first qualifying creep in list order is taken and the
                            // scan stops. An empty list, or one with no qualifying creep, gives
                            // null.
                            if (ShootTheCloser)
                            {
                                distance = Vector2.Distance(creep.Position, position);
                                if (distance < bestDistance)
                                {
                                    bestDistance = distance;
                                    creepTarget = creep;
                                }
                            }
                            else
                            {
                                creepTarget = creep;
                                break;
                            }
                        }

            return creepTarget;
        }

        // Check if the tower is in the range of the creep
        private bool IsInTheRange(Creep creep)
        {
            // Pisagore
            if (Math.Pow(creep.Position.X - this.position.X, 2) + Math.Pow(creep.Position.Y - this.position.Y, 2) <= Math.Pow(this.Range, 2))
            {
                // Squared distances are compared, so no square root is needed, and the edge counts
                // as in range. With Range 100, a creep 60 across and 80 down gives 3600 + 6400 =
                // 10000, exactly 100 squared, and is accepted.
                return true;
            }
            return false;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            float totalTime = (float)gameTime.TotalGameTime.TotalSeconds;
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Texture of the tower
            Texture2D texture = primaryTextures[variation];

            // A scale of Map.GetTileSize * 2 / width makes the base two tiles wide whatever the
            // texture size; for example, 32-pixel tiles and a 128-pixel texture give 0.5, drawn 64
            // pixels wide. The middle origin centres it on position, and the base keeps rotation 0
            // with the tower's Color tint.
            spriteBatch.Draw(
                texture,
                position,
                null,
                Color,
                0f,
                new Vector2(texture.Width / 2f, texture.Height / 2f),
                Map.GetTileSize * 2f / texture.Width,
                SpriteEffects.None,
                0f);


            // Draw tower level
            if (TowerUpdateIndex != 0)
            {
                texture = levelTexture;

                // Marks start 12 pixels up and left of the centre, and each one is drawn 2 pixels
                // below the previous, so an index of 3 gives marks at y offsets -12, -10 and -8.
                Vector2 levelPosition = this.position - new Vector2(12, 12);

                for (int index = 0; index < TowerUpdateIndex; index++)
                {
                    spriteBatch.Draw(
                        texture,
                        levelPosition,
                        null,
                        Color.White,
                        0f,
                        Vector2.Zero,
                        1,
                        SpriteEffects.None,
                        0f);
                    levelPosition.Y += 2;
                }
            }

            // Barrel of the tower
            texture = overlayTextures[variation];

            // The barrel uses the same size rule as the base, but it turns with rotation and takes
            // colorWeapon, which only changes for the Magic weapon.
            spriteBatch.Draw(
                texture,
                position,
                null,
                colorWeapon,
                rotation,
                new Vector2(texture.Width / 2f, texture.Height / 2f),
                Map.GetTileSize * 2f / texture.Width,
                SpriteEffects.None,
                0f);

            // Draw the spinning barrel
            // Zone tower
            if (variation == (int)TowerDefense.Variation.Zone)
            {
                // Plays 15 frames per second over 7 frames, numbered 0 to 6; at 2 seconds, 30 mod
                // 7 gives frame 2. Origin and scale come from the overlay texture still held in
                // texture, so the sheet frame sits over the barrel.
                int frame = ((int)(totalTime * 15)) % 7;

                spriteBatch.Draw(
                    overlaySpriteSheet[variation].Texture,
                    position,
                    overlaySpriteSheet[variation].SourceRectangle(frame),
                    Color.White,
                    rotation,
                    new Vector2(texture.Width / 2f, texture.Height / 2f),
                    Map.GetTileSize * 2f / texture.Width,
                    SpriteEffects.None,
                    0f);
            }

            // Projectiles are drawn after the tower sprites and receive the frame's elapsed time.
            foreach (Projectile projectile in projectiles)
            {
                projectile.Draw(elapsedTime, spriteBatch);
            }
        }

        public void DescribMe(SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            // Draws a 64-pixel thumbnail of base and barrel at the given corner, then lines of
            // text 20 pixels apart. Name, price and sell value sit beside the thumbnail; target,
            // range, damage, fire delay and targeting mode follow below it.
            Texture2D texture = primaryTextures[variation];

            Color textColor = Color.White;

            // Texture
            spriteBatch.Draw(texture,
                                new Vector2(posTextX, posTextY),
                                null, Color, 0f, Vector2.Zero,
                                64f / texture.Width,
                                SpriteEffects.None, 0f);

            texture = overlayTextures[variation];
            spriteBatch.Draw(texture,
                                new Vector2(posTextX, posTextY),
                                null, Color.White, 0f, Vector2.Zero,
                                64f / texture.Width,
                                SpriteEffects.None, 0f);

            // Text beside the thumbnail starts 4 pixels right of its 64-pixel width; the offset is
            // taken back before the Target line.
            posTextX += 64 + 4;

            // Description
            // Name
            spriteBatch.DrawString(gameFont, string.Format("{0}", this.Name), new Vector2(posTextX, posTextY), textColor);

            // Price
            posTextY += 20;
            spriteBatch.DrawString(gameFont, string.Format("Price: {0}", this.Price), new Vector2(posTextX, posTextY), Color.Gold);

            // Sell
            posTextY += 20;
            spriteBatch.DrawString(gameFont, string.Format("Sell: {0} ", this.Sell),
                new Vector2(posTextX, posTextY), Color.LightGray, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 1);
            posTextX -= 64 + 4;

            // Target
            posTextY += 20 + 4;
            // Both flags give "Ground & Air", a single flag gives just its word, and neither
            // leaves the line as "Target: ".
            spriteBatch.DrawString(gameFont, string.Format("Target: {0}{1}{2}", (GroundTarget ? "Ground" : ""), (GroundTarget && AirTarget ? " & " : ""), (AirTarget ? "Air" : "")), new Vector2(posTextX, posTextY), textColor);

            // Range
            posTextY += 20;
            spriteBatch.DrawString(gameFont, string.Format("Range: {0}", this.Range), new Vector2(posTextX, posTextY), textColor);

            // Damage
            posTextY += 20;
            // For the freeze weapon the damage range is labelled as a slow percentage, and for
            // poison as damage per tick; other weapons show plain damage.
            if (weapon is FreezeWeapon)
            {
                spriteBatch.DrawString(gameFont, string.Format("{0}-{1} % slowed", this.Weapon.DamageMin, this.Weapon.DamageMax), new Vector2(posTextX, posTextY), textColor);
            }
            else if (weapon is PoisonWeapon)
            {
                spriteBatch.DrawString(gameFont, string.Format("Dmg: {0}-{1} tick/s (4s)", this.Weapon.DamageMin, this.Weapon.DamageMax), new Vector2(posTextX, posTextY), textColor);
            }
            else
            {
                spriteBatch.DrawString(gameFont, string.Format("Dmg: {0}-{1}", this.Weapon.DamageMin, this.Weapon.DamageMax), new Vector2(posTextX, posTextY), textColor);
            }

            // Fire Rate
            posTextY += 20;
            // Labelled Rate, but the value shown is fireDelay, formatted with two decimals, so 2
            // shows as 2.00.
            spriteBatch.DrawString(gameFont, string.Format("Rate: {0:0.00}", this.Weapon.fireDelay), new Vector2(posTextX, posTextY), textColor);

            posTextY += 20;
            spriteBatch.DrawString(gameFont, String.Format("Shoot: {0}", ((this.ShootTheCloser) ? "The closest" : "The first")), new Vector2(posTextX, posTextY), textColor);
        }

        public void DescribMeMore(SpriteBatch spriteBatch, int posTextX, int posTextY)
        {
            // StringBuilder here is not the System.Text class, which isn't imported. MultiLine
            // gets the font, the description and a width of 210, and its result is drawn in one
            // call.
            spriteBatch.DrawString(gameFont,
                                String.Format("{0}", StringBuilder.MultiLine(gameFont, Description, 210)),
                                new Vector2(posTextX, posTextY),
                                Color.GreenYellow);
        }

        #endregion

        #region Content Loading

        private static SpriteFont gameFont;

        [ContentSerializerIgnore]
        public static List<Tower> Towers;

        public static void LoadContent(World world, ContentManager contentManager)
        {
            // Must run before any tower is drawn or described, since it fills the static fonts,
            // textures and prototype list they use.
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            gameFont = contentManager.Load<SpriteFont>("Screens/gamefont");

            // Selection image
            textureSelection = contentManager.Load<Texture2D>("Textures/Selection");

            // Tower level texture
            levelTexture = contentManager.Load<Texture2D>("Textures/Towers/Level");

            // loop to create my towers, and read all its fields in my "towers.xnb"
            Towers = contentManager.Load<List<Tower>>("Towers/towers");
            // Each loaded entry's position becomes its variation. The order in the towers content
            // must therefore follow the Variation values used by the switch below and by the Draw
            // and texture lookups. An index that matches no case leaves that tower without a
            // weapon.
            for (int index = 0; index < Towers.Count; index++)
            {
                Towers[index].variation = index;
                primaryTextures[index] = contentManager.Load<Texture2D>(Towers[index].PrimaryTextureName);
                overlayTextures[index] = contentManager.Load<Texture2D>(Towers[index].OverlayTextureName);

                switch (index)
                {
                    case (int)TowerDefense.Variation.Laser:
                        Towers[index].Weapon = new LaserWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Freeze:
                        Towers[index].Weapon = new FreezeWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Poison:
                        Towers[index].Weapon = new PoisonWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Air:
                        Towers[index].Weapon = new AirWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Rocket:
                        Towers[index].Weapon = new RocketWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Magic:
                        Towers[index].Weapon = new MagicWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Zone:
                        Towers[index].Weapon = new ZoneWeapon(Towers[index]);
                        break;
                    case (int)TowerDefense.Variation.Black:
                        Towers[index].Weapon = new BlackWeapon(Towers[index]);
                        break;
                }
                // Every prototype shares the one World passed in.
                Towers[index].world = world;
            }

            // The zone tower image turn with the rotation barrel
            overlaySpriteSheet[(int)TowerDefense.Variation.Zone] = contentManager.Load<SpriteSheet>("Towers/zoneSpriteSheet");
        }

        #endregion

        #region Utils

        // Needed to clone a gameplayobject
        public object Clone()
        {
            // MemberwiseClone is shallow: a clone shares reference fields such as the weapon, the
            // projectile collection and TowerUpdates with the object it was copied from. Value
            // fields like Range, rotation and position are copied.
            return this.MemberwiseClone();
        }

        #endregion
    }

    #region Content Readers

    public class TowerContentReader : ContentTypeReader<Tower>
    {
        protected override Tower Read(ContentReader input, Tower existingInstance)
        {
            // existingInstance is ignored, and a new tower is always returned. Values are read in
            // a fixed sequence, so this order must match the order the content was written in.
            // Variation, weapon and world are left for Tower.LoadContent to fill in.
            Tower tower = new Tower();

            tower.Name = input.ReadString();
            tower.Description = input.ReadString();
            tower.GroundTarget = input.ReadBoolean();
            tower.AirTarget = input.ReadBoolean();
            tower.Range = input.ReadInt32();
            tower.Price = input.ReadInt32();
            tower.MultiFactor = input.ReadSingle();
            tower.Color = input.ReadColor();
            tower.TowerUpdates = input.ReadObject<List<TowerUpdate>>();
            tower.PrimaryTextureName = input.ReadString();
            tower.OverlayTextureName = input.ReadString();

            return tower;
        }
    }

    #endregion

}
