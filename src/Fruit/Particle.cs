/*
 * Holds the state of one particle, moved forward with simple step-by-step integration. Initialize
 * resets a particle for reuse and gives it a random starting rotation. Update advances its
 * velocity, position, rotation and age by a time step. Active reports whether its age is still
 * below its lifetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    /// <summary>
    /// A single particle.
    /// </summary>
    public class Particle
    {
        #region Members

        /// <summary>
        /// Motion values are public fields, so callers can change them directly between updates.
        /// </summary>
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        private float lifetime;
        private float timeSinceStart;
        private float scale;
        private float rotation;
        private float rotationSpeed;

        #endregion

        #region Properties

        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        /// <summary>
        /// A particle with a lifetime of zero is inactive from the start.
        /// </summary>
        public bool Active
        {
            get { return TimeSinceStart < Lifetime; }
        }

        #endregion

        #region Initialization

        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration, float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;
            Scale = scale;
            RotationSpeed = rotationSpeed;
            TimeSinceStart = 0.0f;

            // A random angle between 0 and 2π, so particles do not all start facing the same way.
            Rotation = RandomHelper.RandomBetween(0, MathHelper.TwoPi);
        }

        #endregion

        #region Update and Draw

        public void Update(float dt)
        {
            // Velocity is updated before position, so this step's acceleration already affects
            // this step's movement: with acceleration (0, 10), zero velocity and dt 0.5, velocity
            // becomes (0, 5) and the position moves 2.5.
            Velocity += Acceleration * dt;
            Position += Velocity * dt;

            Rotation += RotationSpeed * dt;
            TimeSinceStart += dt;
        }
        #endregion
    }
}
