/*
 * Board movable part with no state; its reset does nothing.
 */
using LORDELOR.agent;

namespace BrushwoodBuddies.lib.agent.board
{
  public class MovableBoard : Movable
  {
    public MovableBoard(){}

    public void reset()
    {}
  }
}
