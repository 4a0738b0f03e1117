/*
 * A projectile sprite that flies along its firing direction at speed 700, trailing black particles
 * and bursting into a black explosion when it dies. LoadContent must run before any Draw, as every
 * instance draws the one shared static texture. The static ParticleEffectManager is shared by all
 * instances; while it is null, Initialize spawns no trail and Die spawns no explosion. Die stops
 * the trail and cue only while the projectile is active, then always passes on to the base class.
 */
namespace TowerDefense
{
    #region Using Statements

    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Audio;

    #endregion

    /// <summary>
    /// A black projectile fired by a tower in the game.
    /// </summary>
    public class BlackProjectile : Projectile
    {
        #region Fields
        /// <summary>
        /// Sets both the speed and the length scale of the velocity; for a direction of (1, 0),
        /// velocity becomes (700, 0).
        /// </summary>
        private const float initialSpeed = 700.0f;

        private static Texture2D texture;

        protected ParticleEffect blackTrailEffect;

        public static ParticleEffectManager ParticleEffectManager;

        protected Cue blackCue;
        #endregion
        #region Initialization

        /// <summary>
        /// Constructs a new BlackProjectile.
        /// </summary>
        public BlackProjectile(Tower owner, Vector2 direction, Creep creepTarget) : base(owner, direction, creepTarget)
        {
            this.speed = initialSpeed;
            this.velocity = initialSpeed * direction;
            // Turns the sprite a half turn from the rotation the base constructor left.
            this.rotation += MathHelper.Pi;
        }
        
        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            if (!this.active && ParticleEffectManager != null)
            {
                this.blackTrailEffect = ParticleEffectManager.SpawnEffect(ParticleEffectType.BlackTrail, this);
            }

            base.Initialize();
        }

        #endregion

        #region Update and Draw
        /// <summary>
        /// Draws the black projectile.
        /// </summary>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Drawn about the texture centre at 0.35 scale and tinted black; the texture stays
            // null until LoadContent runs.
            spriteBatch.Draw(texture, this.position, null, Color.Black, this.rotation, new Vector2(texture.Width / 2.0f, texture.Height / 2.0f), 0.35f, SpriteEffects.None, 0.0f);
        }
        #endregion

        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            if (this.active)
            {
                // With cleanupOnly set, the projectile is removed without an explosion.
                if (!cleanupOnly && ParticleEffectManager != null)
                {
                    ParticleEffectManager.SpawnEffect(ParticleEffectType.BlackExplosion, this.Position);
                }

                if (this.blackCue != null)
                {
                    this.blackCue.Stop(AudioStopOptions.Immediate);
                    this.blackCue.Dispose();
                    this.blackCue = null;
                }

                if (this.blackTrailEffect != null)
                    this.blackTrailEffect.Stop(false);
            }

            base.Die(source, cleanupOnly);
        }

        #region Load / Unload Content

        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null) throw new ArgumentNullException("contentManager");
            texture = contentManager.Load<Texture2D>("Textures/Projectiles/black");
        }

        public static void UnloadContent()
        {
            // After this, Draw has no texture until LoadContent runs again.
            texture = null;
        }

        #endregion
    }
}
