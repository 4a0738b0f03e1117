/*
 * Sets up a tower weapon that, once Weapon.Fire allows a shot, creates one AirProjectile toward
 * the target creep, rolls its damage between 80 and 160, and adds it to the owning tower's
 * projectiles.
 */
using System;
using Microsoft.Xna.Framework;

namespace TowerDefense
{
    public class AirWeapon : Weapon
    {
        public AirWeapon(Tower owner) : base(owner)
        {
            fireDelay = 0.8f;
            fireName = "Air";
            damageMin = 80;
            damageMax = 160;
        }

        /// <summary>
        /// generer des Balles quand il est tire
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="creepTarget"></param>
        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            AirProjectile airProjectile = new AirProjectile(this.owner, direction, creepTarget);

            //force d'initialization
            airProjectile.Initialize(); 
            
            // Passing damageMax + 1 lets a roll reach 160 when Next excludes its upper bound.
            airProjectile.Damage =
                RandomMath.Random.Next(damageMin, damageMax + 1);

            owner.Projectiles.Add(airProjectile);
        }

    }
}
