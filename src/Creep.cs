using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml;
using System.IO;
using Kali.Library;

namespace TowerDefense
{
    #region Creep Class

    /// <summary>
    /// An enemy that follows the game path until it reaches the end point or it's destroyed by a tower.
    /// </summary>
    public class Creep : GameplayObject, ICloneable
    {

        #region Constants

        /// <summary>
        /// Number of levels the game has.
        /// </summary>
        const int levels = 20;

        /// <summary>
        /// Number of variations of a creep or boss for each level.
        /// </summary>
        const int variations = 50;

        #endregion

        #region Variables
        
        //used to calculate value of top speed when slowed down
        private int initialSpeed;
        
        /// <summary>
        /// The creep's maximum life
        /// </summary>
        [ContentSerializerIgnore]
        public int MaxLife;
        
        /// <summary>
        /// A rectangle that defines the life bar image position
        /// </summary>
        Rectangle lifeRectangle;
        
        /// <summary>
        /// Owner of this creep
        /// </summary>
        protected Player owner;

        /// <summary>
        /// Direction from the creep towards the next node of its path
        /// </summary>
        private Vector2 nextNodeDirection = Vector2.Zero;
        
        #endregion

        #region Properties

        /// <summary>
        /// Name of this class creep
        /// </summary>
        public string Name = "creep name";
        
        /// <summary>
        /// Description of this class creep
        /// </summary>
        public string Description = "creep description";
        
        /// <summary>
        /// Level number in which this creep appears
        /// </summary>
        public int Level = 1;
        
        /// <summary>
        /// Gold awarded when this creep dies
        /// </summary>
        public int GoldAward = 1;
        
        /// <summary>
        /// Creep current life
        /// </summary>
        public int Life = 1;
        
        /// <summary>
        /// Color of the current life bar
        /// </summary>
        Color lifeColor = Color.Green;

        /// <summary>
        /// Creep speed factor (100 = 100% speed).
        /// </summary>
        public int Speed = 100;

        /// <summary>
        /// Initial position of the creep
        /// </summary>
        [ContentSerializerIgnore]
        public Point InitialPosition = Point.Zero;

        /// <summary>
        /// Indicates if this is a boss or just a creep.
        /// </summary>
        public bool IsBoss;

        /// <summary>
        /// Indicates if the creep is freezed.
        /// </summary>
        protected bool isFreezed;

        /// <summary>
        /// Freeze timer in miliseconds. Freezed status is finished when timer reaches zero
        /// </summary>
        private int freezeTimer = 0;

        /// <summary>
        /// Speed of the creep while it is freezed.
        /// </summary>
        private int freezeSpeed;

        /// <summary>
        /// Indicates if the creep is paralysed.
        /// </summary>
        protected bool isParalysed = false;

        /// <summary>
        /// Paralyse timer in miliseconds. Paralysed status is finished when timer reaches zero
        /// </summary>
        private int paralyseTimer = 0;
       
        /// <summary>
        /// Indicates if the creep is poisoned.
        /// </summary>
        protected bool isPoisoned;

        /// <summary>
        /// Poison timer in miliseconds. Poisoned status is finished when timer reaches zero
        /// </summary>
        private int poisonTimer = 0;

        /// <summary>
        /// The amount of damage that the creep suffers every poison tick
        /// </summary>
        private int poisonTickDamage = 0;

        /// <summary>
        /// Poison timer miliseconds value where creep will suffer the next poison damage tick if it's poisoned
        /// </summary>
        private int nextPoisonTick;

        /// <summary>
        /// Gets the owner of this creep
        /// </summary>
        [ContentSerializerIgnore]
        public Player Owner
        {
            get { return owner; }
        }
       
        /// <summary>
        /// Indicates if the creep is an aircraft
        /// </summary>
        public bool IsAircraft;
       
        /// <summary>
        /// All the immunities that a creep may have
        /// </summary>
        public Immune Immune;

        /// <summary>
        /// All the creeps are loaded in here
        /// </summary>
        public static List<Creep>[] Creeps = new List<Creep>[levels];
       
        /// <summary>
        /// Textures of all the primary versions of each image of a level creep
        /// </summary>
        [ContentSerializerIgnore]
        public static Texture2D[][] primaryTextures = new Texture2D[levels][];
       
        /// <summary>
        /// Textures of all the overlay versions of each image of a level creep
        /// </summary>
        [ContentSerializerIgnore]
        public static Texture2D[][] overlayTextures = new Texture2D[levels][];    
        
        /// <summary>
        /// All the pixel data of a creep or boss image by its level and variation
        /// </summary>
        [ContentSerializerIgnore]
        public static Color[][][] Pixels;

        /// <summary>
        /// Tint of the creep's primary texture, read from its content
        /// </summary>
        public Color Color;

        /// <summary>
        /// Texture of the creep's life bar
        /// </summary>
        [ContentSerializerIgnore]
        public static Texture2D lifeTexture;

        /// <summary>
        /// Main texture name of this creep
        /// </summary>
        public string PrimaryTextureName;
        
        /// <summary>
        /// Overlay texture name of this creep
        /// </summary>
        public string OverlayTextureName;

        /// <summary>
        /// Store all the predefined starting points of a level
        /// </summary>
        [ContentSerializerIgnore]
        public static List<Point> StartPoints;

        /// <summary>
        /// Store the predefined end point of a level
        /// </summary>
        [ContentSerializerIgnore]
        public static Point EndPoint;

        /// <summary>
        /// Stores all the points of the road after it is loaded
        /// </summary>
        [ContentSerializerIgnore]
        public static List<Point> ListPoints;

        /// <summary>
        /// Stores all the points of the road in an array after it is loaded
        /// </summary>
        [ContentSerializerIgnore]
        public static int[][] ArrayPoints;
       
        /// <summary>
        /// Object that stores the calculated path from the creep current position to the end
        /// </summary>
        [ContentSerializerIgnore]
        public List<PathReturnNode> foundPath = null;

        /// <summary>
        /// Object set that stores all the calculated paths from the game entry points to the end
        /// </summary>
        [ContentSerializerIgnore]
        public static List<PathReturnNode>[] FoundPaths;
       
        /// <summary>
        /// Object set that stores all the calculated paths from the game entry points to the end
        /// for Aircrafts
        /// </summary>
        [ContentSerializerIgnore]
        public static List<PathReturnNode>[] FoundPathsAircraft;
       
        /// <summary>
        /// Variable that stores the node of the path that was calculated
        /// that the creep is following
        /// </summary>
        [ContentSerializerIgnore]
        public int IndexPosition = 0;

        /// <summary>
        /// Object that handles all the particle effects in a level
        /// </summary>
        [ContentSerializerIgnore]
        public static ParticleEffectManager ParticleEffectManager;

        /// <summary>
        /// Particle effect that a creep can have
        /// </summary>
        protected ParticleEffect freezeTrailEffect;
        
        /// <summary>
        /// Particle effect that a creep can have
        /// </summary>
        protected ParticleEffect poisonTrailEffect;

        #endregion

        #region Constructors

        /// <summary>
        /// Default class constructor
        /// </summary>
        public Creep() { }

        /// <summary>
        /// Initialises a new instance of the Creep class
        /// </summary>
        /// <param name="owner">Player which owns this particular creep instance</param>
        /// <exception cref="ArgumentNullException">owner</exception>
        public Creep(Player owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            this.owner = owner;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Override this method to add additional initialisation of GameplayObjects
        /// </summary>
        public override void Initialize()
        {
            //The effect is only spawned when the creep is activated
            //Creeps may be reused and this prevent the effect to fade away ...
            if (!active && ParticleEffectManager != null)
                ParticleEffectManager.SpawnEffect(ParticleEffectType.CreepSpawn, this);

            initialSpeed = Speed;
            
            base.Initialize();
        }

        /// <summary>
        /// Updates creep's status
        /// </summary>
        /// <param name="world">World where it is being displayed</param>
        /// <param name="elapsedTime">Total simulation time since the last game update</param>
        public void Update(World world, float elapsedTime)
        {
            //We'll get the current position of the creep and get its coordinates in the matrix of 32 by 32 pixels
            // Position is in pixels; the path nodes are in grid cells, so the creep's pixel
            // position is mapped to its cell before comparing with the path.
            Point pos = world.map.GetAreaCoordinates((int)position.X, (int)position.Y);

            //Verify if the path exists ...
            if (foundPath != null)
            {
                // The path runs from the end point at index 0 back to the start at Count - 1, so
                // searching from the top finds the cell nearest the start first. If the cell is
                // not on the path, IndexPosition keeps its previous value.
                for (int j = foundPath.Count - 1; j >= 0; --j)
                {
                    if (new Point(foundPath[j].PosX, foundPath[j].PosY) == pos)
                    {
                        //We'll set the index of the path as the position the creep the same coordinates that are stored in the path
                        IndexPosition = j;
                        break;
                    }
                }
              
                // Index 0 is the final node, so there is no next node to head for. The upper bound
                // guards a stale IndexPosition after the path was replaced by a shorter one.
                if (IndexPosition != 0 && IndexPosition < foundPath.Count)
                {
                    // The next node toward the exit is at the lower index, because the path is
                    // stored end-first.
                    Point next = new Point(foundPath[IndexPosition - 1].PosX, foundPath[IndexPosition - 1].PosY);
                    Vector2 nextPixel = world.map.GetMouseCoordinates(next);
                    
                    nextNodeDirection = new Vector2(nextPixel.X - position.X, nextPixel.Y - position.Y);

                    // Speed is used directly as the velocity magnitude, so a freeze or paralysis
                    // that lowers Speed slows movement in proportion.
                    Vector2 normal = Vector2.Normalize(nextNodeDirection);
                    Velocity = normal * Speed;
                }
                else
                {
                    //Target reached.
                    Velocity = Vector2.Zero;
                }

            }

            Vector2 facing;
            Vector2 axis;
            Vector2 targetNormal;
            float cos;
            float angle;


            //Update rotation to face correct direction
            if (nextNodeDirection != Vector2.Zero)
            {
                //The direction this object is facing
                facing = new Vector2((float)Math.Sin(rotation), -(float)Math.Cos(rotation));
                //The orthogonal axis to where we're facing. 
                axis = new Vector2(-facing.Y, facing.X);

                //The normalised nextNodeDirection
                targetNormal = Vector2.Normalize(nextNodeDirection);
                //The angle between where we're facing and where we'd like to be facing.
                cos = Vector2.Dot(targetNormal, facing);
                // Acos needs an input in [-1, 1]; both vectors are unit length, so cos stays in
                // range apart from float rounding, which the clamp takes off.
                angle = (float)Math.Acos(MathHelper.Clamp(cos, -1f, 1f));
                //Is the object facing left or right of the target position.
                float sign = Vector2.Dot(targetNormal, axis) > 0 ? 1.0f : -1.0f;

                //Rotate in the direction that is less. 
                if (angle > 0.001f)
                {
                    // This turns at most 20 radians per second, on either side never more than
                    // the angle left.
                    rotation += sign * Math.Min(angle, elapsedTime * 20.0f);
                }
            }

            //Calculate life colour
            float lifePercent = (float)this.Life / (float)this.MaxLife;
            // At full life the colour is left unchanged from its initial green. MaxLife of zero
            // would give a NaN or infinite percentage here.
            if (lifePercent != 1.0f)
                if (lifePercent >= 0.75)
                    this.lifeColor = Color.Green;
                else if (lifePercent >= 0.50)
                    this.lifeColor = Color.LightGreen;
                else if (lifePercent >= 0.25)
                    this.lifeColor = Color.Orange;
                else
                    this.lifeColor = Color.Red;
               

            //Resize the life texture
            this.lifeRectangle = new Rectangle(0, 0, (int)(lifeTexture.Width * lifePercent), lifeTexture.Height);


            /*The freeze timer counts down only while the creep is freezed. Once the
             * timer has expired we remove the freeze attribute*/
            if (isFreezed)
            {
                // The timer is checked before it is decremented, so the effect ends one frame
                // after the timer goes below zero, not when it reaches exactly zero.
                if (freezeTimer < 0)
                {
                    // A creep still paralysed keeps its paralysis speed and the trail they share.
                    Speed = isParalysed ? 1 : initialSpeed;
                    isFreezed = false;
                    if (freezeTrailEffect != null && !isParalysed)
                        freezeTrailEffect.Stop(false);
                }
                else
                {
                    freezeTimer = freezeTimer - (int)(elapsedTime * 1000);
                }
            }

            // Paralysis reuses freezeTrailEffect, because a paralysing bomb spawns the freeze
            // trail. The trail is spawned by the first of the two effects and stopped by the
            // last to end.
            if (isParalysed)
            {
                if (paralyseTimer < 0)
                {
                    // A creep still freezed goes back to its freeze speed.
                    Speed = isFreezed ? freezeSpeed : initialSpeed;
                    isParalysed = false;
                    if (freezeTrailEffect != null && !isFreezed)
                        freezeTrailEffect.Stop(false);
                }
                else
                {
                    paralyseTimer -= (int)(elapsedTime * 1000);
                }
            }

            if (isPoisoned)
            {
                if (poisonTimer < 0)
                {
                    isPoisoned = false;

                    if (poisonTrailEffect != null)
                        poisonTrailEffect.Stop(false);
                }
                else
                {
                    poisonTimer = poisonTimer - (int)(elapsedTime * 1000);

                    // Ticks fall every 500 ms. Example: PoisonTime 2000 gives nextPoisonTick 3;
                    // damage applies when poisonTimer / 500 falls to 3, 2, 1 and 0, so there are
                    // four ticks. A frame long enough to skip a whole 500 ms bucket misses that
                    // tick, and every later tick is missed too, because the counter never catches
                    // up.
                    if ((poisonTimer / 500) == nextPoisonTick)
                    {
                        Life -= poisonTickDamage;
                        nextPoisonTick--;
                    }
                }
            }

            // Poison can kill without any projectile hit, so death is checked here with no source.
            if (Life <= 0)
                Die(null, false);

            base.Update(elapsedTime);

        }
       
        /// <summary>
        /// Checks if a certain path is common to the current path the creep is following
        /// or a new calculated one
        /// </summary>
        /// <param name="world">World where it is being displayed</param>
        /// <param name="updatedPath">New path calculated</param>
        /// <returns>True if paths are from the same category</returns>
        public bool IsOnSamePath(World world, List<PathReturnNode> updatedPath)
        {
            //We'll get the current position of the creep and get its coordinates in the matrix of 32 by 32 pixels
            Point pos = world.map.GetAreaCoordinates((int)position.X, (int)position.Y);
           
            // True as soon as the creep's current cell lies anywhere on the new path, whatever its
            // order or length.
            foreach (PathReturnNode p in updatedPath)
            {
                if (p.PosX == pos.X && p.PosY == pos.Y)
                {
                    return true;
                }
            }
          
            return false;
        }

        /// <summary>
        /// Checks if a certain path has at least 70% in common with the
        /// path the creep is currently following
        /// </summary>
        /// <param name="updatedPath">New path calculated</param>
        /// <returns>True if at least 70% are from the same path</returns>
        public bool SamePath(List<PathReturnNode> updatedPath)
        {
            //Calculate the smaller size of both lists
            int sizeArrays = Math.Min(updatedPath.Count, foundPath.Count);

            // Only the last sizeArrays nodes of each path are compared. These are the nodes
            // nearest each start, so both arrays start from the creep's end of the route.
            PathReturnNode[] list1 = new PathReturnNode[sizeArrays];
            PathReturnNode[] list2 = new PathReturnNode[sizeArrays];

            //We'll convert them to arrays so we can get the items in the same order they 
            //were invoked by the creep when a new path is calculated
            updatedPath.CopyTo(updatedPath.Count - sizeArrays, list1, 0, sizeArrays);
            // foundPath must be non-null here, or this throws.
            foundPath.CopyTo(foundPath.Count - sizeArrays, list2, 0, sizeArrays);

            //Let's check 10% of the values of the list
            int dividedBy = 10;
            // About ten evenly spaced nodes are sampled; the jump is at least 1 so short paths are
            // still stepped through.
            int jump = Math.Max(1, sizeArrays / dividedBy);

            int sameItem = 0;

            // With fewer than 7 nodes in total, 7 matches can never be reached, so short paths
            // always return false. With a remainder, more than ten samples may be taken; then 70%
            // of them must match.
            for (int i = 0; i < sizeArrays; i += jump)
            {
                // This uses PathReturnNode.Equals, so it matches by whatever equality that type
                // defines.
                if (list1[i].Equals(list2[i]))
                {
                    sameItem++;
                }
            }

            //If more than 70% of the values are exactly the same
            //the we'll set it true
            //We can't check for all values or it will affect the performance much ..
            int samples = (sizeArrays + jump - 1) / jump;
            if (sameItem < 7 || sameItem * 10 < samples * 7)
                return false;

            return true;
        }
        
        /// <summary>
        /// Calculates the path between the creep current position and the end point in the level
        /// </summary>
        /// <param name="world">World where the simulation is taking place</param>
        /// <returns>True if the path was found else return false</returns>
        public bool CalcultePathGrid(World world)
        {
            Point point = world.map.GetAreaCoordinates((int)position.X, (int)position.Y);

            return CalcultePathGrid(world, point);
        }

        /// <summary>
        /// Calculates the path between a point passed as argument and the end point in the level
        /// </summary>
        /// <param name="world">World where the simulation is taking place</param>
        /// <param name="currentPoint">Passed point instead of creep's actual position</param>
        /// <returns>True if the path was found else return false</returns>
        public bool CalcultePathGrid(World world, Point currentPoint)
        {
            return CalcultePathGrid(world, currentPoint, false);
        }

        /// <summary>
        /// Calculates the path between a point passed as argument and the end point in the level
        /// </summary>
        /// <param name="world">World where the simulation is taking place</param>
        /// <param name="currentPoint">Passed point instead of creep's actual position</param>
        /// <param name="forAircraft">Indicate if the path is calculated for a creep or aircraft</param>
        /// <returns>True if the path was found else return false</returns>
        public bool CalcultePathGrid(World world, Point currentPoint, bool forAircraft)
        {
            // Aircraft use a separate path finder, so their routes can ignore ground obstacles.
            if (!forAircraft)
                foundPath = world.pathFinder.FindPath(currentPoint, EndPoint);
            else
                foundPath = world.pathFinderAircraft.FindPath(currentPoint, EndPoint);

            if (foundPath != null)
            {
                // The start of the path is the last element, so the creep begins following from
                // there.
                IndexPosition = (foundPath.Count - 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used only at start of a level to calculate all the possible creep 
        /// paths from the starting points to the end point
        /// </summary>
        /// <param name="world">World where the simulation is taking place</param>
        /// <param name="listPoints">List of start points to get paths</param>
        /// <returns>True if a path was found for every start point</returns>
        public bool CalcultePathGrid(World world, List<Point> listPoints)
        {
            // FoundPaths must already be allocated with at least one slot per start point. The
            // i-th path matches the i-th start point.
            int i = 0;

            foreach (Point p in listPoints)
            {
                foundPath = world.pathFinder.FindPath(p, EndPoint);

                if (foundPath == null)
                {
                    // This stops at the first start point that cannot reach the end. Paths found
                    // earlier stay stored, and foundPath is left null.
                    return false;
                }
                else
                {
                    FoundPaths[i] = foundPath;
                    i++;
                }
            }

            return true;
        }

        /// <summary>
        /// Renders the creep into the current level
        /// </summary>
        /// <param name="elapsedTime">Total simulation time since the last game update</param>
        /// <param name="spriteBatch">Sprite batch used to batch draw calls</param>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            Texture2D tex;

            float scale;

            //Creeps and bosses have different scales
            if (IsBoss)
                scale = 0.75f;
            else
                scale = 0.5f;

            //Draw aircrafts with a shadow
            if (IsAircraft)
            {
                // The index is Level minus one, so Level must be between 1 and 20. The variation
                // index must be below 50 and have a loaded texture.
                tex = primaryTextures[Level - 1][variation];
                // The shadow is both layers tinted black, offset by (8, 5) and drawn 0.12 smaller
                // so it appears below and behind.
                spriteBatch.Draw(tex, position + new Vector2(8, 5), null,
                                    Color.Black, rotation,
                                    new Vector2(tex.Width / 2f, tex.Height / 2f), (scale - 0.12f), SpriteEffects.None, 0.0f);

                tex = overlayTextures[Level - 1][variation];
                spriteBatch.Draw(tex, position + new Vector2(8, 5), null,
                                    Color.Black, rotation,
                                    new Vector2(tex.Width / 2f, tex.Height / 2f), (scale - 0.12f), SpriteEffects.None, 0.0f);


                // For aircraft the uncoloured overlay is drawn before the coloured primary
                // texture, so the primary ends up on top, the reverse of the ground order.
                tex = overlayTextures[Level - 1][variation];

                spriteBatch.Draw(tex, position, null,
                                    Color.White, rotation,
                                    new Vector2(tex.Width / 2f, tex.Height / 2f), scale, SpriteEffects.None, 0.0f);
            }

            //Draw life bar
            spriteBatch.Draw(lifeTexture, new Vector2(position.X, position.Y - 16), null,
                                     Color.Black, 0.0f,
                                     new Vector2(lifeTexture.Width / 2f, lifeTexture.Height / 2f), scale, SpriteEffects.None, 0.0f);

            // The source rectangle cuts the bar width in proportion to life, drawn over a full
            // black bar that shows as the lost part.
            spriteBatch.Draw(lifeTexture, new Vector2(position.X, position.Y - 16), lifeRectangle,
                                     lifeColor, 0.0f,
                                     new Vector2(lifeTexture.Width / 2f, lifeTexture.Height / 2f), scale, SpriteEffects.None, 0.0f);

                 
            //Draw body of the creep

            //Primary texture is drawn with the creep's tint from its content
            tex = primaryTextures[Level - 1][variation];
            
            spriteBatch.Draw(tex, position, null,
                                    this.Color, rotation,
                                    new Vector2(tex.Width / 2f, tex.Height / 2f), scale, SpriteEffects.None, 0.0f);

            //Overlay is acually the part of the creep that won't be colored
            //Aircrafts already had their overlay drawn above
            if (!IsAircraft)
            {
                tex = overlayTextures[Level - 1][variation];
                spriteBatch.Draw(tex, position, null,
                                        Color.White, rotation,
                                        new Vector2(tex.Width / 2f, tex.Height / 2f), scale, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Called as part of collision detection, when this game object
        /// comes into contact with another.
        /// </summary>
        /// <param name="target">The gameplay object that has hit this gameplay object</param>
        public override bool Touch(GameplayObject target)
        {
            if (target != null)
            {
                if (target is Projectile)
                {
                    //Check if the projectile is not of a air or ground target
                    if(!IsAircraft)
                    {
                        // If the tower cannot hit this kind of unit, the hit does nothing apart
                        // from the base handling.
                        if (!((Projectile)target).Owner.GroundTarget)
                            return base.Touch(target);
                    }
                    else
                    {
                        if (!((Projectile)target).Owner.AirTarget)
                            return base.Touch(target);
                    }

                    //Check if the creep has any immunities
                    //And if it has return without doing anymore
                    if (Immune.Laser && target is LaserProjectile)
                        return base.Touch(target);

                    if (Immune.Poison && target is PoisonProjectile)
                        return base.Touch(target);

                    if (Immune.Freeze && target is FreezeProjectile)
                        return base.Touch(target);

                    if (Immune.Air && target is AirProjectile)
                        return base.Touch(target);

                    if (Immune.Rocket && target is RocketProjectile)
                        return base.Touch(target);
                    
                    if (Immune.Magic && target is MagicProjectile)
                        return base.Touch(target);
                    
                    if (Immune.Zone && target is ZoneProjectile)
                        return base.Touch(target);
                   
                    if (Immune.Black && target is BlackProjectile)
                        return base.Touch(target);


                    //If the creep hasn't immunity to the projectile type
                    //instigate the aftermath of the hitted projectile
                    if (target is FreezeProjectile)
                    {
                        // A repeat freeze while already frozen neither refreshes the timer nor
                        // stacks the slowdown.
                        if (!isFreezed)
                        {
                            isFreezed = true;

                            //Set the amount of time it will be freezed.
                            freezeTimer = ((FreezeProjectile)target).FreezeTime;
                            //Set the speed of the creep; a paralysed creep takes it when the
                            //paralysis ends, and already shows the trail.
                            freezeSpeed = (int)(initialSpeed * (1.0f - ((FreezeProjectile)target).Damage / 100.0f));
                            if (!isParalysed)
                                Speed = freezeSpeed;

                            if (ParticleEffectManager != null && !isParalysed)
                                freezeTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.FreezeTrail, this);
                        }
                    }

                    else if (target is PoisonProjectile)
                    {
                        // A repeat poison while already poisoned is ignored, so a stronger or
                        // longer poison cannot replace a running one.
                        if (!isPoisoned)
                        {
                            isPoisoned = true;

                            poisonTimer = ((PoisonProjectile)target).PoisonTime;
                            poisonTickDamage = ((PoisonProjectile)target).Damage;
                            // The minus 1 makes the first tick fall in the first 500 ms bucket
                            // below the full time. Example: 1000 gives 1, so there are ticks at 1
                            // and 0.
                            nextPoisonTick=(((PoisonProjectile)target).PoisonTime - 1) / 500;

                            if (ParticleEffectManager != null)
                                poisonTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.PoisonTrail, this);
                        }
                    }

                    //Default damage
                    else if (target is Projectile)
                        Life -= ((Projectile)target).Damage;
                }

                // A bomb with zero damage paralyses: Speed drops to 1 for 2000 ms. Later hits
                // reset the timer, because there is no already-paralysed check.
                if (target is Bomb)
                {
                    if (((Bomb)target).Damage == 0)
                    {
                        isParalysed = true;

                        paralyseTimer = 2000;
                        // initialSpeed is not changed, so it still holds the speed to restore when
                        // paralysis or freeze ends.
                        Speed = 1;

                        // A freezed creep already shows the trail.
                        if (ParticleEffectManager != null && !isFreezed)
                            freezeTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.FreezeTrail, this);
                    }
                    else
                    {
                        Life -= ((Bomb)target).Damage;
                    }
                }

                //Destroy this creep if it life reaches zero
                if (Life <= 0)
                    Die(target, false);
            }

            return base.Touch(target);
        }

        /// <summary>
        /// Called when this game object is about to die.
        /// </summary>
        /// <param name="source">The gameplay object that is the source of our death.</param>
        /// <param name="cleanupOnly">If false applies game specific win/loss/score to effected objects</param>
        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            // Particles are spawned only for a live creep and real deaths, so cleanup or a second
            // Die call adds no death effect.
            if (active && !cleanupOnly && ParticleEffectManager != null)
            {
                //Show the creep's death effect
                ParticleEffectManager.SpawnEffect(ParticleEffectType.CreepDie, this.Position);
            }

            base.Die(source, cleanupOnly);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Load all textures used in the creeps. This method loads all the textures
        /// from the xml files.
        /// </summary>
        /// <param name="contentManager">Content manager</param>
        /// <exception cref="ArgumentNullException">contentManager</exception>
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }
            
            //Load all creeps and bosses.
            Creeps[0] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl1");
            Creeps[1] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl2");
            Creeps[2] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl3");
            Creeps[3] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl4");
            Creeps[4] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl5");
            Creeps[5] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl6");
            Creeps[6] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl7");
            Creeps[7] = contentManager.Load<List<Creep>>("Creeps/CreepsLvl8");

            Creeps[10] = contentManager.Load<List<Creep>>("Creeps/BossesLvl11");
            Creeps[11] = contentManager.Load<List<Creep>>("Creeps/BossesLvl12");
            Creeps[12] = contentManager.Load<List<Creep>>("Creeps/BossesLvl13");
            Creeps[13] = contentManager.Load<List<Creep>>("Creeps/BossesLvl14");
  
            // Pixels is indexed by level, then variation, as the textures are.
            Pixels = new Color[levels][][];

            // Load life bar texture.
            lifeTexture = contentManager.Load<Texture2D>("Textures/Creeps/Life");
            
            StartPoints = new List<Point>();

            // Load creep's and boss's texture.
            for (int i = 0; i < levels; ++i)
            {
                primaryTextures[i] = new Texture2D[variations];
                overlayTextures[i] = new Texture2D[variations];
                Pixels[i] = new Color[variations][];

                if (Creeps[i] != null)
                {
                    for (int j = 0; j < Creeps[i].Count; ++j)
                    {
                        primaryTextures[i][j] = contentManager.Load<Texture2D>(Creeps[i][j].PrimaryTextureName);
                        overlayTextures[i][j] = contentManager.Load<Texture2D>(Creeps[i][j].OverlayTextureName);

                        Color[] primaryData = TextureData.GetTextureData(primaryTextures[i][j]);
                        Color[] overlayData = TextureData.GetTextureData(overlayTextures[i][j]);

                        // Transparent primary pixels take the overlay pixel instead, combining
                        // both layers into one image. The overlay must be at least as large as the
                        // primary.
                        Pixels[i][j] = new Color[primaryData.Length];

                        for (int n = 0; n < primaryData.Length; n++)
                        {
                            Pixels[i][j][n] = primaryData[n];
                            if (primaryData[n].A == 0)
                                Pixels[i][j][n] = overlayData[n];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Not called anywhere; World takes the points from the map.
        /// Loads the map points to an object
        /// that is latter used when certain levels want to spawn
        /// a creep on more than one start location in a level.   
        /// </summary>
        /// <param name="theLevelFile">Level File</param>
        public static void LoadRoadPoints(string theLevelFile)
        {

            // Setting XmlResolver to null stops external entities and DTDs from being fetched
            // while the file is parsed. The reader is disposed when the method ends, or throws.
            using XmlTextReader textReader = new XmlTextReader(theLevelFile);
            textReader.XmlResolver = null;

            // StartPoints is only appended to, never cleared. World replaces it with the map's
            // list for each level.
            while (textReader.Read())
            {

                // If node type is an element
                if (textReader.NodeType == XmlNodeType.Element)
                {

                    //Read CREEPS Section
                    switch (textReader.Name)
                    {
                        case "CREEPS":
                            while (textReader.Read() && !(textReader.NodeType == XmlNodeType.EndElement && textReader.Name.Equals("CREEPS", StringComparison.OrdinalIgnoreCase)))
                            { 
                                if (textReader.NodeType == XmlNodeType.Element)
                                {
                                    string elementName = textReader.Name;

                                    switch (elementName)
                                    {

                                        //Get all starting points
                                        case "StartPoint":
                                            // Values are written as "x,y". A missing comma or
                                            // non-numeric text throws.
                                            string[] valuesPoint = textReader.ReadElementContentAsString().Split(",".ToCharArray());
                                            StartPoints.Add(new Point(int.Parse(valuesPoint[0]), int.Parse(valuesPoint[1])));
                                            break;

                                        //Get end point
                                        case "EndPoint":
                                            string[] valuesEndPoint = textReader.ReadElementContentAsString().Split(",".ToCharArray());
                                            EndPoint = new Point(int.Parse(valuesEndPoint[0]), int.Parse(valuesEndPoint[1]));
                                            break;

                                    }
                                }
                            
                            }
                            break;
                    }
                } 
            }
        }

        /// <summary>
        /// Loads all the points of the road in a level to a global list
        /// </summary>
        /// <param name="listPoints">List of points to update with new points found</param>
        public static void LoadListPoints(ref List<Point> listPoints)
        {
            // This is a depth-first flood over road cells from the last point. It checks
            // IsInThePointList against the static ListPoints, so the list passed in must be that
            // same list. Each newly added point recurses, so a long road makes the recursion deep.
            Point point = listPoints[listPoints.Count - 1];

            // Growth stops at the end point, but side branches already queued on the call stack
            // still continue.
            if (point == EndPoint)
                return;

            CheckPoint(ref listPoints, new Point(point.X + 1, point.Y));
            CheckPoint(ref listPoints, new Point(point.X - 1, point.Y));
            CheckPoint(ref listPoints, new Point(point.X, point.Y - 1));
            CheckPoint(ref listPoints, new Point(point.X, point.Y + 1));
        }

        /// <summary>
        /// Check if a point is a valid road point and was not already found
        /// </summary>
        /// <param name="listPoints">List of points</param>
        /// <param name="pt">Point to check</param>
        private static void CheckPoint(ref List<Point> listPoints, Point pt)
        {
            // Cells marked -1 are not road. There is no bounds check, so a road touching the edge
            // of the grid indexes outside ArrayPoints.
            if (ArrayPoints[pt.X][pt.Y] != -1 && !IsInThePointList(pt))
            {
                listPoints.Add(pt);
                LoadListPoints(ref listPoints);
            }
        }

        /// <summary>
        /// Check if a point was already found
        /// </summary>
        /// <param name="ptToFind">Point to find in the points list</param>
        /// <returns>True if value exists</returns>
        public static bool IsInThePointList(Point ptToFind)
        {

            foreach (Point p in ListPoints)
            {
                if (p == ptToFind)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns>A clone of the object</returns>
        public object Clone()
        {
            // This is a shallow copy: the copy shares foundPath, Immune reference data, the owner
            // and particle effects with the original.
            return this.MemberwiseClone();
        }

        #endregion

        #region Enums

        /// <summary>
        /// The attack types a creep may be immune to, in the order of the Immune flags and of the
        /// tower variations.
        /// </summary>
        public enum ImmuneAttributes
        {
            Laser,
            Freeze,
            Poison,
            Air,
            Rocket,
            Magic,
            Zone,
            Black
        }

        #endregion

    }

    #endregion
}
