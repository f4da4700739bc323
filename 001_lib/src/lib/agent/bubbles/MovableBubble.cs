using LORDELOR.agent;

namespace BrushwoodBuddies.lib.agent.bubbles
{
  public class MovableBubble : Movable
  {
    /// <summary>
    /// The cast is valid only when Parent is an AgentBubble.
    /// </summary>
    public AgentBubble P { get { return (AgentBubble) Parent; } }

    public MovableBubble(){}
  }
}
