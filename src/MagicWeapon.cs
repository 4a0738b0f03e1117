/*
 * A tower weapon that fires one magic projectile per shot, with a fire delay of 1.2 and damage
 * rolled between 100 and 300 inclusive for each projectile.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TowerDefense {
    public class MagicWeapon : Weapon {

        public MagicWeapon(Tower owner)
            : base(owner) {
            this.fireDelay = 1.2f;
            this.fireName = "Magic";
            damageMin = 100;
            damageMax = 300;
        }

        protected override void CreateProjectiles(
            Vector2 direction,
            Creep creepTarget) {
            MagicProjectile projectile = new MagicProjectile(
                owner, direction, creepTarget);
            // The projectile is initialized before it joins the owner's projectile list.
            projectile.Initialize();
            // Next excludes its upper bound, so the +1 makes 300 reachable. The damage is set
            // after Initialize.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);
        }
    }
}
