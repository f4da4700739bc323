/*
 * One decoration choice: a source rectangle on a texture and its token count, which DecorationSet
 * reads into its sampling array.
 */
using Microsoft.Xna.Framework;

using LORDELOR.common;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles.decorations
{
    public class DecorationSetEntry
    {
        public Rectangle Source;
        public int Tokens;

        /// <summary>
        /// Arguments are the token count first, then the rectangle's x, y, width and height.
        /// </summary>
        public DecorationSetEntry(int tokens, int sourceX, int sourceY, int sourceWidth, int sourceHeight)
        {
            this.Source = new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight);
            this.Tokens = tokens;
        }

        public DecorationSetEntry(DecorationSetEntry other)
        {
            this.Source = UtilClone.clone(other.Source);
            this.Tokens = other.Tokens;
        }

        /// <summary>
        /// Returns a separate entry with the same rectangle and tokens.
        /// </summary>
        public DecorationSetEntry clone()
        {
            return new DecorationSetEntry(this);
        }
    }
}
