/*
 * Animates the woody creature from five sprite rows of 98x59 frames, draws a tilted tool that
 * swings just before the body, and plays footstep sounds while walking frames advance. Update
 * restarts the tool's rotation curve whenever an animation is running on row 2 or above and the
 * previous swing has ended, then advances the curve. Drawing shows the tool only for
 * player-controlled creatures and for dummies, and a non-player creature is drawn without it.
 */
using BrushwoodBuddies.lib.managers;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.creatures
{
  public class VisualCreatureWoody : VisualCreature
  {
    private static int aStandSpeed = 120;
    private static int aWalkSpeed = 90;
    private static int aCheerSpeed = 80;
    public Dynamic ToolRotation;

    /// <summary>
    /// Row i starts at y = 82 + i*59, so row 2 starts at 200. The rows hold 18, 18, 12, 12 and 9
    /// frames, and the last row uses AnimationType.Times with a final argument of 3.
    /// </summary>
    public VisualCreatureWoody() : base(new Row[] {
      new Row(Row.AnimationType.Single, new Point(0 * 98, 82 + 0 * 59), new Point(98, 59), UtilFlags.Direction.Right, 18, false, new int[] {
        aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed,
        aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
      new Row(Row.AnimationType.Single, new Point(0 * 98, 82 + 1 * 59), new Point(98, 59), UtilFlags.Direction.Right, 18, false, new int[] {
        aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed,
        aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
      new Row(Row.AnimationType.Single, new Point(0 * 98, 82 + 2 * 59), new Point(98, 59), UtilFlags.Direction.Right, 12, false, new int[] { aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
      new Row(Row.AnimationType.Single, new Point(0 * 98, 82 + 3 * 59), new Point(98, 59), UtilFlags.Direction.Right, 12, false, new int[] { aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
      new Row(Row.AnimationType.Times, new Point(0 * 98, 82 + 4 * 59), new Point(98, 59), UtilFlags.Direction.Right, 9, false, new int[] { aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed }, 3)
    })
    {
      Source = new Rectangle(0, 82, 98, 59);

      ToolRotation = new Dynamic(Dynamic.Style.Reset, new float[] { 0.0f, 0.1f, 0.9f, 1.0f, 0.9f, 0.1f, 0.0f }, new float[] { 0.02f, 0.075f, 0.02f, 0.02f, 0.075f, 0.02f });
      ToolRotation.activate();
      // Moving the curve to its end here means the tool stays still until update first resets it.
      ToolRotation.setToEnd();

      AnimationSpeedTuningFactor = 0.8f;
    }

    public override void initialize()
    {
      base.initialize();

      Parent.BodilyPart.Size = new Point(98, 59);

      BubbleOffset = new Vector2(0, -40);
    }

    public override void update(GameTime gameTime)
    {
      base.update(gameTime);

      // While animating on rows 2 and above, each finished swing restarts, so the tool swings
      // continuously.
      if (IsAnimating && CurrentRowIndex >= 2 && ToolRotation.IsEnded) ToolRotation.reset();

      ToolRotation.update(gameTime);

      // On rows 2 and 3 a Step sound plays only on the update where the frame changes to 0 or 5,
      // which is twice per 12-frame cycle.
      if (CurrentRowIndex >= 2 && CurrentRowIndex <= 3 && Rows[CurrentRowIndex].ChangedFrameThisTurn)
      {
        if (Rows[CurrentRowIndex].CurrentFrame == 0 || Rows[CurrentRowIndex].CurrentFrame == 5)
        {
          M.Sound.play((int) SoundName.Step, 0.2f, 0.5f);
        }
      }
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

      // m mirrors both the tool's horizontal offset and its rotation when facing left.
      var m = facingLeft ? -1f : 1f;

      // At rest the tool tilts by -0.35 of Rotation360, and at the swing's peak of 1.0 it reaches
      // -0.39, mirrored when facing left.
      M.Draw.drawCentered(
        TextureName.Creatures,
        Parent.BodilyPart.Center + new Vector2(m * -5, -5),
        new Rectangle(0, 0, 22, 82),
        TextureColor,
        (-0.35f + ToolRotation.Current * -0.04f) * UtilMath.Rotation360  * m,
        Scale,
        UsedSpriteEffect,
        Layer);

    }
  }
}
