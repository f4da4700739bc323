/*
 * Provides a Part with virtual hooks for update, on-screen update, draw and collision
 * notification. All of them do nothing here, so subclasses override the ones they need.
 */
using LORDELOR.agent.collision;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    public class Logical : Part
    {
        public Logical() : base(typeof(Logical).ToString())
        {

        }

        /// <summary>
        /// The other instance's data is not read.
        /// </summary>
        public Logical(Logical other) : base(typeof(Logical).ToString())
        {

        }

        public virtual void update(GameTime gameTime)
        {

        }

        public virtual void updateOnScreen(GameTime gameTime)
        {

        }

        public virtual void draw(GameTime gameTime)
        {

        }

        public virtual Logical clone()
        {
            return new Logical(this);
        }

        public virtual void notifyCollision(CollisionResult c)
        {

        }
    }
}
