/*
 * Represents a board tile as an agent built from a tile-sized bodily part at 0,0 and tile-specific
 * movable, visual and logical parts. The logical part is tied to the board agent and tile given to
 * the constructor, and the three properties below hand those parts back under their tile types.
 */
using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.agent;

namespace BrushwoodBuddies.lib.agent.tiles {
    public class AgentTile : Agent {
        /// <summary>
        /// Casts the base part back to the tile type the constructor created it with.
        /// </summary>
        public LogicalTile Log {
            get {
                return (LogicalTile)LogicalPart;
            }
        }
        public MovableTile Mov {
            get {
                return (MovableTile)MovablePart;
            }
        }
        public VisualTile Vis {
            get {
                return (VisualTile)VisualPart;
            }
        }

        public AgentTile(AgentBoard boardAgent, Tile reference) : base("tile", null, new Bodily(0, 0, M.Params.TileBaseSource.Width, M.Params.TileBaseSource.Height), null, new MovableTile(), new VisualTile(), new LogicalTile(boardAgent, reference)) {
        }
    }
}
