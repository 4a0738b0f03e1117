/*
 * One shared System.Random for the game, plus helpers for a uniform float in a range and for unit
 * direction vectors.
 */
using System;
using Microsoft.Xna.Framework;

namespace TowerDefense {
    public static class RandomMath {

        /// <summary>
        /// Because the generator is shared, every caller draws from one sequence.
        /// </summary>
        static Random random = new Random();
        public static Random Random {
            get { return random; }
        }

        public static float RandomBetween(float minimum, float maximum) {
            // The result lies in [minimum, maximum). RandomBetween(2, 6) with NextDouble 0.25
            // returns 3.
            return minimum + (float)random.NextDouble() *
                (maximum - minimum);
        }

        public static Vector2 RandomDirection() {
            float direction = RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(direction),
                (float)Math.Sin(direction));
        }
        public static Vector2 RandomDirection(float minimumAngle, float maximumAngle) {
            // Angles are in degrees and are shifted back by a quarter turn, so 0 gives (0, -1) and
            // 90 gives (1, 0).
            float direction = RandomBetween(MathHelper.ToRadians(minimumAngle), MathHelper.ToRadians(maximumAngle)) - MathHelper.PiOver2;
            return new Vector2((float)Math.Cos(direction),
                (float)Math.Sin(direction));
        }
    }
}
