/*
 * Holds a board tile's logic: where it sits relative to the board, mouse hover and click handling,
 * selection toggling and how strongly darkness hides its item. The constructor fixes a grid offset
 * and creates the tile's item and two input bindings with empty regions. Each update repositions
 * the tile, refreshes the item, moves both input regions over the tile's current bounds, animates
 * the hover effect when hover changes and flips IsSelected on a click. setPosition also derives
 * DarknessAlphaFactor, which VisualTile passes on to the darkness bubbles.
 */
using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;
using static LORDELOR.managers.Manager2D;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.items;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles
{
    public class LogicalTile : Logical
    {
        /// <summary>
        /// Owning tile agent, cast from the base Parent.
        /// </summary>
        public AgentTile P
        {
            get { return (AgentTile)this.Parent; }
        }

        public AgentBoard BoardAgent;
        public Tile Reference;

        public AgentItem Item;

        public PlayerInput InputClick;
        public PlayerInput InputHover;
        public bool WasHovering;
        public Vector2 PositionOffset;

        /// <summary>
        /// Distance from the cursor to this tile's item center, refreshed in setPosition.
        /// </summary>
        public float CursorDistance;
        /// <summary>
        /// At 0 the item is fully visible; at 1 darkness hides it fully.
        /// </summary>
        public float DarknessAlphaFactor;

        public LogicalTile(AgentBoard boardAgent, Tile reference)
        {
            this.BoardAgent = boardAgent;
            this.Reference = reference;

            // Columns are centered on the board: with BoundsX 5 and a spacing of 100, IndexX 0, 2
            // and 4 map to -200, 0 and 200. Rows subtract half of BoundsY spacings and add
            // TileCenteringOffsetY, and the result is rounded.
            this.PositionOffset = UtilMath.round(
                new Vector2((this.Reference.IndexX * M.Params.getTileToTileDistance().X) - ((this.BoardAgent.Log.Reference.BoundsX - 1) * M.Params.getTileToTileDistance().X / 2.0f),
                (this.Reference.IndexY * M.Params.getTileToTileDistance().Y) - (this.BoardAgent.Log.Reference.BoundsY * M.Params.getTileToTileDistance().Y / 2.0f) 
                + M.Params.TileCenteringOffsetY));

            this.Item = new AgentItem(this);

            // Both inputs start with an empty region; update replaces it every frame with the
            // tile's padded bounds.
            this.InputClick = new PlayerInput("click_tile", 0,
                null, null,
                new InputMouse(PlayerInput.UsePressLock.IsPressLocked, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.LeftClick),
                null, null, true);
            this.InputHover = new PlayerInput("hover_tile", 0,
                null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.Hover),
                null, null, true);
            this.CursorDistance = float.MaxValue;

            this.WasHovering = false;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            this.setPosition();
            this.Item.update(gameTime);

            this.InputClick.Blocked = !M.Gui.IsIngameInteractionAllowed;
            // Padding A is taken off the top and B off the left, and C and D are added to the
            // bottom and right of the tile's box.
            this.InputClick.updateAreaData(new RegionBox((int)this.P.BodilyPart.Position.X - M.Params.TileClickRegionPadding.B, (int)this.P.BodilyPart.Position.Y - M.Params.TileClickRegionPadding.A, this.P.BodilyPart.Size.X + M.Params.TileClickRegionPadding.B + M.Params.TileClickRegionPadding.D, this.P.BodilyPart.Size.Y + M.Params.TileClickRegionPadding.A + M.Params.TileClickRegionPadding.C));
            this.InputHover.Blocked = !M.Gui.IsIngameInteractionAllowed;
            // Hover tests the same padded box, through a clone of the click area.
            this.InputHover.updateAreaData(this.InputClick.InputMouse.Area.clone());
            this.InputClick.update(gameTime);
            // The hover state is captured before the hover input updates, so the check below fires
            // only on the frame the cursor enters or leaves.
            this.WasHovering = this.InputHover.IsActive;
            this.InputHover.update(gameTime);

            if (this.WasHovering != this.InputHover.IsActive)
            {
                // Swap when the Hover animation does not yet face the new state, otherwise reset
                // it; entering uses a progress factor of 1.0 and leaving 0.25.
                if ((this.InputHover.IsActive && !this.P.Vis.Hover.IsSwapped)
                    || (!this.InputHover.IsActive && this.P.Vis.Hover.IsSwapped))
                {
                    this.P.Vis.Hover.swap(true, true);
                }
                else
                {
                    this.P.Vis.Hover.reset(true);
                }
                this.P.Vis.Hover.ProgressFactor = this.InputHover.IsActive ? 1.0f : 0.25f;
            }

            // A click flips selection only when no GUI interaction is open and the session is not
            // locked.
            if (this.InputClick.IsActive && !M.Gui.HasInteraction && !M.Gui.LockSessionInteraction)
            {
                this.Reference.IsSelected = !this.Reference.IsSelected;
            }
        }

        public void setPosition()
        {
            // The tile center follows the board center, so moving the board moves every tile with
            // it.
            this.P.BodilyPart.Center = this.BoardAgent.BodilyPart.Center + this.PositionOffset;

            // The item is looked up through the board's tile list by this tile's ID.
            CursorDistance = (M.Gui.CursorPosition - M.Map.Board.Tiles.Tiles[this.Reference.ID].Log.Item.BodilyPart.Center).Length();
            DarknessAlphaFactor = 0.0f;
            // With the mouse, darkness fades as the cursor nears. With a threshold of 100, a
            // distance of 25 gives a factor of 0.25 and item alpha 0.75, while at or beyond the
            // threshold the item is hidden. Selected tiles and tiles without darkness stay at 0.
            if (M.Input.IsMousePrimaryUse)
            {
                if (this.P.Log.Reference.IsSelected)
                {
                    DarknessAlphaFactor = 0.0f;
                }
                else if (this.Reference.HasDarkness)
                {
                    if (CursorDistance > M.Params.DarknessCursorThreshold)
                    {
                        DarknessAlphaFactor = 1.0f;
                    }
                    else
                    {
                        DarknessAlphaFactor = CursorDistance / M.Params.DarknessCursorThreshold;
                    }
                }
            }
            else
            {
                // With a gamepad there is no fade: the selected or gamepad-focused tile shows its
                // item, and other dark tiles hide it fully.
                if (this.P.Log.Reference.IsSelected || M.Game.State.Board.GamepadSelectedTileId == this.P.Log.Reference.ID)
                {
                    DarknessAlphaFactor = 0.0f;
                }
                else if (this.Reference.HasDarkness)
                {
                    DarknessAlphaFactor = 1.0f;
                }
            }
            this.Item.Vis.TextureColor = Util.setAlpha(this.Item.Vis.TextureColor, 1.0f - DarknessAlphaFactor);
        }
    }
}
