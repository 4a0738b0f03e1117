#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Represents a projectile.
    /// </summary>
    public abstract class Projectile : GameplayObject
    {
        protected Tower owner;
        protected int damage;
        public Creep CreepTarget;
        /// <summary>
        /// Lifetime in seconds. The projectile dies once the remaining time drops below zero.
        /// </summary>
        protected float duration = 5.0f;
        protected float speed;

        /// <summary>
        /// The owner of the projectile.
        /// </summary>
        public Tower Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// The amount of damage the projectile does.
        /// </summary>
        public int Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected Projectile(Tower owner, Vector2 direction, Creep creepTarget)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
				
			this.owner = owner;
			// The direction is stored as given. Subclasses scale it to their own speed.
			this.velocity = direction;
            this.CreepTarget = creepTarget;

			this.position = owner.Position;

			// This isn't the most efficient way to do this since we could store
			// the normalized direction and avoid per-frame Acos calls, but this
			// is more readable.
			this.rotation = (float)Math.Acos(Vector2.Dot(Vector2.UnitY, direction));

			// Acos only returns 0 to π and expects a unit vector, so the sign comes from X. For
			// example, (1,0) gives π/2, which becomes -π/2.
			if (direction.X > 0)
				rotation *= -1;
        }

        /// <summary>
        /// Update the projectile.
        /// </summary>
        public override void Update(float elapsedTime)
        {
            // A projectile with a target re-aims at it every update. Once the target is gone from
            // the world's creep list, it dies instead of flying on.
            if (CreepTarget != null)
            {
                if (owner.world.Creeps.Contains(CreepTarget) ) 
                {
                    Vector2 direction = new Vector2(CreepTarget.Position.X - position.X, 
                                                    CreepTarget.Position.Y - position.Y);
                    // Normalizing before multiplying by speed makes the velocity length equal
                    // speed at any distance from the target.
                    velocity = Vector2.Normalize(direction);

                    rotation = (float)Math.Acos(Vector2.Dot(Vector2.UnitY, velocity));

                    if (velocity.X > 0) rotation *= -1;

                    velocity *= speed;
                }
                else
                {
                    Die(null, false); 
                }
            }
            // Only positive remaining time is counted down. At 60 updates per second, 5 seconds
            // runs out after about 300 updates.
            if (duration > 0)
            {
                duration -= elapsedTime;

                if (duration < 0)
                    Die(null, false);
            }

            base.Update(elapsedTime);
        }

        /// <summary>
        /// Touch the target.
        /// </summary>
        public override bool Touch(GameplayObject target)
        {
            // Projectiles expire after they find their target.
            Die(target, false);
            
            return base.Touch(target);
        }

        /// <summary>
        /// Die
        /// </summary>
        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            base.Die(source, cleanupOnly);
        }
    }
}
