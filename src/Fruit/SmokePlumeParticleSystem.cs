/*
 * Sets up a particle system for slow, long-lived smoke puffs that drift upward. It gives the base
 * class the texture and the ranges for speed, lifetime, size, particle count and spin. It also
 * picks launch directions in a narrow cone around straight up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
    public class SmokePlumeParticleSystem : ParticleSystem
    {
        public SmokePlumeParticleSystem(int howManyEffects)
            : base(howManyEffects) { }


        protected override void InitializeConstants()
        {
            texture = Textures.SmokeTexture;

            minInitialSpeed = 40;
            maxInitialSpeed = 100;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 3.0f;
            maxLifetime = 5.0f;

            minScale = 0.25f;
            maxScale = 0.50f;

            minNumParticles = 7;
            maxNumParticles = 15;

            minRotationSpeed = -MathHelper.PiOver4 / 2.0f;
            maxRotationSpeed = MathHelper.PiOver4 / 2.0f;

            spriteBlendMode = BlendState.AlphaBlend;
        }

        protected override Vector2 PickRandomDirection()
        {
            // Pick a random direction in which to launch particles.
            float angle = RandomHelper.RandomBetween(MathHelper.ToRadians(80),
                                                     MathHelper.ToRadians(100));
            // Angles between 80 and 100 degrees keep the plume within 10 degrees of vertical. At
            // 90 degrees the direction is (0, -1), which is straight up on screen because screen Y
            // grows downward.
            Vector2 direction = Vector2.Zero;

            // Circle space is inverted on the Y-Axis which is why we use Y as a negative.
            direction.X = (float)System.Math.Cos(angle);
            direction.Y = -(float)System.Math.Sin(angle);

            return direction;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
        }
    }
}
