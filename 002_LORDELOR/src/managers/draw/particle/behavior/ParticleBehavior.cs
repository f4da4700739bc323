using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle.behavior {
	#region ParticleBehavior class
	/// <summary>
	/// 	The basic particle behavior class
	/// </summary>
	public class ParticleBehavior {
		public bool FirstRun;

		protected ParticleBehavior() {
			FirstRun = true;
		}

		/// <summary>
		/// 	Updates the particle
		/// </summary>
		/// <param name="gameTime">The current GameTime object</param>
		/// <param name="particle">The particle object</param>
		public void update(GameTime gameTime, Particle particle) {
			// initialize runs only on the first call and always before doUpdate.
			if (FirstRun) {
				initialize(gameTime, particle);
			}
			doUpdate(gameTime, particle);
			// Cleared after doUpdate, so doUpdate still sees FirstRun true on the first call.
			FirstRun = false;
		}

		/// <summary>
		/// 	Is run when first updated.
		/// </summary>
		/// <param name="gameTime">The current GameTime object</param>
		/// <param name="particle">The particle</param>
		public virtual void initialize(GameTime gameTime, Particle particle) {

		}

		/// <summary>
		/// 	The update method that manipulates the behavior
		/// </summary>
		/// <param name="gameTime">The current GameTime object</param>
		/// <param name="particle">The particle</param>
		public virtual void doUpdate(GameTime gameTime, Particle particle) {

		}

		/// <summary>
		/// Subclasses override this to copy configuration only; runtime state starts fresh.
		/// </summary>
		public virtual ParticleBehavior clone() {
			return new ParticleBehavior();
		}
	}
	#endregion
}
