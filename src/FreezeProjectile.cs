/*
 * A projectile fired at a creep that flies at a fixed speed, leaves a freeze particle trail and
 * spawns a freeze burst when it dies. The constructor sets speed and velocity from the given
 * direction. Initialize attaches the trail through the static ParticleEffectManager and plays the
 * "freeze" sound. Die spawns the burst, stops any held cue and stops the trail before handing over
 * to the base class. The static LoadContent must set the shared texture before any instance is
 * drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace TowerDefense {
    public class FreezeProjectile : Projectile {
        const float initialSpeed = 400;
        static Texture2D texture;
        /// <summary>
        /// Shared by every freeze projectile; while it is null, no trail or explosion is spawned.
        /// </summary>
        public static ParticleEffectManager ParticleEffectManager;
        protected ParticleEffect freezeTrailEffect;
        protected Cue freezeCue;

        public int FreezeTime {
            get { return freezeTime; }
            set { freezeTime = value; }
        }
        /// <summary>
        /// The value is in milliseconds and is exposed read-write through FreezeTime.
        /// </summary>
        protected int freezeTime = 2000; // 2 sec

        public override void Initialize() {
            // The trail is attached only while the projectile is still inactive, and this check
            // runs before base.Initialize.
            if (!active && ParticleEffectManager != null) {
                freezeTrailEffect = ParticleEffectManager.SpawnEffect(
                    ParticleEffectType.FreezeTrail, this);
            }

            if (AudioManager.PlaySounds) {
                AudioManager.PlayCue("freeze");
            }

            base.Initialize();
        }

        public FreezeProjectile(Tower owner, Vector2 direction, Creep creepTarget) :
            base(owner, direction, creepTarget) {
            speed = initialSpeed;
            // With a unit-length direction, the velocity has magnitude 400.
            velocity = initialSpeed * direction;
            // Turns the sprite half a turn from the angle the base constructor gave it.
            rotation += (float)Math.PI;
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch) {
            // The texture is drawn centred on the position, at 35% scale and tinted black.
            spriteBatch.Draw(texture, position,
                null, Color.Black, rotation,
                new Vector2(texture.Width / 2f, texture.Height / 2f),
                0.35f, SpriteEffects.None, 0);
        }

        public static void LoadContent(ContentManager contentManager) {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");
            texture = contentManager.Load<Texture2D>("Textures/Projectiles/rocket");
        }
        public static void UnloadContent() {
            texture = null;
        }

        public override void Die(GameplayObject source, bool cleanupOnly) {
            // Only an active projectile runs this cleanup, so a repeated Die call skips the
            // effects and goes straight to the base.
            if (active) {
                // With cleanupOnly set, the projectile is removed without the burst.
                if (!cleanupOnly && ParticleEffectManager != null) {
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.FreezeExplosion,
                        Position);
                }
                if (freezeCue != null) {
                    // The cue is stopped immediately, then disposed and cleared so a later call
                    // finds nothing to stop.
                    freezeCue.Stop(AudioStopOptions.Immediate);
                    freezeCue.Dispose();
                    freezeCue = null;
                }
                if (freezeTrailEffect != null)
                    freezeTrailEffect.Stop(false);
            }
            base.Die(source, cleanupOnly);
        }
    }
}
