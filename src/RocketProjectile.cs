/*
 * A homing rocket projectile that flies at 400 units per second, leaves a particle trail while
 * alive and plays a sound cue. Initialize spawns the trail when the rocket first becomes active,
 * and Die spawns the explosion and stops the sound and the trail. The static texture must be
 * loaded through LoadContent before any rocket is drawn.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Represents a rocket projectile.
    /// </summary>
    public class RocketProjectile : Projectile
    {
        private const float initialSpeed = 400;

        public static ParticleEffectManager ParticleEffectManager;

        protected ParticleEffect rocketTrailEffect;

        static Texture2D texture;

        protected Cue rocketCue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RocketProjectile(Tower owner, Vector2 direction, Creep creepTarget)
            : base(owner, direction, creepTarget)
		{
			speed = initialSpeed;

            // Launch velocity is direction scaled by speed; the base Update later re-aims it at
            // the target each frame using the same speed.
            velocity = initialSpeed * direction;

            // Turns the sprite half a turn on top of the angle the base constructor worked out
            // from direction.
            rotation += MathHelper.Pi;

            // The cue is kept so that Die stops it.
            if (AudioManager.PlaySounds)
            {
                rocketCue = AudioManager.GetCue("rocket");
                if (rocketCue != null)
                    rocketCue.Play();
            }
		}

        /// <summary>
        /// Initialize the element.
        /// </summary>
        public override void Initialize()
        {
            // Checked before base.Initialize sets active, so the trail is spawned only on the
            // first call.
            if (!active)
            {
                if (ParticleEffectManager != null)
                    rocketTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.RocketTrail, this);
            }

            base.Initialize();
        }

		/// <summary>
        /// Draw the element by calling SpriteBatch.Draw.
        /// </summary>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, 
				Color.Black, rotation, 
				new Vector2(texture.Width / 2f, texture.Height / 2f), 
				0.35f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Die
        /// </summary>
        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            if (active)
			{
                // A cleanup-only death skips the explosion effect but still releases the sound and
                // the trail.
                if (!cleanupOnly && ParticleEffectManager != null)
					ParticleEffectManager.SpawnEffect(ParticleEffectType.RocketExplosion, Position);
				
                if (rocketCue != null)
                {
                    rocketCue.Stop(AudioStopOptions.Immediate);
                    rocketCue.Dispose();
                    // Cleared after disposal, so a later Die finds no cue to stop.
                    rocketCue = null;
                }

                if (rocketTrailEffect != null)
                    rocketTrailEffect.Stop(false);
			}            

            // Called even when already inactive; the base acts only on an active object.
            base.Die(source, cleanupOnly);
        }

        /// <summary>
        /// Load all content necessary for class to function.
        /// </summary>
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");
            
            texture = contentManager.Load<Texture2D>("Textures/Projectiles/rocket");
        }

        public static void UnloadContent()
        {
            texture = null;
        }
    }
}
