/*
 * Evaluators reduce a text box's variant state to a chosen option id and an active flag; the base
 * starts at option -1 and inactive.
 */
namespace LORDELOR.managers.gui.textbox {
	public abstract class OptionEvaluator {
		protected int option;
		protected bool active;
		
		public int Option      { get { return option; } }
		public bool Active     { get { return active; } }

		protected OptionEvaluator() {
			option = -1; active = false;
		}
		
		public abstract void evaluate(int[] variantIndices, int[] variantOptionIds);
	}
	
	public class OptionEvaluatorActive : OptionEvaluator {
		private int activeIndex;
		
		public OptionEvaluatorActive(int activeIndex) {
			this.activeIndex = activeIndex;
		}
		
		/// <summary>
		/// Resets first, then takes the option id paired with the first variant index equal to
		/// activeIndex. For example, indices [0,2], ids [5,7] and activeIndex 2 give option 7. The
		/// arrays are read in parallel, so variantOptionIds must be at least as long as
		/// variantIndices.
		/// </summary>
		public override void evaluate(int[] variantIndices, int[] variantOptionIds) {
			option = -1; active = false;
			for (var i = 0; i < variantIndices.Length; i++) {
				if (variantIndices[i] == activeIndex) {
					option = variantOptionIds[i];
					active = true; break;
				}
			}
		}
	}
}
