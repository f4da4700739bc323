using System.Linq;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.logical {
	/// <summary>
	/// A holder for a set of agent behaviors. It represents (or at least should) a finite state machine (FSM).
	/// A BehaviorSet erases the possibility for multiple animations running at the same time for an agent.
	/// </summary>
	public class BehaviorSet {
		/// <summary>
		/// The current behavior of the behavior holder.
		/// </summary>
		private Behavior currentBehavior; // Current active behavior.
		/// <summary>
		/// Getter for the current behavior of the holder.
		/// </summary>
		public Behavior CurrentBehavior { get { return currentBehavior; } }
		/// <summary>
		/// All behaviors of the set. Normally the first behavior of the array will be the beginning state.
		/// </summary>
		private Behavior[] behaviors; // Available behaviors.

		/// <summary>
		/// Constructor. Sets the initial behavior to be in the set to the first one in behaviors.
		/// </summary>
		public BehaviorSet(Behavior[] behaviors) {
			this.behaviors = behaviors;
			// An empty array throws here. The first behavior is the start state.
			currentBehavior = behaviors[0];
		}

		/// <summary>
		/// Checks for and propagates a new behavior (if one was made available by a transition).
		/// Updates the current behavior.
		/// </summary>
		/// <param name="gameTime">The gameTime of the gameCore.</param>
		public void update(GameTime gameTime) {
			// The transition is applied before the update, so the new behavior already runs in
			// this frame.
			propagate();
			currentBehavior.update(gameTime);
		}

		/// <summary>
		/// If the current behavior has a transition, make it effective.
		/// </summary>
		private void propagate() {
			if (currentBehavior.MakeTransition) {
				// The follower must be a Behavior. Its Name is then used to find the matching
				// entry in this set.
				Behavior nextBehavior = (Behavior)currentBehavior.getOneFollower();
				changeTo(nextBehavior.Name);
			}
		}

		/// <summary>
		/// Change from one behavior to another.
		/// </summary>
		public void changeTo(object behaviorId) {
			// ToString lets enum values or strings serve as ids.
			string id = behaviorId.ToString();
			foreach (Behavior behavior in behaviors) {
				// Every non-matching behavior is reset and the chosen one is not. With duplicate
				// names the last match wins. If nothing matches, all are reset and the current
				// behavior stays.
				if (behavior.Name == id) {
					currentBehavior = behavior;
				} else { // Resets all behaviors that are not the new one.
					behavior.reset();
				}
			}
		}

		/// <summary>
		/// Returns a behavior.
		/// </summary>
		/// <param name="behaviorId">Id of the Behavior</param>
		/// <returns>The behavior with id 'behaviorId'.</returns>
		public Behavior get(object behaviorId) {
			string id = behaviorId.ToString();
			Behavior result = null;
			foreach (Behavior behavior in behaviors) {
				// Returns the first match, or null when no behavior has that name.
				if (behavior.Name == id) {
					result = behavior;
					break;
				}
			}

			return result;
		}
	}
}
