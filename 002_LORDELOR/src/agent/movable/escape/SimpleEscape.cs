/*
 * Moves the parent by the full pending translation unless its collision part reports Collided. A
 * parent without a collision part always moves. When it does not move, NextTranslation is not
 * cleared, so it carries into the next frame.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.movable.escape
{
    public class SimpleEscape : EscapeComponent
    {
        public SimpleEscape(Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
            : base(movable, isBlockedBy, hasGravitation)
        {
        }

        public override void escape(GameTime gameTime)
        {
            if (parent.CollisionablePart != null)
            {
                if (!parent.CollisionablePart.Collided) {
                    updatePosition();
                }
            }
            else
            {
                updatePosition();
            }
        }

        public override EscapeComponent clone(Movable parent)
        {
            // The clone shares the same isBlockedBy delegate instance.
            return new SimpleEscape(parent, isBlockedBy, hasGravitation);
        }
    }
}
