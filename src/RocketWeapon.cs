/*
 * Fires one rocket per shot. Each rocket gets its own damage, rolled between 150 and 300
 * inclusive, and shots come at the fire delay of 1.0 set in the constructor.
 */
using System;
using Microsoft.Xna.Framework;
using Kali.Library;

namespace TowerDefense
{
    public class RocketWeapon : Weapon
    {
        public RocketWeapon(Tower owner)
            : base(owner)
        {         
            fireDelay = 1.0f;
            fireName = "rocketFire";

            damageMin = 150;
            damageMax = 300;
        }

        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            RocketProjectile projectile = new RocketProjectile(owner, direction, creepTarget);
            projectile.Initialize();

            // Next excludes its upper bound, so the +1 makes 300 reachable.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);

            owner.Projectiles.Add(projectile);
        }
    }
}
