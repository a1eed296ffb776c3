/*
 * Pools particles for effects. Initialize first calls the subclass's InitializeConstants. It then
 * allocates howManyEffects times maxNumParticles particles once and queues them all as free.
 * AddParticles takes free particles and gives each one a random direction, speed, acceleration,
 * lifetime, scale and spin within the subclass's ranges. Update advances the active particles and
 * requeues those that stop being active. Draw renders the active ones. Until Initialize runs, the
 * pool is empty and texture is unset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// Base of the particle effects: a fixed pool of particles, room for howManyEffects bursts of
    /// the most particles a burst can have. Subclasses set the ranges in InitializeConstants.
    /// </summary>
    public abstract class ParticleSystem
    {
        private int howManyEffects;
        /// <summary>
        /// Starts empty so that Update and Draw loop over nothing if they are called before
        /// Initialize.
        /// </summary>
        private Particle[] particles = new Particle[0];
        private Queue<Particle> freeParticles = new Queue<Particle>();
        private Vector2 origin;

        protected Texture2D texture;

        protected int minNumParticles;
        protected int maxNumParticles;

        protected float minInitialSpeed;
        protected float maxInitialSpeed;

        protected float minAcceleration;
        protected float maxAcceleration;

        protected float minRotationSpeed;
        protected float maxRotationSpeed;

        protected float minLifetime;
        protected float maxLifetime;

        protected float minScale;
        protected float maxScale;

        protected BlendState spriteBlendMode;

        protected ParticleSystem(int howManyEffects)
        {
            this.howManyEffects = howManyEffects;
        }

        /// <summary>
        /// Needs the textures to be loaded.
        /// </summary>
        public void Initialize()
        {
            InitializeConstants();

            // For example, 3 effects with a maxNumParticles of 10 give 30 particles, enough for
            // three largest bursts at once.
            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }

            // The texture's centre is the pivot for rotation and scaling, so each particle is
            // drawn centred on its position.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);
        }

        protected abstract void InitializeConstants();

        /// <summary>
        /// Starts a burst of minNumParticles to maxNumParticles at where, as many as the pool has free.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            // The int overload leaves out its upper bound, so the +1 makes maxNumParticles
            // reachable. With 5 and 10 the count is 5 to 10.
            int numParticles = RandomHelper.RandomBetween(minNumParticles, maxNumParticles + 1);

            // When the pool runs dry the burst is cut short; nothing new is allocated.
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            Vector2 direction = PickRandomDirection();

            float velocity = RandomHelper.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = RandomHelper.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = RandomHelper.RandomBetween(minLifetime, maxLifetime);
            float scale = RandomHelper.RandomBetween(minScale, maxScale);
            float rotationSpeed = RandomHelper.RandomBetween(minRotationSpeed, maxRotationSpeed);

            // Velocity and acceleration are both scaled from the same unit direction, so each
            // particle moves along the line it starts on.
            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale, rotationSpeed);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle over the full circle, turned into a unit vector by cosine and sine.
            float angle = RandomHelper.RandomBetween(0, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public void Update(GameTime gameTime)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    p.Update(dt);

                    // The particle goes back to the free queue in the same step that it stops
                    // being active.
                    if (!p.Active)
                        freeParticles.Enqueue(p);
                }
            }
        }

        /// <summary>
        /// Draws into the caller's sprite batch; each particle fades in and out over its life.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Particle p in particles)
            {
                if (!p.Active)
                    continue;

                // Runs from 0 at the particle's start to 1 at the end of its lifetime.
                float normalizedLifetime = p.TimeSinceStart / p.Lifetime;
                // 4t(1 - t) is 0 at the start and the end and peaks at 1 halfway. For example, t =
                // 0.25 gives 0.75.
                float alpha = 4 * normalizedLifetime * (1 - normalizedLifetime);
                // Grows from 75% to 100% of the particle's scale over its life.
                float scale = p.Scale * (.75f + .25f * normalizedLifetime);

                spriteBatch.Draw(texture, p.Position, null, Color.White * alpha, p.Rotation, origin,
                    scale, SpriteEffects.None, 0.0f);
            }
        }
    }
}
