/*
 * Shows a bubble sprite beside an agent and tracks mouse hover and left-click over it. On
 * initialize, the bubble type picks a sprite frame and offset, the parent's body is sized to that
 * frame, and the bubble is centred on the agent. Two mouse inputs are then built over that box.
 * Each update polls both inputs, then moves the bubble and its hit regions to follow the agent.
 */
using BrushwoodBuddies.lib.managers;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using System;

namespace BrushwoodBuddies.lib.agent.bubbles
{
  public class LogicalBubble : Logical
  {
    public enum BubbleType
    {
      Travel, Heart, Icon
    }

    public static BubbleType[] BubbleTypes = (BubbleType[])Enum.GetValues(typeof(BubbleType));
    
    public BubbleType Type;

    public bool IsItemIcon;
    public int IconId;
    public int ItemIconTextureId;
    public Rectangle ItemIconSource;

    public Agent AgentRef;
    public Vector2 PositionOffset;

    public PlayerInput InputHover;
    public PlayerInput InputClick;

    /// <summary>
    /// Casts Parent on every access, so the parent must be an AgentBubble before initialize or
    /// update runs.
    /// </summary>
    public AgentBubble P { get { return (AgentBubble) Parent; } }

    public LogicalBubble(BubbleType type, Agent agentRef, bool isItemIcon, int iconId)
    {
      Type = type;
      AgentRef = agentRef;
      IsItemIcon = isItemIcon;
      IconId = iconId;
      // Both lookups run whatever IsItemIcon is, so IconId must be a valid ItemsByType key for
      // every bubble type.
      ItemIconTextureId = M.Game.Items.ItemsByType[IconId].getTextureId();
      ItemIconSource = M.Game.Items.ItemsByType[IconId].getSource();
    }

    public override void initialize()
    {
      base.initialize();

      PositionOffset = Vector2.Zero;

      switch (Type)
      {
        case BubbleType.Travel:
          // Travel uses the 63x49 frame just right of the Icon frame: x = 9 + 63 = 72, y = 300.
          P.Vis.Source = new Rectangle(9 + 63, 5 * 60, 63, 49);
          PositionOffset = new Vector2(80,10);
          break;
        case BubbleType.Heart:
          P.Vis.Source = new Rectangle(135, 300, 38, 42);
          PositionOffset = new Vector2(0,0);
          break;
        case BubbleType.Icon:
          P.Vis.Source = new Rectangle(9, 5 * 60, 63, 49);
          PositionOffset = new Vector2(0, 0);
          break;
      }

      // Body size comes from the chosen frame, so the hit boxes below match the drawn sprite.
      P.BodilyPart.Size = new Point(P.Vis.Source.Value.Width, P.Vis.Source.Value.Height);
      
      // Must run before the regions are built, because they copy the body's current position.
      setPosition();

      InputHover = new PlayerInput( 
        "bubble_hover",
        0,
        null, null, 
        new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock,
        new RegionBox((int)P.BodilyPart.Position.X, (int)P.BodilyPart.Position.Y, P.BodilyPart.Size.X, P.BodilyPart.Size.Y), true,
        InputMouse.MouseEvent.Hover));

      InputClick = new PlayerInput(
        "bubble_click",
        0,
        null, null, 
        new InputMouse(PlayerInput.UsePressLock.IsPressLocked, 
        new RegionBox((int)P.BodilyPart.Position.X, (int)P.BodilyPart.Position.Y, P.BodilyPart.Size.X, P.BodilyPart.Size.Y), true,
        InputMouse.MouseEvent.LeftClick));
    }

    public override void update(GameTime gameTime)
    {
      base.update(gameTime);
      
      InputHover.update(gameTime);
      InputClick.update(gameTime);

      // Inputs are polled before repositioning, so each frame's hit test uses the previous frame's
      // region.
      setPosition();
      InputHover.InputMouse.Area.updatePositionInformation(P.BodilyPart.Position);
      InputClick.InputMouse.Area.updatePositionInformation(P.BodilyPart.Position);
    }

    public void setPosition()
    {
      // For Travel, the bubble's centre sits 80 right of and 10 below the agent's centre.
      P.BodilyPart.Center = AgentRef.BodilyPart.Center + PositionOffset;
    }
  }
}
