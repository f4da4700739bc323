/*
 * Builds a bubble agent that follows another agent. The type, referenced agent, item-icon flag and
 * icon id all go to the logical part, while the movable and visual parts start with defaults.
 */
using LORDELOR.agent;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.bubbles
{
  public class AgentBubble : Agent
  {
    public LogicalBubble Log { get { return (LogicalBubble) LogicalPart; } }
    public MovableBubble Mov { get { return (MovableBubble) MovablePart; } }
    public VisualBubble Vis { get { return (VisualBubble) VisualPart; } }

    public AgentBubble(LogicalBubble.BubbleType type, Agent agentRef, bool isItemIcon, int iconId) :
      base(
        "bubble",
        null,
        new Bodily(), 
        null,
        new MovableBubble(),
        new VisualBubble(),
        new LogicalBubble(type, agentRef, isItemIcon, iconId))
    {}
  }
}
