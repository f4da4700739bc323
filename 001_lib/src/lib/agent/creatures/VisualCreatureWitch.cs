/*
 * Animates the witch creature from five sprite rows of 60x55 frames and draws a swinging tool just
 * before the body. Update restarts the tool's rotation curve whenever an animation is running on
 * row 2 or above and the previous swing has ended. The tool is drawn only for player-controlled
 * creatures and for dummies.
 */
using BrushwoodBuddies.lib.managers;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.creatures
{
  public class VisualCreatureWitch : VisualCreature
  {
    private static int aStandSpeed = 130;
    private static int aWalkSpeed = 94;
    private static int aCheerSpeed = 85;

    public Dynamic ToolRotation;

    /// <summary>
    /// Row i starts at y = 957 + i*55, so row 4 starts at 1177. The rows hold 16, 1, 6, 6 and 8
    /// frames, and the last row uses AnimationType.Times with a final argument of 3.
    /// </summary>
    public VisualCreatureWitch() : base(new Row[] {
      new Row(Row.AnimationType.Single, new Point(0 * 60, 957 + 0 * 55), new Point(60, 55), UtilFlags.Direction.Right, 16, false, new int[] { aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
      new Row(Row.AnimationType.Single, new Point(0 * 60, 957 + 1 * 55), new Point(60, 55), UtilFlags.Direction.Right, 1, false, new int[] { 100 }),
      new Row(Row.AnimationType.Single, new Point(0 * 60, 957 + 2 * 55), new Point(60, 55), UtilFlags.Direction.Right, 6, false, new int[] { aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
      new Row(Row.AnimationType.Single, new Point(0 * 60, 957 + 3 * 55), new Point(60, 55), UtilFlags.Direction.Right, 6, false, new int[] { aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
      new Row(Row.AnimationType.Times, new Point(0 * 60, 957 + 4 * 55), new Point(60, 55), UtilFlags.Direction.Right, 8, false, new int[] { aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed }, 3)
    })
    {
      Source = new Rectangle(0, 957, 60, 55);

      ToolRotation = new Dynamic(Dynamic.Style.Reset, new float[] { 0.0f, 0.1f, 0.9f, 1.0f, 0.9f, 0.1f, 0.0f }, new float[] { 0.02f, 0.075f, 0.02f, 0.02f, 0.075f, 0.02f });
      ToolRotation.activate();
      // Activated and then moved to its end, so no swing plays until update resets it.
      ToolRotation.setToEnd();

      AnimationSpeedTuningFactor = 0.1f;
    }

    public override void initialize()
    {
      base.initialize();

      Parent.BodilyPart.Size = new Point(60, 55);

      BubbleOffset = new Vector2(0, -56);
    }

    public override void update(GameTime gameTime)
    {
      base.update(gameTime);

      // While animating on rows 2 and above, each finished swing restarts, so the tool keeps
      // swinging in a loop.
      if (IsAnimating && CurrentRowIndex >= 2 && ToolRotation.IsEnded) 
      {
        ToolRotation.reset();
      }

      ToolRotation.update(gameTime);
    }

    public override void doDraw(GameTime gameTime)
    {
      // If creatures are hidden or P is null, only a dummy parent is drawn, and it is always drawn
      // with the tool.
      if (!M.Debug.IsHidingCreatures && P != null)
      {
        if (P.Reference.IsControlledByPlayer) drawTool();
        base.doDraw(gameTime);
      }
      else if (Parent is AgentCreatureDummy)
      {
        drawTool();
        base.doDraw(gameTime);
      }
    }

    private void drawTool()
    {
      var facingLeft = isFacingLeft(false);

      // m mirrors the tool's rotation when the witch faces left.
      var m = facingLeft ? -1f : 1f;

      // At the curve's peak of 1.0 the angle is -0.01 of Rotation360, with its sign flipped when
      // facing left.
      M.Draw.drawCentered(
        TextureName.Creatures,
        Parent.BodilyPart.Center + new Vector2(m * 0, 11),
        new Rectangle(69, 0, 75, 23),
        TextureColor,
        0 + ToolRotation.Current * -0.01f * UtilMath.Rotation360 * m,
        Scale,
        UsedSpriteEffect,
        Layer);
    }
  }
}
