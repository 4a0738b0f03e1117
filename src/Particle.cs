/*
 * Holds one particle's motion and look, which Update advances each frame from rates the caller
 * supplies.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// A single particle of a particle effect.
    /// </summary>
    public class Particle
    {
        #region Fields
        public float TimeRemaining;
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;
        public float Rotation;
        public float Scale = 1f;
        public float Opacity = 1f;
        #endregion

        #region Methods

        /// <summary>
        /// Move, turn, scale and fade the particle.
        /// </summary>
        public void Update(float elapsedTime, float angularVelocity, float scaleDeltaPerSecond, float opacityDeltaPerSecond)
        {
            // Velocity changes before position, so this frame's move already uses the new
            // velocity: from rest, acceleration 10 and elapsedTime 0.1 give a velocity of 1, which
            // then moves the particle 0.1.
            Velocity.X += Acceleration.X * elapsedTime;
            Velocity.Y += Acceleration.Y * elapsedTime;

            Position.X += Velocity.X * elapsedTime;
            Position.Y += Velocity.Y * elapsedTime;

            Rotation += angularVelocity * elapsedTime;

            Scale += scaleDeltaPerSecond * elapsedTime;
            // Scale stops at 0 but has no upper limit, while Opacity is held between 0 and 1.
            if (Scale < 0f)
                Scale = 0f;

            Opacity = MathHelper.Clamp(Opacity + opacityDeltaPerSecond * elapsedTime, 0f, 1f);
        }
        #endregion
    }
}
