/*
 * Base component for a Movable holder: update does nothing, and clone makes a new base component
 * that shares the same holder.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers;

namespace LORDELOR.agent.movable
{
    public class MovableComponent
    {
        protected internal Movable holder;

        public MovableComponent(Movable holder)
        {
            this.holder = holder;
        }

        public virtual void update(GameTime gameTime)
        {
        }
        
        /// <summary>
        /// A subclass that does not override this clones into a plain MovableComponent and loses
        /// its own type.
        /// </summary>
        public virtual MovableComponent clone()
        {
            return new MovableComponent(holder);
        }
    }
}
