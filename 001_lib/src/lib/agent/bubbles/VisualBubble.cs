/*
 * Draws a bubble and its icon with a timed or permanent lifetime, a subtle shake and a
 * pop-and-pulse scale, and shows or hides it through the colour's alpha. fadeIn shows it and
 * restarts the pop. Update counts the remaining time down and calls fadeOut when it runs out.
 * makeInvisible hides the bubble whatever its state.
 */
using BrushwoodBuddies.lib.managers;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.bubbles
{
  public class VisualBubble : Visual
  {
    public AgentBubble P { get { return (AgentBubble) Parent; } }

    /// <summary>
    /// Maps the byte alpha to the range 0 to 1, so 255 gives 1.0; fadeOut tests for exactly 1.0.
    /// </summary>
    public float Alpha { get { return TextureColor.A / 255f; } }

    public int DurationLeft;
    public bool IsPermanent;

    public bool IsSuppressed;

    public Dynamic OffsetX, OffsetY; // For the subtle shaking.
    public Dynamic Pop, Pulse; // For the bouncing effect once faded in.

    public VisualBubble() : base(new BasicProperties(TextureName.Interface, LayerType.MainOverlay))
    {
      DurationLeft = 0;
      IsSuppressed = false;
      OffsetX = new Dynamic(Dynamic.Style.Hover, new float[] { 0.0f, -10f, 10f, -5f, 5f, -1f, 1f,  0.0f}, new float[] { 2f, 2f, 1f, 1f, 0.5f, 0.5f, 0.25f});
      OffsetY = new Dynamic(Dynamic.Style.Hover, new float[] { 0.0f, 0.7f, 0.8f, 0.9f, 1f, 0.6f, 1f, -0.9f, -1f, 0.2f, 0.1f,  0.0f}, new float[] { 0.05f, 0.04f, 0.03f, 0.02f, 0.03f, 0.03f, 0.05f, 0.02f, 0.03f, 0.04f, 0.05f });
      // Only the vertical shake is activated here; OffsetX is created but not activated.
      OffsetY.activate();

      Pop = new Dynamic(Dynamic.Style.Reset, new float[] { 1f, 1.3f, 0.85f, 1.05f, 1.0f }, new float[] { 0.05f, 0.04f, 0.03f, 0.02f });
      Pulse = new Dynamic(Dynamic.Style.Breathe, new float[] { 0.9f, 0.925f, 1.175f, 1.2f }, new float[] { 0.001f, 0.002f, 0.001f });
      Pulse.activate();
    }

    public override void update(GameTime gameTime)
    {
      Origin = new Vector2(Source.Value.Width / 2f, Source.Value.Height / 2f);

      OffsetX.update(gameTime);
      OffsetY.update(gameTime);

      Pop.update(gameTime);
      Pulse.update(gameTime);

      // The vertical curve values lie between -1 and 1 and are scaled by 5, so the bob reaches at
      // most 5 units, while the horizontal values are used as given.
      Offset = new Vector2(OffsetX.Current, OffsetY.Current * 5f);
      // The two scales multiply; for example, the pop peak of 1.3 times the pulse peak of 1.2
      // gives 1.56.
      Scale = new Vector2(Pop.Current * Pulse.Current);
      
      base.update(gameTime);

      if (!IsPermanent) 
      {
        DurationLeft -= (int) gameTime.ElapsedGameTime.TotalMilliseconds;

        if (DurationLeft <= 0)
        {
          DurationLeft = 0;
          // This runs on every frame once time is up, but fadeOut only acts while alpha is exactly
          // 1.0, so later calls do nothing.
          fadeOut();
        }
      }
    }

    public override void doDraw(GameTime gameTime)
    {
      if (!IsSuppressed)
      {
        base.doDraw(gameTime);
        drawIcon();
      }
    }

    private void drawIcon()
    {
      // Heart bubbles take a 28x21 region chosen by IconId and ignore IsItemIcon; IconId 2, for
      // example, starts at x=229.
      if (P.Log.Type == LogicalBubble.BubbleType.Heart)
      {
        M.Draw.drawCentered(
          TextureName.Interface, P.BodilyPart.Center + new Vector2(0, 0) + Offset - Origin,
          new Rectangle(173 + P.Log.IconId * 28, 301, 28, 21),
          TextureColor, Rotation,
          Scale,
          Layer);
        return;
      } 
      else if (P.Log.IsItemIcon)
      {
        // Item icons are drawn from the item's own texture, raised 5 units and at three quarters
        // of the bubble's scale.
        M.Draw.drawCentered(
          P.Log.ItemIconTextureId, P.BodilyPart.Center + new Vector2(0, -5) + Offset - Origin,
          P.Log.ItemIconSource,
          TextureColor, Rotation,
          Scale * new Vector2(0.75f),
          Layer);
      }
      else
      {
        // Other icons use 63-wide interface cells indexed by IconId; IconId 3, for example, starts
        // at x=189.
        M.Draw.drawCentered(
          TextureName.Interface, P.BodilyPart.Center + new Vector2(0, 0) + Offset - Origin,
          new Rectangle(P.Log.IconId * 63, 349, 63, 49), TextureColor, Rotation, Scale, Layer);
      }
    }

    public void fadeIn(int duration)
    {
      // A duration of -1 makes the bubble permanent, and update then never counts it down.
      // IsPermanent is never cleared here, so a later fadeIn with a positive duration keeps a
      // bubble that is still permanent.
      if (duration == -1) { IsPermanent = true; DurationLeft = 0; }
      setAlpha(1.0f);
      if (!IsPermanent) DurationLeft = duration;
      Pop.reset();
    }

    public void fadeOut()
    {
      if (Alpha == 1.0f) 
      {
        setAlpha(0.0f);
        DurationLeft = 0;
        IsPermanent = false;
      }
    }

    /// <summary>
    /// Unlike fadeOut, this hides the bubble whatever its current alpha.
    /// </summary>
    public void makeInvisible()
    {
      setAlpha(0.0f);
      DurationLeft = 0;
      IsPermanent = false;
    }

    private void setAlpha(float alpha)
    {
      TextureColor = Util.setAlpha(TextureColor, alpha);
    }
  }
}
