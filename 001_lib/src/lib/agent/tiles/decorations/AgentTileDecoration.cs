/*
 * An agent for a decoration sprite that has two modes. A tile-attached decoration has no set
 * position of its own: VisualTileDecoration.update places it each frame at the tile's
 * bottom-center plus PositionOffset. A background decoration is placed once at a given
 * bottom-center and gets a randomized tint. isObject chooses the texture and draw layer in the
 * visual.
 */
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.tiles.decorations
{
    public class AgentTileDecoration : Agent
    {
        public AgentTile TileRef;
        public Vector2 PositionOffset;

        public bool IsBackgroundDecoration;

        public AgentTileDecoration(bool isObject, AgentTile tileRef, Vector2 positionOffset, Rectangle source)
            : base("", null, new Bodily(0.0f, 0.0f, source.Width, source.Height), null, null, 
            new VisualTileDecoration(isObject, false, source.X, source.Y, source.Width, source.Height), null)
        {
            this.TileRef = tileRef;
            this.PositionOffset = positionOffset;
            this.IsBackgroundDecoration = false;
        }

        /// <summary>
        /// This background form leaves TileRef null, which VisualTileDecoration uses to skip tile
        /// following and sliding.
        /// </summary>
        public AgentTileDecoration(bool isObject, Vector2 bottomCenterPosition, Rectangle source)
            : base("", null, new Bodily(0.0f, 0.0f, source.Width, source.Height), null, null,
            new VisualTileDecoration(isObject, true, source.X, source.Y, source.Width, source.Height), null)
        {
            this.IsBackgroundDecoration = true;
            // The position is set before the tint, and it is never recomputed afterward.
            this.BodilyPart.BottomCenter = bottomCenterPosition;
            ((VisualTileDecoration)this.VisualPart).setRandomBackgroundColor();
        }

        public override string ToString()
        {
            return "Tile Decoration at " + UtilFormat.toString(this.BodilyPart.BottomCenter.Y);
        }
    }
}
