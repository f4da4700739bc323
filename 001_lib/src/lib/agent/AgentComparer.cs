/*
 * Orders agents in ascending order of the Y coordinate of their bodily part's bottom center,
 * returning -1 or 1, and 0 when both Y values are equal.
 */
using LORDELOR.agent;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.agent {
    public class AgentComparer : IComparer<Agent> {
        public AgentComparer() {
        }

        public int Compare(Agent a, Agent b) {
            float y1 = a.BodilyPart.BottomCenter.Y;
            float y2 = b.BodilyPart.BottomCenter.Y;
            if (y1 < y2) {
                return -1;
            }
            if (y1 > y2) {
                return 1;
            }
            return 0;
        }
    }
}
