/*
 * An axis-aligned rectangle region stored as an integer Rectangle. Every constructor, move and
 * grow truncates float input to int before storing it. Hit tests compare float positions against
 * the box with all four edges inclusive. updatePositionInformation places the top-left corner, and
 * clone returns a separate box with the same values.
 */
#region Using Directives

using Microsoft.Xna.Framework;

#endregion

namespace LORDELOR.managers.input.regions
{
    public class RegionBox : Region
    {
        /// <summary>
        /// Gets the position of the RectangleRegion. The position is the upper left corner of the rectangle.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return new Vector2(X, Y);
            }
        }

        /// <summary>
        /// Gets the position of the left side of the RectangleRegion.
        /// </summary>
        public float X
        {
            get
            {
                return Box.X;
            }
        }

        /// <summary>
        /// Gets the position of the upper side of the RectangleRegion.
        /// </summary>
        public float Y
        {
            get
            {
                return Box.Y;
            }
        }

        /// <summary>
        /// Gets the width of the RectangleRegion.
        /// </summary>
        public int Width
        {
            get
            {
                return Box.Width;
            }
        }

        /// <summary>
        /// Gets the height of the RectangleRegion.
        /// </summary>
        public int Height
        {
            get
            {
                return Box.Height;
            }
        }

        public Rectangle Box;

        #region Initialization

        public RegionBox(Rectangle box)
        {
            Box = box;
        }
        
        /// <summary>
        /// The (int) casts truncate toward zero: (2.7, -1.5) becomes (2, -1).
        /// </summary>
        public RegionBox(float x, float y, float width, float height)
        {
            Box = new Rectangle((int)x, (int)y, (int)width, (int)height);
        }

        public RegionBox(int x, int y, int width, int height)
        {
            Box = new Rectangle(x, y, width, height);
        }

        public RegionBox(Vector2 position, Point size)
        {
            Box = new Rectangle((int)position.X, (int)position.Y, size.X, size.Y);
        }
        #endregion

        #region Methods

        protected override Vector2 getTopLeftPosition()
        {
            return new Vector2(Box.X, Box.Y);
        }

        protected override Vector2 getCenterPosition()
        {
            // Float division keeps half pixels: a box at X = 10 with width 5 has its center at X =
            // 12.5.
            return new Vector2(Box.X + Box.Width / 2f, Box.Y + Box.Height / 2f);
        }

        protected override Point getSize()
        {
            return new Point(Box.Width, Box.Height);
        }

        public override bool IsInRegion(Vector2 position)
        {
            // Both edges are inclusive, so a box at X = 10 with width 20 accepts X from 10 through
            // 30.
            return position.X >= Box.X && position.X <= Box.X + Box.Width && position.Y >= Box.Y && position.Y <= Box.Y + Box.Height;
        }

        #endregion

        #region Static Methods

        public static RegionBox rectangleToRegion(Rectangle rectangle)
        {
            return new RegionBox(rectangle);
        }
        #endregion

        public override void updatePositionInformation(Vector2 position)
        {
            // Width and height are kept; only the top-left corner moves to the truncated position.
            Box = new Rectangle((int)position.X, (int)position.Y, Box.Width, Box.Height);
        }

        public override void move(Vector2 offset)
        {
            // Each offset component is truncated on its own, so an offset of (0.9, -0.9) does not
            // move the box.
            Box = new Rectangle(Box.X + (int)offset.X, Box.Y + (int)offset.Y, Box.Width, Box.Height);
        }

        public override void grow(object offset)
        {
            // The argument must be a boxed Point, or the unboxing cast throws
            // InvalidCastException; negative components shrink the box.
            Point o = (Point)offset;
            Box = new Rectangle(Box.X, Box.Y, Box.Width + o.X, Box.Height + o.Y);
        }

        public override Region clone()
        {
            return new RegionBox(new Vector2(Box.X, Box.Y), new Point(Box.Width, Box.Height));
        }
    }
}
