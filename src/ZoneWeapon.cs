/*
 * A tower weapon with a fire delay of 6.0 that hits every creep inside the tower's range at once,
 * giving each its own ZoneProjectile with a separate 200 to 400 damage roll.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// A weapon that hits every creep within the tower's range.  
    /// This weapon can target multiple creeps.
    /// </summary>
    public class ZoneWeapon : Weapon
    {
        public static ParticleEffectManager ParticleEffectManager;

        protected ParticleEffect zoneExplosionEffect;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ZoneWeapon(Tower owner)
            : base(owner)
        {
            fireDelay = 6.0f;
            fireName = "Zone";
            damageMin = 200;
            damageMax = 400;
        }

        /// <summary>
        /// Create a ZoneProjectile.
        /// </summary>
        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            if (ParticleEffectManager != null)
                zoneExplosionEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.ZoneExplosion, owner.Position);

            foreach (Creep creep in owner.world.Creeps)
			{
                if (IsInTheRange(creep))
                {
                    ZoneProjectile projectile = new ZoneProjectile(owner, direction, creep);
                    projectile.Initialize();
                    projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
                    // Damage is delivered through both Touch calls: the creep handles the
                    // projectile first, then Projectile.Touch makes the projectile die and queues
                    // its removal, so it never flies.
                    creep.Touch(projectile);
                    projectile.Touch(creep);
                }
			}

            // The sound plays once per shot, even when no creep was in range.
            if (AudioManager.PlaySounds)
              AudioManager.PlayCue("rocket");
        }

        private bool IsInTheRange(Creep creep)
        {
            // Compares squared distance with squared range, so the edge counts as inside: a creep
            // 3 and 4 units off on the two axes from a tower with range 5 gives 25 <= 25 and is
            // hit.
            if ((Math.Pow((creep.Position.X - owner.Position.X),2) +
                Math.Pow((creep.Position.Y - owner.Position.Y), 2)) <= Math.Pow(owner.Range, 2))
                    return true;            
            return false;
        } 
    }
}
