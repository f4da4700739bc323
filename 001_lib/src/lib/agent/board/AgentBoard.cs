/*
 * Builds the board agent from a body and board-specific movable, visual and logical parts, each
 * reachable through a typed accessor.
 */
using LORDELOR.agent;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.board
{
  public class AgentBoard : Agent
  {
    public LogicalBoard Log { get { return (LogicalBoard) LogicalPart; } }
    public MovableBoard Mov { get { return (MovableBoard) MovablePart; } }
    public VisualBoard Vis { get { return (VisualBoard) VisualPart; } }

    public AgentBoard() :
      base(
        "board",
        null,
        new Bodily(), 
        null,
        new MovableBoard(),
        new VisualBoard(),
        new LogicalBoard())
    {}

    /// <summary>
    /// Resets the logical, movable and visual parts in that order; only the logical reset does any
    /// work.
    /// </summary>
    public void reset()
    {
      Log.reset();
      Mov.reset();
      Vis.reset();
    }
  }
}
