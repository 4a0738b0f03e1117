/*
 * A tower weapon that fires one FreezeProjectile per shot at the targeted creep, with a fire delay
 * of 1.0 and damage rolled between 10 and 30.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// A weapon that fires slowing (freeze) projectiles
    /// </summary>
    public class FreezeWeapon : Weapon
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FreezeWeapon(Tower owner)
            : base(owner)
        {
            fireDelay = 1.0f;
            fireName = "Freeze";
            damageMin = 10;
            damageMax = 30;
        }

        /// <summary>
        /// Create a FreezeProjectile.
        /// </summary>
        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            FreezeProjectile projectile = new FreezeProjectile(owner, direction, creepTarget);
            // Initialize marks the projectile active and adds it to the collision manager's
            // collection.
            projectile.Initialize();
            // The + 1 lets damageMax itself be rolled, given that Next excludes its upper bound as
            // System.Random does.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);
        }
    }
}
