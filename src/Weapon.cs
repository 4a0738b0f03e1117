/*
 * Base for tower weapons, holding the damage range, projectile name, owning tower and a fire
 * cooldown. Update must run each frame for the cooldown to expire. Fire ignores calls while it is
 * positive; otherwise it restarts the cooldown at fireDelay and lets the subclass build
 * projectiles.
 */
using Microsoft.Xna.Framework;
using System;

namespace TowerDefense
{
    public abstract class Weapon
    {
        protected int damageMin, damageMax;
        
        /// <summary>
        /// the projectile name
        /// </summary>
        protected string fireName = "";

        protected Tower owner;

        protected abstract void CreateProjectiles(Vector2 direction, Creep creepTarget);

        protected float timeToNextFire = 0;
        public float fireDelay = 0;

#region Properties
        public string FireName
        {
            get{return fireName;}
        }

        public int DamageMin
        {
            get { return damageMin; }
            set { damageMin = value; }
        }

        public int DamageMax
        {
            get { return damageMax; }
            set { damageMax = value; }
        }
#endregion

        /// <summary>
        /// Weapon(Tower owner)
        /// </summary>
        /// <param name="owner"></param>
        protected Weapon(Tower owner)
        {
            // Subclasses add their projectiles to the owner, so a null owner is refused here.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            this.owner = owner;
        }


        public virtual void Update(float elapsedTime)
        {
            if (timeToNextFire > 0)
            {
                // Clamps at zero. For example, a 0.8 delay after updates of 0.5 and 0.5 becomes
                // 0.3, then 0.
                timeToNextFire = MathHelper.Max(timeToNextFire - elapsedTime, 0);
            }
        }

        public virtual void Fire(Vector2 direction, Creep creepTarget)
        {
            if (timeToNextFire > 0)
            {
                return;
            }

            timeToNextFire = fireDelay;

            CreateProjectiles(direction, creepTarget);
        }

    }//end of class Weapon
}
