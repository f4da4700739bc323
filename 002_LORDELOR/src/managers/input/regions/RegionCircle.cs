/*
 * A circular region given by a center and radius. IsInRegion accepts points at a distance up to
 * and including the radius. move shifts the center through updatePositionInformation, and grow
 * adds a boxed float to the radius.
 */
#region Using Directives

using Microsoft.Xna.Framework;

#endregion

namespace LORDELOR.managers.input.regions
{
    public class RegionCircle : Region
    {
        #region Fields

        private Vector2 center;
        private float radius;

        #endregion

        #region Initialize

        public RegionCircle(Vector2 center, float radius)
        {
            this.center = center;
            this.radius = radius;
        }

        #endregion


        #region Methods

        protected override Vector2 getTopLeftPosition()
        {
            return new Vector2(center.X - radius, center.Y - radius);
        }

        protected override Vector2 getCenterPosition()
        {
            return center;
        }

        protected override Point getSize()
        {
            // The radius is truncated before doubling, so radius 2.6 gives a size of 4, not 5.
            return new Point(2 * (int)radius, 2 * (int)radius);
        }

        public override bool IsInRegion(Vector2 position)
        {
            return (center - position).Length() <= radius;
        }

        public override void updatePositionInformation(Vector2 position)
        {
            center = position;
        }

        public override void move(Vector2 offset)
        {
            updatePositionInformation(center + offset);
        }

        public override void grow(object offset)
        {
            // The argument must be a boxed float; a boxed int or double makes the unboxing cast
            // throw InvalidCastException.
            radius += (float)offset;
        }

        public override Region clone()
        {
            return new RegionCircle(new Vector2(center.X, center.Y), radius);
        }
        #endregion
    }
}
