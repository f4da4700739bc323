/*
 * Finds which text box follows a given box, optionally for a chosen option, by asking each entry
 * in list order. It returns the first non-negative follower, or -1 when no entry matches or the
 * list is empty.
 */
using System.Collections.Generic;

namespace LORDELOR.managers.gui.textbox {
	public class Hierarchie {
		private List<HierarchieEntry> entries;
		
		public Hierarchie(List<HierarchieEntry> entries) {
			this.entries = entries;
		}
		
		public int getFollower(int boxId) {
			var followerId = -1;
			foreach (HierarchieEntry entry in entries) {
				followerId = entry.getFollower(boxId);
				if (followerId >= 0) { break; }
			}
			return followerId;
		}
		
		public int getFollower(int boxId, int optionId) {
			var followerId = -1;
			foreach (HierarchieEntry entry in entries) {
				followerId = entry.getFollower(boxId, optionId);
				if (followerId >= 0) { break; }
			}
			return followerId;
		}
	}
}
