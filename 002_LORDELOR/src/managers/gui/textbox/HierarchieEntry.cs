/*
 * One link of a conversation graph that maps box id prev to next, either for any option or only
 * when the chosen option id equals activeOptionId. It reports -1 when the link does not apply.
 */
namespace LORDELOR.managers.gui.textbox {
	public class HierarchieEntry {
		private int prev, next, activeOptionId;
		
		public HierarchieEntry(int prev, int next) {
			// Without an option, activeOptionId is -1, so the option-based lookup matches this
			// entry only when it is asked with optionId -1.
			init(prev, next, -1);
		}
		
		public HierarchieEntry(int prev, int next, int activeOptionId) {
			init(prev, next, activeOptionId);
		}
		
		private void init(int prev, int next, int activeOptionId) {
			this.prev = prev;
			this.next = next;
			this.activeOptionId = activeOptionId;
		}
		
		public int getFollower(int boxId) {
			var followerId = -1;
			if (boxId == prev) { followerId = next; }
			return followerId;
		}
		
		public int getFollower(int boxId, int optionId) {
			var followerId = -1;
			if (boxId == prev && optionId == activeOptionId) { followerId = next; }
			return followerId;
		}
	}
}
