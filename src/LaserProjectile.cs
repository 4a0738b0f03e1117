#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Represents a laser projectile, fired by the laser weapons.
    /// </summary>
    public class LaserProjectile : Projectile
    {
        #region Constants
        private const float initialSpeed = 800.0f;
        #endregion

        #region Static Members
        /// <summary>
        /// The texture is shared by all lasers, so LoadContent must run before any laser is drawn.
        /// </summary>
        private static Texture2D texture;

        /// <summary>
        /// Shared by every laser. While it is null, no explosion is spawned.
        /// </summary>
        public static ParticleEffectManager ParticleEffectManager;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor. The velocity is the speed times direction, so a unit direction gives 800
        /// units per second.
        /// </summary>
        public LaserProjectile(Tower owner, Vector2 direction, Creep creepTarget)
            : base(owner, direction, creepTarget)
        {
            speed = initialSpeed;
            velocity = initialSpeed * direction;

            // Adds half a turn to the rotation set by the base constructor, like the other
            // projectiles.
            rotation += MathHelper.Pi;

            if (AudioManager.PlaySounds)
                AudioManager.PlayCue("laser");
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the shared texture centred on position at 35% scale.
        /// </summary>
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, rotation,
                new Vector2(texture.Width / 2f, texture.Height / 2f), 0.35f, SpriteEffects.None, 0f);
        }
        #endregion

        #region Die
        /// <summary>
        /// The explosion is spawned only once, for an active laser, and not for a cleanup.
        /// </summary>
        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            if (active && !cleanupOnly && ParticleEffectManager != null)
                ParticleEffectManager.SpawnEffect(ParticleEffectType.LaserExplosion, Position);

            // base.Die runs last because it clears active.
            base.Die(source, cleanupOnly);
        }
        #endregion

        #region Load&Unload Content
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");

            texture = contentManager.Load<Texture2D>("Textures/Projectiles/laser");
        }

        public static void UnloadContent()
        {
            texture = null;
        }
        #endregion
    }
}
