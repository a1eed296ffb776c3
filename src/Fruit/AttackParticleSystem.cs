using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Fruit
{
	/// <summary>
	/// A simple particle system used to show an attack has been made
	/// against a player.
	/// </summary>
	public class AttackParticleSystem : ParticleSystem
	{
		public AttackParticleSystem(int howManyEffects)
			: base(howManyEffects)
		{
		}

		/// <summary>
		/// Sets parts of the particle system to constant values
		/// </summary>
		protected override void InitializeConstants()
		{
			// Called by the base class; every particle of every burst gets these ranges.
			texture = Textures.ParticleTexture;

			// Equal minimum and maximum give a fixed speed, so bursts only vary in lifetime, scale
			// and spin.
			minInitialSpeed = 85f;
			maxInitialSpeed = 85f;

            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

			minLifetime = .8f;
			maxLifetime = 1.5f;

			minScale = .5f;
			maxScale = 1.25f;

			// Exactly 40 particles per burst.
			minNumParticles = 40;
			maxNumParticles = 40;

            minRotationSpeed = -MathHelper.PiOver2;
            maxRotationSpeed = MathHelper.PiOver2;

			spriteBlendMode = BlendState.AlphaBlend;
		}

		protected override Vector2 PickRandomDirection()
		{
			// Picks an angle between 0 and 359 degrees. Y is negated because screen Y grows
			// downward, so a positive sine points up.
			float angle = RandomHelper.RandomBetween(MathHelper.ToRadians(0f), MathHelper.ToRadians(359f));

			Vector2 direction = Vector2.Zero;
			direction.X = (float)Math.Cos(angle);
			direction.Y = -(float)Math.Sin(angle);
			return direction;
		}
	}
}
