/*
 * Keeps the most recent GameTime and its frame delta as whole milliseconds for other code to read.
 * The remaining lifecycle methods are empty hooks for subclasses.
 */
using Microsoft.Xna.Framework;

using LORDELOR;

////////////////////////////////////////////////////////////////////////////////
namespace LORDELOR.managers {
	public class GameStateManager {
		public GameTime Current;
		public int Elapsed;

		////////////////////////////////////////////////////////////////////////////////

		public GameStateManager() {
		}

		public virtual void initialize() {
		}

		public virtual void onExit(GameTime gameTime) {
		}

		public virtual void update(GameTime gameTime) {
		}

		public virtual void updateCurrentGameTime(GameTime gameTime) {
			Current = gameTime;
			// The cast truncates the fraction, so 16.67 ms becomes 16.
			Elapsed = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
		}

		public virtual void draw(GameTime gameTime) {
		}
	}
}
