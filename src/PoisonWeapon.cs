/*
 * Sets up the tower weapon that fires poison, with a fire delay of 2.0 and damage from 20 to 80.
 * Each shot creates a PoisonProjectile, initialises it, gives it random damage and adds it to the
 * owning tower's projectiles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TowerDefense
{
    public class PoisonWeapon : Weapon
    {
        public PoisonWeapon(Tower owner) : base(owner)
        {
            fireDelay = 2.0f;
            fireName = "Poison";
            damageMin = 20;
            damageMax = 80;
        }

        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            // 创建一个PoisonProjectile子弹实例添加到该weapon的子弹集合.
            PoisonProjectile projectile = new PoisonProjectile( owner, direction, creepTarget);
            projectile.Initialize();
            // The exclusive upper bound plus 1 makes damage range from 20 to 80 inclusive.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);
        }
    }
}
