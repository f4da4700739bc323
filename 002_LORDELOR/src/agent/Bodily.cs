using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    /// <summary>
    /// The body of an agent: its position (top left corner) and its size.
    /// </summary>
    public class Bodily : Part
    {
        public Vector2 Position;
        public Point Size;

        public Bodily() : this(Vector2.Zero, Point.Zero) { }
        public Bodily(float x, float y, int width, int height) : this(new Vector2(x, y), new Point(width, height)) { }
        public Bodily(Vector2 position, Point size) : base(typeof(Bodily).ToString())
        {
            Position = position;
            Size = size;
        }

        public Vector2 HalfSize
        {
            get { return new Vector2(Size.X / 2f, Size.Y / 2f); }
        }

        public Vector2 Center
        {
            get { return Position + HalfSize; }
            set { Position = value - HalfSize; }
        }

        public Vector2 BottomCenter
        {
            get { return Position + new Vector2(Size.X / 2f, Size.Y); }
            set { Position = value - new Vector2(Size.X / 2f, Size.Y); }
        }

        public Rectangle Body
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, Size.X, Size.Y); }
        }
    }
}
