/*
 * Holds the board's logical state, which is a reference to the game state's tile board, and keeps
 * the board's body centred on the screen.
 */
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.board
{
  public class LogicalBoard : Logical
  {
    public managers.game.TileBoard Reference;

    public AgentBoard P { get { return (AgentBoard) Parent; } }

    public LogicalBoard(){}

    public void reset()
    {
      // Reference keeps the board held at this call, so it stays on an older board until reset
      // runs again.
      Reference = managers.M.Game.State.Board;
    }

    public override void update(GameTime gameTime)
    {
      base.update(gameTime);

      setPosition();
    }

    public void setPosition()
    {
      // Runs on every update, placing the body's centre at RealScreenSizeHalf converted from a
      // point to a vector.
      P.BodilyPart.Center = UtilFormat.pointToVector2(managers.M.Screen.RealScreenSizeHalf);
    }
  }
}
