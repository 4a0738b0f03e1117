#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Represents a game element in Tower Defense.
    /// </summary>
    public abstract class GameplayObject
    {
        #region Fields
        /// <summary>
        /// active is set only by Initialize and cleared only by Die, so it also marks membership in
        /// the collision collection.
        /// </summary>
        protected bool       active;
        protected int        variation;
        protected Vector2    position = new Vector2(0, 0);
        protected Vector2    velocity = Vector2.Zero;
        protected float      rotation;

        protected bool collidedThisFrame;
        #endregion

        #region Properties

        /// <summary>
        /// The active state of the element.
        /// </summary>
        [ContentSerializerIgnore]
        public bool Active
        {
            get { return active; }
        }

        /// <summary>
        /// The variation number of the element.
        /// </summary>
        [ContentSerializerIgnore]
        public int Variation
        {
            get { return variation; }
            set { variation = value; }
        }

        /// <summary>
        /// The position of the element.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The velocity of the element.
        /// </summary>
        [ContentSerializerIgnore]
        public Vector2 Velocity
        {
            get { return velocity; }
            set
            {
                // NaN is rejected here because it would carry into position and every later
                // distance or collision test.
                if (float.IsNaN(value.X) || float.IsNaN(value.Y))
                    throw new ArgumentException("Velocity was NaN");

                velocity = value;
            }
        }

        /// <summary>
        /// The rotation, in degrees, of the element.
        /// This value is converted and stored internally as radians.
        /// </summary>
        [ContentSerializerIgnore]
        public virtual float Rotation
        {
            // Stored in radians, as SpriteBatch.Draw expects. Setting 90 here stores about 1.5708
            // and reads back as 90.
            get { return MathHelper.ToDegrees(rotation); }
            set { rotation = MathHelper.ToRadians(value); }
        }

        [ContentSerializerIgnore]
        public bool CollidedThisFrame
        {
            get { return collidedThisFrame; }
            set { collidedThisFrame = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initialize's the GameplayObject.
        /// </summary>
        public virtual void Initialize()
        {
			// The active check keeps a second Initialize call from adding the object to the
			// collision collection twice.
			if (!active)
			{
				active = true;
				
				// Put ourselves into the collision manager's collection.
                CollisionManager.Collection.Add(this);
            }
        }

        /// <summary>
        /// Update the GameplayObject.
        /// </summary>
        public virtual void Update(float elapsedTime)
        {
        }

        /// <summary>
        /// Draw the GameplayObject.
        /// </summary>
        public virtual void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Touch the GameplayObject, making it responsible for collision.
        /// </summary>
        public virtual bool Touch(GameplayObject target)
        {
            return true;
        }

        /// <summary>
        /// Damage the GameplayObject.
        /// </summary>
        public virtual bool Damage(GameplayObject source, float damageAmount)
        {
            // By default an object takes no damage and reports false.
            return false;
        }

        /// <summary>
        /// Kill the GameplayObject.
        /// </summary>
        public virtual void Die(GameplayObject source, bool cleanupOnly)
        {
			// Only the first Die call queues the removal. Later calls do nothing until Initialize
			// runs again.
			if (active)
			{
				active = false;

                CollisionManager.Collection.QueuePendingRemoval(this);
			}
        }
        #endregion
    }
}
