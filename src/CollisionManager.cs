#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// Moves every gameplay object of the world and finds the projectiles that reach a creep.
    /// Objects enter the collection in GameplayObject.Initialize and leave it through the
    /// removals queued by GameplayObject.Die.
    /// </summary>
    public static class CollisionManager
    {
        #region Constants
        /// <summary>
        /// A projectile touches a creep when their centres are no further apart than half a
        /// 32-pixel tile.
        /// </summary>
        private const float touchDistance = 16f;
        #endregion

        #region Fields
        /// <summary>
        /// The gameplay objects checked for collisions.
        /// </summary>
        private static BatchRemovalCollection<GameplayObject> collection = new BatchRemovalCollection<GameplayObject>();

        /// <summary>
        /// The gameplay objects checked for collisions.
        /// </summary>
        public static BatchRemovalCollection<GameplayObject> Collection
        {
            get { return collection; }
        }
        #endregion

        #region Update
        /// <summary>
        /// Move every active object by its velocity, let each projectile touch the first creep
        /// it reaches, then remove the objects that died.
        /// </summary>
        /// <param name="elapsedTime">Seconds since the last update.</param>
        public static void Update(float elapsedTime)
        {
            // GameplayObject.Update moves nothing; the creeps and projectiles only set their
            // velocity, and the movement happens here, once per frame.
            for (int i = 0; i < collection.Count; i++)
            {
                GameplayObject gameplayObject = collection[i];

                gameplayObject.CollidedThisFrame = false;

                if (gameplayObject.Active)
                    gameplayObject.Position += gameplayObject.Velocity * elapsedTime;
            }

            for (int i = 0; i < collection.Count; i++)
            {
                Projectile projectile = collection[i] as Projectile;

                // A projectile hits at most one creep; it dies when it touches it.
                if (projectile == null || !projectile.Active || projectile.CollidedThisFrame)
                    continue;

                for (int j = 0; j < collection.Count; j++)
                {
                    Creep creep = collection[j] as Creep;

                    if (creep == null || !creep.Active)
                        continue;

                    if (Vector2.Distance(projectile.Position, creep.Position) <= touchDistance)
                    {
                        projectile.CollidedThisFrame = true;
                        creep.CollidedThisFrame = true;

                        // The creep takes the damage and the effects first, then the projectile
                        // dies where it hit.
                        creep.Touch(projectile);
                        projectile.Touch(creep);
                        break;
                    }
                }
            }

            collection.ApplyPendingRemovals();
        }
        #endregion
    }
}
