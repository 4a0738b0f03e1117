namespace TowerDefense
{
    #region Using Statements

    using System;
    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// A weapon that fires lasers, used by the Double Laser
    /// tower in the game.
    /// </summary>
    public class DoubleLaserWeapon : LaserWeapon
    {
        #region Fields

        /// <summary>
        /// The spread of the two gunbarrels on the DoubleLaserTower.
        /// </summary>
        const float laserSpread = 4.0f;
        #endregion
        #region Initialization

        /// <summary>
        /// Constructs a new DoubleLaserWeapon.
        /// </summary>
        /// 
        public DoubleLaserWeapon(Tower owner)
            : base(owner)
        {
        }
        
        #endregion

        #region Projectile Firing
        /// <summary>
        /// Creates two projecitles when fired.
        /// </summary>
        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            // Rotates direction by 90 degrees to get a side vector; with direction (1,0) the
            // offset is (0,4), so the barrels sit 8 units apart.
            Vector2 projectileOffset = new Vector2(-direction.Y, direction.X) * laserSpread;

            LaserProjectile projectile = new LaserProjectile(owner, direction, creepTarget);
            projectile.Initialize();
            // Next has an exclusive upper bound, so the +1 makes damageMax a possible result.
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);

            // The offset is applied after Initialize, shifting the projectile to one side of the
            // shared origin.
            projectile.Position += projectileOffset;

            projectile = new LaserProjectile(owner, direction, creepTarget);
            projectile.Initialize();
            projectile.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(projectile);

            // The second projectile is moved the opposite way, giving a symmetric pair.
            projectile.Position -= projectileOffset;
        }
        #endregion
    }
}
