using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.managers.gui.text.textelements
{
    /// <summary>
    /// An inline icon: a texture, or a part of it, standing in the line like a letter.
    /// Without a colour code it is drawn in its own colours.
    /// </summary>
    public class TextElementIcon : TextElement
    {
        public int TextureId;
        public Rectangle? Source;

        public TextElementIcon(TextParser parserReference)
            : base(parserReference)
        {
            colour = Color.White;
        }
        public TextElementIcon(TextElementIcon other)
            : base(other)
        {
            TextureId = other.TextureId;
            Source = other.Source;
        }

        private Rectangle bounds
        {
            get { return Source ?? Manager2D.DrawManager.Textures.get(TextureId).Bounds; }
        }

        protected override void setSize()
        {
            Size = new Vector2(bounds.Width + Padding.B + Padding.D, bounds.Height + Padding.A + Padding.C);
            ScaledSize = new Vector2(Size.X * (ScaleAffectsElementWidth ? Scale.X : 1), Size.Y * (ScaleAffectsLineHeight ? Scale.Y : 1));
        }

        internal override void draw(GameTime gameTime, float maxValidWidth)
        {
            base.draw(gameTime, maxValidWidth);

            TextBlock block = LineReference.BlockReference;
            Vector2 origin = new Vector2(bounds.Width / 2f, bounds.Height / 2f);
            Vector2 start = new Vector2(origin.X + Padding.D, Padding.A) + (block.IsBoxCentered ? -block.UsedHalfSize : Vector2.Zero);
            if (ScaleAffectsElementWidth)
            {
                start = new Vector2(start.X * Scale.X, start.Y);
            }
            Vector2 position = Position + AlignOffset + LineReference.VerticalOrigin + start;
            Color color = Util.setAlpha(colour, colour.A / 255f * block.ForegroundAlpha);

            if (block.HasDrawnBorderForIcons)
            {
                Color borderColor = Util.setAlpha(block.DrawnBorderColor, (int)color.A);
                for (int x = -1; x <= 1; x++)
                {
                    for (int y = -1; y <= 1; y++)
                    {
                        if (x != 0 || y != 0)
                        {
                            Manager2D.DrawManager.draw(TextureId, position + new Vector2(x, y) * block.DrawnBorderSize, Source, borderColor, Rotation, origin, Scale, Effects, block.Layer);
                        }
                    }
                }
            }
            Manager2D.DrawManager.draw(TextureId, position, Source, color, Rotation, origin, Scale, Effects, block.Layer);
        }

        public override TextElement clone()
        {
            return new TextElementIcon(this);
        }
    }
}
