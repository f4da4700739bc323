/*
 * Bounces a particle: when its vertical offset from its start passes a surface line, its vertical
 * velocity flips and shrinks, until the bounces run out.
 */
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle.behavior {
	#region BouncingParticleBehavior class
	/// <summary>
	/// 	Bounces a particle a certain amount of times on a surface from a given height
	/// </summary>
	public class BouncingParticleBehavior : ParticleBehavior {
		public int BounceCount;
		public int BouncesLeft;
		public int OriginY;
		public int SurfaceRelativeY;
		public float VelocityFactor;

		public BouncingParticleBehavior(int surfaceRelativeY, int bounceCount) {
			// The default factor of 0.5 halves the vertical speed on each bounce.
			init(surfaceRelativeY, bounceCount, 0.5f);
		}
		public BouncingParticleBehavior(int surfaceRelativeY, int bounceCount, float velocityFactor) {
			init(surfaceRelativeY, bounceCount, velocityFactor);
		}

		private void init(int surfaceRelativeY, int bounceCount, float velocityFactor) {
			BounceCount = bounceCount;
			BouncesLeft = bounceCount;
			OriginY = 0;
			SurfaceRelativeY = surfaceRelativeY;
			VelocityFactor = velocityFactor;
		}

		public override void initialize(GameTime gameTime, Particle particle) {
			base.initialize(gameTime, particle);
			// Runs on the first update, so the surface is measured from where the particle was
			// then.
			OriginY = (int)particle.Location.Y;
		}

		public override void doUpdate(GameTime gameTime, Particle particle) {
			base.doUpdate(gameTime, particle);
			int y = (int)particle.Location.Y - OriginY;
			if (BouncesLeft > 0) {
				// A positive surface offset is crossed by moving down past it, a negative one by
				// moving up past it.
				if ((SurfaceRelativeY >= 0 && y > SurfaceRelativeY) || ((SurfaceRelativeY < 0 && y < SurfaceRelativeY))) {
					BouncesLeft--;
					// E.g. a vertical velocity of 10 with factor 0.5 becomes -5.
					particle.Velocity = new Vector2(particle.Velocity.X, -particle.Velocity.Y * VelocityFactor);
				}
			}
		}

		public override ParticleBehavior clone() {
			return new BouncingParticleBehavior(SurfaceRelativeY, BounceCount, VelocityFactor);
		}
	}
	#endregion
}
