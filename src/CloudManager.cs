/*
 * Drifts a random set of cloud sprites across the screen along one random wind vector. The clouds
 * fade as the camera zooms in. Initialize picks the wind, the number of clouds and each cloud's
 * position, texture index and rotation. Update moves every cloud by wind times frame time, and
 * wraps any cloud that passes the right or bottom bound back up and to the left with a new texture
 * and rotation. The static LoadContent must fill the shared texture array before Draw runs,
 * because Draw indexes that array by each cloud's Variation.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TowerDefense {
    public class CloudManager : GameComponent {

        const int variations = 4;                       // Number of cloud variations
        static Texture2D[] cloudTextures = new Texture2D[variations];
        Vector2 windDirection;
        float windSpeed;     // pixels per second along the wind direction
        BatchRemovalCollection<Cloud> Clouds = new BatchRemovalCollection<Cloud>();

        public CloudManager(Game game):base(game) {
        }

        public override void Initialize() {
            // Each component comes from NextDouble, so it lies in [0,1). The wind therefore never
            // blows left or up. The vector is not normalized, so the real drift speed varies:
            // (0.5,0.5) moves a cloud at about 0.71 times windSpeed.
            windDirection = new Vector2((float)RandomMath.Random.NextDouble(),  // x
                                        (float)RandomMath.Random.NextDouble()); // y
            // Next excludes its upper bound, so the speed is 10 to 34.
            windSpeed = RandomMath.Random.Next(10,35);
            // Between 3 and 10 clouds; 11 is excluded.
            int cloudamount = RandomMath.Random.Next(3, 11);
            for (int i = 0; i < cloudamount; ++i) {
                Cloud c = new Cloud();
                c.Position = new Vector2((float)RandomMath.Random.Next(0,1000),
                                         (float)RandomMath.Random.Next(0,720));
                // Yields 0 to variations-1, which is always a valid index into cloudTextures.
                c.Variation = RandomMath.Random.Next(0,variations);

                // 6.28 is just under two pi, so this is a rotation in radians covering almost a
                // full turn.
                c.Rotation = (float)(RandomMath.Random.NextDouble()*6.28);
                Clouds.Add(c);
            }
            base.Initialize();
        }
        public override void Update(GameTime gameTime) {
            // The whole frame time, a frame of one second or longer included.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            foreach (Cloud cloud in Clouds) {
                cloud.Position += new Vector2(
                    elapsedTime*windDirection.X*windSpeed,
                    elapsedTime*windDirection.Y*windSpeed);

                // Crossing either bound wraps the cloud. A cloud at (1210, 500) moves to (-190,
                // -620), so it drifts back into view from the top left.
                if (cloud.Position.X > 1200 || cloud.Position.Y > 920) {
                    // Both axes shift even when only one bound was crossed, which keeps the
                    // wrapped cloud off screen on both sides.
                    cloud.Position.X -= 1400;
                    cloud.Position.Y -= 1120;
                    cloud.Variation = RandomMath.Random.Next(0, variations);
                    cloud.Rotation = (float)(RandomMath.Random.NextDouble() * 6.28);
                }
            }
            base.Update(gameTime);
        }
        public void Draw(World world, float elapsedTime, SpriteBatch spriteBatch) {

            foreach (Cloud cloud in Clouds) {
                // Alpha is 255 divided by zoom cubed: zoom 1 gives 255 and zoom 2 gives 255/8,
                // which becomes 31. Clouds are drawn at layer depth 1.
                spriteBatch.Draw(cloudTextures[cloud.Variation],
                cloud.Position,
                null,
                new Color(Color.White, (byte)(255 / Math.Pow(world.camera.Zoom, 3))),
                cloud.Rotation, Vector2.Zero, 1.0f, SpriteEffects.None, 1);
            }
        }
        public static void LoadContent(ContentManager contentManager) {
            // Fails fast before any texture slot is touched.
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");
            // Loads assets Cloud0 through Cloud3, one for each variation index.
            for(int i = 0; i < variations; i++)
                cloudTextures[i] = contentManager.Load<Texture2D>("Textures/Presentation/Cloud"+i.ToString());
        }

    }
}
