#region Using Statements
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Keeps a pool of particle effects per effect type, spawns them at a point or behind a
    /// gameplay object, and updates and draws the running ones.
    /// </summary>
    public class ParticleEffectManager
    {
        #region Fields
        /// <summary>
        /// Loads the particle textures.
        /// </summary>
        private ContentManager contentManager;

        /// <summary>
        /// The effects of each registered type; their number is the pool size given at
        /// registration, i.e. how many of that effect can run at once.
        /// </summary>
        private Dictionary<ParticleEffectType, List<ParticleEffect>> particleEffectPools =
            new Dictionary<ParticleEffectType, List<ParticleEffect>>();

        /// <summary>
        /// The running effects, in the order they were spawned.
        /// </summary>
        private BatchRemovalCollection<ParticleEffect> activeParticleEffects =
            new BatchRemovalCollection<ParticleEffect>();
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParticleEffectManager(ContentManager contentManager)
        {
            this.contentManager = contentManager;
        }

        /// <summary>
        /// Read the effect from its XML file and fill a pool of poolSize effects for the type.
        /// A type registered again gets the new description and pool.
        /// </summary>
        public void RegisterParticleEffect(ParticleEffectType particleEffectType, string xmlPath, int poolSize)
        {
            UnregisterParticleEffect(particleEffectType);

            ParticleEffect template = ParticleEffect.Load(xmlPath, contentManager);
            List<ParticleEffect> pool = new List<ParticleEffect>(poolSize);

            for (int i = 0; i < poolSize; i++)
                pool.Add(template.Clone());

            particleEffectPools.Add(particleEffectType, pool);
        }

        /// <summary>
        /// Forget the effect type; its running effects end at once.
        /// </summary>
        public void UnregisterParticleEffect(ParticleEffectType particleEffectType)
        {
            List<ParticleEffect> pool;

            if (particleEffectPools.TryGetValue(particleEffectType, out pool))
            {
                foreach (ParticleEffect particleEffect in pool)
                {
                    if (particleEffect.Active)
                    {
                        particleEffect.Stop(true);
                        activeParticleEffects.Remove(particleEffect);
                    }
                }

                particleEffectPools.Remove(particleEffectType);
            }
        }
        #endregion

        #region Spawning
        /// <summary>
        /// Spawn an effect that follows the object until the object dies or the effect is stopped.
        /// Returns null when the type is not registered or all its effects are running.
        /// </summary>
        public ParticleEffect SpawnEffect(ParticleEffectType particleEffectType, GameplayObject followObject)
        {
            return SpawnEffect(particleEffectType, followObject.Position, followObject);
        }

        /// <summary>
        /// Spawn an effect at a point. Returns null when the type is not registered or all its
        /// effects are running.
        /// </summary>
        public ParticleEffect SpawnEffect(ParticleEffectType particleEffectType, Vector2 position)
        {
            return SpawnEffect(particleEffectType, position, null);
        }

        private ParticleEffect SpawnEffect(ParticleEffectType particleEffectType, Vector2 position, GameplayObject followObject)
        {
            List<ParticleEffect> pool;

            if (!particleEffectPools.TryGetValue(particleEffectType, out pool))
                return null;

            foreach (ParticleEffect particleEffect in pool)
            {
                if (!particleEffect.Active)
                {
                    particleEffect.Start(position, followObject);
                    // An effect stopped at once is still listed until the next Update.
                    if (!activeParticleEffects.Contains(particleEffect))
                        activeParticleEffects.Add(particleEffect);
                    return particleEffect;
                }
            }

            return null;
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Update the running effects; the ended ones go back to their pool.
        /// </summary>
        public void Update(float elapsedTime)
        {
            foreach (ParticleEffect particleEffect in activeParticleEffects)
            {
                particleEffect.Update(elapsedTime);

                if (!particleEffect.Active)
                    activeParticleEffects.QueuePendingRemoval(particleEffect);
            }

            activeParticleEffects.ApplyPendingRemovals();
        }

        /// <summary>
        /// Draw the running effects of the given blend mode, the one the batch was begun with.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            foreach (ParticleEffect particleEffect in activeParticleEffects)
            {
                if (particleEffect.Active && particleEffect.BlendMode == blendMode)
                    particleEffect.Draw(spriteBatch);
            }
        }
        #endregion
    }
}
