/*
 * Creates an item agent on a tile with a 50×50 body and builds its own movable, visual and logical
 * parts. The logical part keeps the tile reference that positions the item.
 */
using BrushwoodBuddies.lib.agent.tiles;
using LORDELOR.agent;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.agent.items
{
    public class AgentItem : Agent
    {
        public LogicalItem Log
        {
            get { return (LogicalItem)LogicalPart; }
        }

        public MovableItem Mov
        {
            get { return (MovableItem)MovablePart; }
        }

        public VisualItem Vis
        {
            get { return (VisualItem)VisualPart; }
        }

        public AgentItem(
            LogicalTile logicalTile)
            : base(
            "item",
            null,
            new Bodily(
                0, 0, 50, 50),
            null,
            new MovableItem(),
            new VisualItem(),
            new LogicalItem(logicalTile)
        )
        {}

        public override string ToString()
        {
            // Reports only the Y of the bottom center.
            return "Item at " + UtilFormat.toString(BodilyPart.BottomCenter.Y);
        }
    }
}
