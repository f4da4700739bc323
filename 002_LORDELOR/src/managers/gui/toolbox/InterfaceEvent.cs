/*
 * Base for interface events tied to a region: it holds the hit region, a screen-relation flag and
 * the visual. update does nothing, and move and position updates shift only the region.
 */
using Microsoft.Xna.Framework;

using LORDELOR.managers.input.regions;
using LORDELOR.agent;


namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceEvent
    {
        public Region Region;
        protected bool screenRelated;
        protected Visual visual;

        protected InterfaceEvent(Visual visual)
        {
            this.visual = visual;
        }


        public virtual void update(GameTime gameTime)
        {
            return;
        }
        public virtual void updatePositionInformation(Vector2 position)
        {
            Region.updatePositionInformation(position);
        }
        public virtual void move(Vector2 offset)
        {
            Region.move(offset);
        }
    }
}
