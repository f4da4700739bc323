using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    /// <summary>
    /// The body of an interface element, given by its screen rectangle.
    /// </summary>
    public class BodilyInterface : Bodily
    {
        public BodilyInterface(Rectangle body) : base(body.X, body.Y, body.Width, body.Height) { }
        public BodilyInterface(float x, float y, int width, int height) : base(x, y, width, height) { }
    }
}
