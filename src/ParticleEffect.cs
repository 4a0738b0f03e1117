#region Using Statements
using System;
using System.Globalization;
using System.Xml.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TowerDefense
{
    /// <summary>
    /// A particle effect: a burst and/or a stream of particles released at a point or behind a
    /// gameplay object. Its look is read from an XML file; ParticleEffectManager keeps a pool of
    /// them per effect type and reuses an effect once all its particles are gone.
    /// </summary>
    public class ParticleEffect
    {
        #region Description
        // Read from the XML file; every element is optional and has the default shown here.
        private Texture2D texture;
        private SpriteBlendMode blendMode = SpriteBlendMode.AlphaBlend;
        private Color color = Color.White;
        private int burst = 0;
        private float rate = 0f;
        private float duration = 0f;
        private float lifeMin = 1f, lifeMax = 1f;
        private float speedMin = 0f, speedMax = 0f;
        private float directionMin = 0f, directionMax = 360f;
        private float scaleMin = 1f, scaleMax = 1f, scaleDelta = 0f;
        private float opacity = 1f, opacityDelta = 0f;
        private float angularVelocity = 0f;
        private int maxParticles = 64;
        #endregion

        #region Fields
        private Particle[] particles;
        private int particleCount;

        private bool active;
        private bool emitting;
        private float emitTimeRemaining;
        private float releaseRemainder;
        private int burstRemaining;
        private Vector2 position;
        private GameplayObject followObject;
        #endregion

        #region Properties
        /// <summary>
        /// The batch this effect is drawn in.
        /// </summary>
        public SpriteBlendMode BlendMode
        {
            get { return blendMode; }
        }

        /// <summary>
        /// True from the spawn until the effect stops releasing particles and the last one is
        /// gone; an inactive effect is free for the next spawn.
        /// </summary>
        public bool Active
        {
            get { return active; }
        }

        /// <summary>
        /// Where new particles are released; it follows the followed object while that object is
        /// active.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }
        #endregion

        #region Loading
        private ParticleEffect()
        {
        }

        /// <summary>
        /// Read an effect from its XML file. The texture is loaded through the content manager.
        /// </summary>
        public static ParticleEffect Load(string xmlPath, ContentManager contentManager)
        {
            if (contentManager == null)
                throw new ArgumentNullException("contentManager");

            // The path is relative to the game's folder, as the content is.
            XElement root;
            using (System.IO.Stream stream = TitleContainer.OpenStream(xmlPath))
                root = XDocument.Load(stream).Root;
            ParticleEffect effect = new ParticleEffect();

            effect.texture = contentManager.Load<Texture2D>(ReadString(root, "Texture", "Textures/Particles/particle"));
            effect.blendMode = (SpriteBlendMode)Enum.Parse(typeof(SpriteBlendMode), ReadString(root, "BlendMode", "AlphaBlend"));

            string[] rgb = ReadString(root, "Color", "255 255 255").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            effect.color = new Color(int.Parse(rgb[0], CultureInfo.InvariantCulture),
                                     int.Parse(rgb[1], CultureInfo.InvariantCulture),
                                     int.Parse(rgb[2], CultureInfo.InvariantCulture));

            effect.burst = (int)ReadFloat(root, "Burst", 0f);
            effect.rate = ReadFloat(root, "Rate", 0f);
            effect.duration = ReadFloat(root, "Duration", 0f);
            effect.lifeMin = ReadFloat(root, "LifeMin", 1f);
            effect.lifeMax = ReadFloat(root, "LifeMax", 1f);
            effect.speedMin = ReadFloat(root, "SpeedMin", 0f);
            effect.speedMax = ReadFloat(root, "SpeedMax", 0f);
            effect.directionMin = ReadFloat(root, "DirectionMin", 0f);
            effect.directionMax = ReadFloat(root, "DirectionMax", 360f);
            effect.scaleMin = ReadFloat(root, "ScaleMin", 1f);
            effect.scaleMax = ReadFloat(root, "ScaleMax", 1f);
            effect.scaleDelta = ReadFloat(root, "ScaleDelta", 0f);
            effect.opacity = ReadFloat(root, "Opacity", 1f);
            effect.opacityDelta = ReadFloat(root, "OpacityDelta", 0f);
            effect.angularVelocity = ReadFloat(root, "AngularVelocity", 0f);
            effect.maxParticles = (int)ReadFloat(root, "MaxParticles", 64f);

            effect.particles = CreateParticles(effect.maxParticles);

            return effect;
        }

        /// <summary>
        /// A new, inactive effect with the same description and its own particles.
        /// </summary>
        public ParticleEffect Clone()
        {
            ParticleEffect effect = (ParticleEffect)MemberwiseClone();

            effect.particles = CreateParticles(maxParticles);
            effect.particleCount = 0;
            effect.active = false;
            effect.emitting = false;
            effect.followObject = null;

            return effect;
        }

        private static Particle[] CreateParticles(int count)
        {
            Particle[] particles = new Particle[count];

            for (int i = 0; i < count; i++)
                particles[i] = new Particle();

            return particles;
        }

        private static string ReadString(XElement root, string name, string defaultValue)
        {
            XElement element = root.Element(name);

            return element != null ? element.Value.Trim() : defaultValue;
        }

        private static float ReadFloat(XElement root, string name, float defaultValue)
        {
            XElement element = root.Element(name);

            return element != null ? float.Parse(element.Value.Trim(), CultureInfo.InvariantCulture) : defaultValue;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Start the effect at a point, or behind an object when followObject is not null.
        /// The burst is released at the first update, where a followed object is by then; the
        /// stream runs for the duration.
        /// </summary>
        public void Start(Vector2 position, GameplayObject followObject)
        {
            this.position = position;
            this.followObject = followObject;

            particleCount = 0;
            releaseRemainder = 0f;
            emitTimeRemaining = duration;
            emitting = true;
            active = true;
            burstRemaining = burst;
        }

        /// <summary>
        /// Stop releasing particles. The released ones live out their life, unless immediately
        /// is true: then they are cleared and the effect ends at once.
        /// </summary>
        public void Stop(bool immediately)
        {
            emitting = false;
            followObject = null;

            if (immediately)
            {
                particleCount = 0;
                burstRemaining = 0;
                active = false;
            }
        }

        /// <summary>
        /// Follow the object, release the stream and move, turn, scale and fade every particle.
        /// </summary>
        public void Update(float elapsedTime)
        {
            if (!active)
                return;

            if (emitting && followObject != null)
            {
                // An effect following an object stops when the object dies.
                if (followObject.Active)
                    position = followObject.Position;
                else
                    Stop(false);
            }

            for (; burstRemaining > 0; burstRemaining--)
                Release();

            // A negative duration releases until Stop is called.
            if (emitting && duration >= 0f)
            {
                if (emitTimeRemaining <= 0f)
                    emitting = false;
                else
                    emitTimeRemaining -= elapsedTime;
            }

            if (emitting)
            {
                releaseRemainder += rate * elapsedTime;

                while (releaseRemainder >= 1f)
                {
                    Release();
                    releaseRemainder -= 1f;
                }
            }

            // Dead particles are swapped with the last live one, so the live ones stay packed at
            // the start of the array.
            int i = 0;
            while (i < particleCount)
            {
                Particle particle = particles[i];

                particle.TimeRemaining -= elapsedTime;

                if (particle.TimeRemaining <= 0f)
                {
                    particleCount--;
                    particles[i] = particles[particleCount];
                    particles[particleCount] = particle;
                }
                else
                {
                    particle.Update(elapsedTime, angularVelocity, scaleDelta, opacityDelta);
                    i++;
                }
            }

            if (!emitting && particleCount == 0)
                active = false;
        }

        /// <summary>
        /// Draw every live particle, centred on its position. The batch must have been begun with
        /// this effect's blend mode.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

            for (int i = 0; i < particleCount; i++)
            {
                Particle particle = particles[i];

                spriteBatch.Draw(texture, particle.Position, null, new Color(color, particle.Opacity),
                    particle.Rotation, origin, particle.Scale, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Release one particle at the effect's position, unless the effect already has its
        /// maximum number of particles.
        /// </summary>
        private void Release()
        {
            if (particleCount >= particles.Length)
                return;

            Particle particle = particles[particleCount++];

            particle.Position = position;
            // Directions are in degrees, 0 pointing up the screen.
            particle.Velocity = RandomMath.RandomDirection(directionMin, directionMax) * RandomMath.RandomBetween(speedMin, speedMax);
            particle.Acceleration = Vector2.Zero;
            particle.TimeRemaining = RandomMath.RandomBetween(lifeMin, lifeMax);
            particle.Rotation = 0f;
            particle.Scale = RandomMath.RandomBetween(scaleMin, scaleMax);
            particle.Opacity = opacity;
        }
        #endregion
    }
}
