#region Using Directives

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;

#endregion

namespace LORDELOR.managers.input.regions
{
    /// <summary>
    /// Base for hit-test shapes. Position and size are read through the abstract getters, so each
    /// subclass defines its own bounds.
    /// </summary>
    public abstract class Region
    {
        public Vector2 TopLeftPosition
        {
            get { return getTopLeftPosition(); }
        }

        public Vector2 CenterPosition
        {
            get { return getCenterPosition(); }
        }

        public Point Size
        {
            get { return getSize(); }
        }

        protected abstract Vector2 getTopLeftPosition();
        protected abstract Vector2 getCenterPosition();
        protected abstract Point getSize();

        /// <summary>
        /// Checks whether a certain position is in this region, observed from the local coordinate system. For example, a RectangleRegion is said to be between points [ox..(ox+width),oy..(oy+height)] where (o) is equal to (0,0) of that object
        /// </summary>
        /// <param name="position">The position to observe in the local coordinate system</param>
        /// <returns>Boolean value indicating whether a point is inside a Region</returns>
        public abstract bool IsInRegion(Vector2 position);

        protected Region()
        {
        }

        public virtual void updatePositionInformation(Vector2 position)
        {
        }

        public virtual void move(Vector2 offset)
        {

        }

        /// <summary>
        /// The argument is boxed, and each subclass unboxes it to its own type, so passing the
        /// wrong type throws InvalidCastException.
        /// </summary>
        public virtual void grow(object offset)
        {

        }

        /// <summary>
        /// Top-left is truncated toward zero, so fractional positions lose their fraction here.
        /// </summary>
        public Rectangle toRectangle()
        {
            return new Rectangle((int)TopLeftPosition.X, (int)TopLeftPosition.Y, Size.X, Size.Y);
        }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        public virtual Region clone()
        {
            return null;
        }
    }
}
