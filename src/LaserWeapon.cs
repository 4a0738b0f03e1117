/*
 * Sets up the tower weapon that fires lasers, with a fire delay of 0.5 and damage from 1 to 29.
 * Each shot creates a LaserProjectile, initialises it, gives it random damage and adds it to the
 * owning tower's projectiles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TowerDefense
{
    public class LaserWeapon : Weapon
    {

        public LaserWeapon(Tower owner) : base(owner)
        {

            fireDelay = 0.5f;
            fireName = "laserBlaster";
            damageMin = 1;
            damageMax = 29;
        }

        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            // 创建LaserProjectile实例创建并将新实例添加到该weapon的子弹集合.
            LaserProjectile projectile = new LaserProjectile(owner, direction, creepTarget);
            projectile.Initialize();
            // Random.Next excludes its upper bound, so adding 1 makes damage range from 1 to 29
            // inclusive.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);
        }
    }
}
