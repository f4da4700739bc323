/*
 * Describes how a particle is drawn: texture, source area, pixel size, centre origin and optional
 * animation frames; size and origin are fixed when the type is built.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle
{
    public class ParticleType
    {
        public int TextureId;
        public Rectangle? Source;
        public Vector2 Origin;
        private Point size;
        public bool IsAnimated;
        public int AnimationFrameCount;
        public int[] AnimationFrameSpeeds;

        public Point Size
        {
            get
            {
                return size;
            }
        }

        public ParticleType(object textureId, Rectangle? source)
        {
            init(textureId, source, 0, null);
        }
        public ParticleType(object textureId, Rectangle? source, int frameCount, int[] frameSpeeds)
        {
            init(textureId, source, frameCount, frameSpeeds);
        }

        private void init(object textureId, Rectangle? source, int frameCount, int[] frameSpeeds)
        {
            TextureId = (int)textureId;
            Source = source;
            // A source rectangle decides the size; without one the whole texture's width and
            // height are used.
            if (source.HasValue)
            {
                size = new Point(source.Value.Width, source.Value.Height);
            }
            else
            {
                var tex = Manager2D.DrawManager.Textures.get(textureId);
                size = new Point(tex.Width, tex.Height);
            }
            // Origin is the centre, e.g. a 32x16 source gives (16, 8).
            Origin = new Vector2(size.X / 2f, size.Y / 2f);
            // A frame count of zero or below marks the type as not animated.
            IsAnimated = frameCount > 0;
            AnimationFrameCount = frameCount;
            AnimationFrameSpeeds = frameSpeeds;
        }

        public ParticleType clone()
        {
            Rectangle? newSource = null;
            if (Source.HasValue)
            {
                var oldSource = Source.Value;
                newSource = new Rectangle(oldSource.X, oldSource.Y, oldSource.Width, oldSource.Height);
            }
            // The same frame speed array reference is handed on, so both types share it.
            return new ParticleType(TextureId, newSource, AnimationFrameCount, AnimationFrameSpeeds);
        }
    }
}
