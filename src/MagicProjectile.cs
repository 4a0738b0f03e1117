/*
 * A projectile that flies at a fixed speed of 600 along the given direction, with its sprite
 * turned 180 degrees. Initialize attaches a magic trail effect, and Draw renders the sprite
 * darkened and at reduced size. Die spawns a magic explosion unless the call is only cleanup, then
 * stops the sound cue and the trail. The texture and the ParticleEffectManager are static and
 * shared by all magic projectiles, so LoadContent must run before Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Kali.Library;

namespace TowerDefense
{
    public class MagicProjectile : Projectile
    {
        private const float initialSpeed = 600.0f;

        // Managers
        public static ParticleEffectManager ParticleEffectManager;

        // User Interface
        private static Texture2D texture;

        // Gameplay
        protected ParticleEffect magicTrailEffect;

        // Sound
        protected Cue magicCue;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner"></param>
        public MagicProjectile(Tower owner, Vector2 direction, Creep creepTarget) : base( owner, direction, creepTarget)
        {
            speed = initialSpeed;
            // Velocity is the direction scaled by 600, so a unit direction gives a speed of 600.
            velocity = initialSpeed * direction;

            // 旋转180度
            rotation += (float)Math.PI;

            // 播放声音
            if (AudioManager.PlaySounds)
                AudioManager.PlayCue("magic");
        }


        /// <summary>
        /// The active check runs before base.Initialize, so it sees the state from before
        /// initialisation. A trail is spawned only when a manager is assigned.
        /// </summary>
        public override void Initialize()
        {
            // 未激活时生成拖尾效果
            if (!this.active)
            {
                if (ParticleEffectManager != null)
                    magicTrailEffect = ParticleEffectManager.SpawnEffect( ParticleEffectType.MagicTrail, this);
            }
            base.Initialize();
        }

        public override void Draw(float elapsedTime, SpriteBatch spriteBatch)
        {
            // Drawn tinted black at 0.35 scale, with a centred origin, so position is the sprite's
            // centre.
            spriteBatch.Draw( texture, position, null, Color.Black, rotation, new Vector2(texture.Width / 2f, texture.Height / 2f), 0.35f, SpriteEffects.None, 0);
        }

        public override void Die(GameplayObject source, bool cleanupOnly)
        {
            // The effects and sound are released only while the projectile is active. The base Die
            // is called either way.
            if( this.active)
            {
                // 游戏结束的清理不生成粒子
                if (!cleanupOnly)
                {
                    if (ParticleEffectManager != null)
                        ParticleEffectManager.SpawnEffect( ParticleEffectType.MagicExplosion, this.Position);
                }
                if (magicCue != null)
                {
                    // The cue is stopped immediately, disposed, and then cleared so it is not
                    // released twice.
                    magicCue.Stop(AudioStopOptions.Immediate);
                    magicCue.Dispose();
                    magicCue = null;
                }
                if (magicTrailEffect != null)
                    magicTrailEffect.Stop(false);
            }
            base.Die(source, cleanupOnly);
        }

        /// <summary>
        /// Load the magic projectile's graphics
        /// </summary>
        /// <param name="contentManager">The game's ContentManager</param>
        public static void LoadContent(ContentManager contentManager)
        {
            // A null content manager throws before the texture is touched.
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }

            // Load the texture
            texture = contentManager.Load<Texture2D>("Textures/Projectiles/magic");
        }

        /// <summary>
        /// Unload the magic projectile's graphics
        /// </summary>
        public static void UnloadContent()
        {
            // Unload the texture
            texture = null;
        }
    }
}
