/*
 * Represents a projectile fired at aircraft: it travels at a fixed speed along its direction,
 * trails a particle effect and explodes when it dies. The particle manager and the texture are
 * static and shared by every instance, so LoadContent must run before any Draw, and a null
 * ParticleEffectManager turns off the trail and explosion effects. Death stops and releases the
 * audio cue and the trail before the base class runs its own cleanup.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Represents a projectile shot at an aircraft.
    /// </summary>
    public class AirProjectile : Projectile
    {
        #region Constants
        // Default speed of this projectile
        private const float initialSpeed = 200.0f;
        #endregion

        #region Static Members
        // Texture for each projectile type
        private static Texture2D texture;
        #endregion

        #region Fields
        /// <summary>
        /// Shared by all air projectiles and assigned from outside; while it is null, no trail or
        /// explosion is spawned.
        /// </summary>
        public static ParticleEffectManager ParticleEffectManager;
        protected ParticleEffect airTrailEffect;
        protected Cue airCue;
        #endregion

        #region Constructors

        public AirProjectile(Tower owner, Vector2 direction, Creep creepTarget)
            :base(owner,direction,creepTarget)
        {
            // Velocity is the fixed 200 speed times the direction, so a unit direction (0, 1)
            // gives (0, 200).
            this.speed = initialSpeed;		
			velocity = initialSpeed * direction;
            // Turns the sprite half a turn from the rotation the base constructor leaves.
            rotation += MathHelper.Pi;
        }
        #endregion

        #region Initialization

        public override void Initialize()
        {
            // The trail is spawned only while the projectile is not yet active, before
            // base.Initialize runs.
            if (!active && ParticleEffectManager != null)
            {
                airTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.AirTrail, this);
            }
            base.Initialize();
        }
        #endregion

        #region Draw
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Drawn tinted black at 35% scale, with the origin at the texture centre so it rotates
            // about its midpoint.
            spriteBatch.Draw(texture, position, null, Color.Black, rotation,
                new Vector2((float)texture.Width / 2.0f, (float)texture.Height / 2.0f), 0.35f, SpriteEffects.None, 0);
        }
        #endregion

        #region Die
        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            // Effects and audio are released only for an active projectile, but the base Die
            // always runs.
            if (active)
            {
                // A cleanup-only death skips the explosion and just releases resources.
                if (!cleanupOnly && ParticleEffectManager != null)
                {
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.AirExplosion, this.Position);
                }
                if (airCue != null)
                {
                    airCue.Stop(AudioStopOptions.Immediate);
                    airCue.Dispose();
                    // Clearing the cue keeps a later Die from stopping or disposing it a second
                    // time.
                    airCue = null;
                }
                if (airTrailEffect != null)
                {
                    airTrailEffect.Stop(false);
                }
            }
            base.Die(source, cleanupOnly);
        }
        #endregion

		#region Load&Unload Content
		public static void LoadContent(ContentManager contentManager)
		{
			if (contentManager == null)
			{
				throw new ArgumentNullException("contentManager");
			}
			texture = contentManager.Load<Texture2D>(@"Textures/Projectiles/rocket");
		}

        public static void UnloadContent()
        {
            texture = null;
        }
        #endregion
    }
}
