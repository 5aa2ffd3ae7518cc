// Stand-in for the Mercury particle engine (no registry serves it): a burst effect read from content.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectMercury
{
    /// <summary>
    /// One live particle, in screen pixels.
    /// </summary>
    public struct Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public float Age;
        public float Opacity;
    }

    /// <summary>
    /// A burst effect: Trigger releases particles at a screen position, Update moves, ages, fades
    /// and retires them. Public settings are read from the XML asset (XmlImporter, reflective
    /// reader).
    /// </summary>
    public class ParticleEffect
    {
        /// <summary>Asset name of the particle texture.</summary>
        public string TextureAssetName;
        /// <summary>Particles released by one Trigger.</summary>
        public int ReleaseQuantity;
        /// <summary>Seconds a particle lives.</summary>
        public float Lifetime;
        /// <summary>Highest release speed, pixels per second.</summary>
        public float ReleaseSpeed;
        public Color Colour;
        /// <summary>Drawn size of a particle relative to its texture.</summary>
        public float Scale;

        [ContentSerializerIgnore]
        public Texture2D ParticleTexture;

        private List<Particle> particles = new List<Particle>();
        private Random random = new Random();

        /// <summary>The live particles.</summary>
        [ContentSerializerIgnore]
        public List<Particle> Particles
        {
            get { return particles; }
        }

        public void LoadContent(ContentManager content)
        {
            ParticleTexture = content.Load<Texture2D>(TextureAssetName);
        }

        /// <summary>
        /// Starts the effect empty, with room for one burst.
        /// </summary>
        public void Initialise()
        {
            particles = new List<Particle>(ReleaseQuantity);
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < ReleaseQuantity; i++)
            {
                float angle = (float)(random.NextDouble() * MathHelper.TwoPi);
                float speed = (float)random.NextDouble() * ReleaseSpeed;
                Particle particle = new Particle();
                particle.Position = position;
                particle.Velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
                particle.Opacity = 1f;
                particles.Add(particle);
            }
        }

        public void Update(float deltaSeconds)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle particle = particles[i];
                particle.Age += deltaSeconds;
                // Retired at the end of its lifetime, faded linearly until then.
                if (particle.Age >= Lifetime)
                {
                    particles.RemoveAt(i);
                    continue;
                }
                particle.Position += particle.Velocity * deltaSeconds;
                particle.Opacity = 1f - particle.Age / Lifetime;
                particles[i] = particle;
            }
        }
    }
}
