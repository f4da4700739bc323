namespace LORDELOR.common {
	/// <summary>
	/// 	A class with a delayable switch to expire a bool after a certain time has elapsed
	/// </summary>
	public class DelayedBoolFlag {
		public bool CurrentValue;
		public bool ActiveValue;
		public int CurrentTurn;
		public int ResetTurn;
		private bool isActive;

		/// <summary>
		/// 	Gets if the delayed flag is active
		/// </summary>
		public bool IsActive {
			get { return isActive; }
		}

		/// <summary>
		/// 	Creates a new DelayedBoolFlag
		/// </summary>
		/// <param name="activeValue">The value the flag has while being active</param>
		/// <param name="resetTurn">The amount of ticks it takes for the flag to expire</param>
		public DelayedBoolFlag(bool activeValue, int resetTurn) {
			ActiveValue = activeValue;
			ResetTurn = resetTurn;
			CurrentTurn = 0;
			// Starts inactive, holding the opposite of the active value.
			CurrentValue = !ActiveValue;
			isActive = false;
		}

		/// <summary>
		/// 	Expires the delayed flag
		/// </summary>
		public void reset() {
			CurrentValue = !ActiveValue;
			isActive = false;
			CurrentTurn = 0;
		}

		/// <summary>
		/// 	Activates the delayed flag
		/// </summary>
		public void activate() {
			// Reset first so the countdown restarts at 0 even mid-countdown. isActive must be set
			// after it, because reset clears it.
			reset();
			isActive = true;
            CurrentValue = ActiveValue;
		}

		/// <summary>
		/// 	Ticks the delayed flag
		/// </summary>
		public void tick() {
			if (IsActive) {
				++CurrentTurn;
				// Exact match, so the flag expires on the ResetTurn-th tick after activate(). For
				// example, 3 means three ticks.
				if (CurrentTurn == ResetTurn) {
					reset();
				}
			}
		}
	}
}
