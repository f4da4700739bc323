/*
 * Board visual part built with BasicProperties(0); reset and doDraw are both empty, so it draws
 * nothing itself.
 */
using LORDELOR.agent;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.board
{
  public class VisualBoard : Visual
  {
    public AgentBoard P { get { return (AgentBoard) Parent; } }

    public VisualBoard() : base(new BasicProperties(0))
    {}

    public void reset()
    {}

    public override void doDraw(GameTime gameTime)
    {}
  }
}
