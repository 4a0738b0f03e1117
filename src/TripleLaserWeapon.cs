using System;
using Microsoft.Xna.Framework;

namespace TowerDefense
{
    #region TripleLaserWeapon class

    /// <summary>
    /// Triple laser weapon
    /// </summary>
    public class TripleLaserWeapon : LaserWeapon
    {
        #region Fields

        /// <summary>
        /// Half-angle between the centre beam and each side beam, so the two outer beams are 5
        /// degrees apart.
        /// </summary>
        private static readonly float laserSpreadRadians = MathHelper.ToRadians(2.5f);

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public TripleLaserWeapon( Tower owner ) : base( owner )
        {
            this.fireDelay = 0.3f;
            this.fireName = "tripleLaserBlaster";

            // Damage bounds are inclusive, because CreateProjectiles adds 1 to damageMax before
            // calling Random.Next.
            this.damageMin = 1;
            this.damageMax = 4;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Create specific projectiles
        /// </summary>
        /// <param name="direction">The direction the projectile is moving</param>
        /// <param name="creepTarget">The target of the tower</param>
        protected override void CreateProjectiles(Vector2 direction, Creep creepTarget)
        {
            /// Determine the radians to rotate
            float directionRadians = (float)Math.Acos(Vector2.Dot(new Vector2(0, -1), direction));
            // Acos only yields 0..pi, so the side is taken from the sign of a perpendicular.
            // Angles run clockwise from straight up: (1,0) gives +pi/2 and (-1,0) gives -pi/2. The
            // direction must be unit length, or Acos can return NaN.
            directionRadians *= Vector2.Dot(new Vector2(0, -1), new Vector2(direction.Y, -direction.X)) > 0 ? 1 : -1;

            /// Left and Right Projectiles Direction
            Vector2 leftDirection = new Vector2((float)Math.Sin(directionRadians - laserSpreadRadians), -(float)Math.Cos(directionRadians - laserSpreadRadians)); 
            // Both side beams are rebuilt from the angle with the same (sin, -cos) convention,
            // which maps angle 0 back to (0,-1).
            Vector2 rightDirection = new Vector2((float)Math.Sin(directionRadians + laserSpreadRadians), -(float)Math.Cos(directionRadians + laserSpreadRadians));

            //////////////////
            /// Load and add center laser beam
            //////////////////
            LaserProjectile laserBeam = new LaserProjectile(owner, direction, creepTarget);
            laserBeam.Initialize();
            // The upper bound of Next is exclusive, so each beam rolls 1 to 4 on its own roll. One
            // volley deals 3 to 12 in total.
            laserBeam.Damage = RandomMath.Random.Next(damageMin, damageMax+1);
            owner.Projectiles.Add(laserBeam);

            ////////////////////
            /// Load and add left laser beam
            ///////////////////
            laserBeam = new LaserProjectile(owner, leftDirection, creepTarget);
            laserBeam.Initialize();
            laserBeam.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(laserBeam);


            ////////////////
            /// Load and add right laser beam
            ////////////////////
            laserBeam = new LaserProjectile(owner, rightDirection, creepTarget);
            laserBeam.Initialize();
            laserBeam.Damage = RandomMath.Random.Next(damageMin, damageMax + 1);
            owner.Projectiles.Add(laserBeam);
        }

        #endregion
    }

    #endregion
}
