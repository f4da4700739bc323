/*
 * Keeps an item agent pinned to the tile it belongs to. Each update recomputes the item's center
 * from the tile center, fixed parameter offsets and the visual's juice, flow and shake curves. The
 * exception is while the item is travelling, when MovableItem steers it instead.
 */
using BrushwoodBuddies.lib.agent.tiles;
using BrushwoodBuddies.lib.managers;
using LORDELOR.agent;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.items
{
    public class LogicalItem : Logical
    {
        /// <summary>
        /// The tile this item sits on. Its agent's center is the anchor for positioning.
        /// </summary>
        public LogicalTile TileReference;

        #region derived properties

        public AgentItem P
        {
            get { return (AgentItem)Parent; }
        }

        #endregion

        public LogicalItem(LogicalTile tileReference)
        {
            TileReference = tileReference;
        }

        #region cycle methods

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // Only correct tile position if item is not in travel movement.
            if (!P.Mov.IsInTravelMovement)
            {
                setPosition();
            }
        }

        #endregion

        public void setPosition()
        {
            // Flow and Shake are scaled by their parameters. For example, Flow at 1 adds the full
            // ItemFlowOffsetY and Flow at 0 adds nothing.
            P.BodilyPart.Center = TileReference.P.BodilyPart.Center
                + new Vector2(
                    0,
                    M.Params.TileCenteringOffsetY + M.Params.ItemOffsetY)
                + P.Vis.Juice.Offset
                + new Vector2(0,
                    P.Vis.Flow.Current * M.Params.ItemFlowOffsetY
                    + P.Vis.Shake.Current * M.Params.ItemDiscardShakeOffsetY);
        }
    }
}
