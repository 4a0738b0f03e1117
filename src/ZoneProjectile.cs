/*
 * Defines a projectile that moves at 1200 along the given direction and is drawn with a shared
 * texture, tinted black, at 0.35 scale. It is turned half a circle from the rotation that the base
 * constructor sets. The texture is static, so LoadContent must run before any Draw call, and
 * UnloadContent clears it for every instance. Die stops and releases any held cue before the base
 * cleanup runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Kali.Library;

namespace TowerDefense
{
    /// <summary>
    /// An instant hit, created by ZoneWeapon for each creep in range and applied at once. It is
    /// never added to a tower's projectiles, so it does not move or draw.
    /// </summary>
    public class ZoneProjectile : Projectile
    {
        #region Constant
        private const float initialSpeed = 1200.0f;
        #endregion

        #region Variables
        static Texture2D texture;
        protected Cue zoneCue;
        #endregion

        #region Constructor
        public ZoneProjectile(Tower owner, Vector2 direction, Creep creepTarget)
            : base(owner, direction, creepTarget)
        {
            speed = initialSpeed;
            // The velocity has magnitude 1200 only when the direction has unit length.
            velocity = initialSpeed * direction;

            // Adding pi turns the sprite 180 degrees from the base rotation.
            rotation += MathHelper.Pi;
        }
        #endregion

        #region Public Methods
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Setting the origin at the texture's center makes rotation pivot around the middle of
            // the sprite.
            spriteBatch.Draw(texture, position, null, Color.Black, rotation, new Vector2(texture.Width / 2f, texture.Height / 2f), 0.35f, SpriteEffects.None, 0f);
        }

        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            // The cue is stopped only while the projectile is active. Setting the field to null
            // afterwards keeps a later Die call from touching a cue that was already disposed.
            if (active && zoneCue != null)
            {
                zoneCue.Stop(AudioStopOptions.Immediate);
                zoneCue.Dispose();
                zoneCue = null;
            }

            base.Die(source, cleanupOnly);
        }
        #endregion

        #region Static Methods
        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");
            
            texture = contentManager.Load<Texture2D>(@"Textures/Projectiles/zone");
        }

        public static void UnloadContent()
        {
            texture = null;
        }
        #endregion
    }
}
