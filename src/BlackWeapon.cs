/*
 * Defines the Black tower weapon, which fires one BlackProjectile at the targeted creep for 1000
 * to 2000 damage.
 */
using System;

using Microsoft.Xna.Framework;

namespace TowerDefense
{
    public class BlackWeapon : Weapon
    {
        public BlackWeapon(Tower owner)
            : base(owner)
        {
            fireDelay = 2f;
            fireName = "Black";
            damageMin = 1000;
            damageMax = 2000;
        }

        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            BlackProjectile projectile = new BlackProjectile(owner, direction, creepTarget);
            projectile.Initialize();
            // Next excludes its upper bound, hence the +1: damage falls between 1000 and 2000
            // inclusive.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);
        }
    }
}
