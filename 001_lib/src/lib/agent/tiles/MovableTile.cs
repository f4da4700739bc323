/*
 * Empty movement component for tiles that adds nothing to Movable.
 */
using LORDELOR.agent;

using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles
{
    public class MovableTile : Movable
    {
        public MovableTile()
        {

        }
    }
}
