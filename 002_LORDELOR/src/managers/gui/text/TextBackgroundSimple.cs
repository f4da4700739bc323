/*
 * Fills a plain coloured rectangle behind a TextBlock. In normal mode it covers the block's padded
 * area; in fixed mode it uses a fixed screen position and size that ignore the block's position
 * and padding. The rectangle is the draw manager's WhitePixel texture, scaled by the box size,
 * tinted with Colour and drawn on the block's layer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR;

namespace LORDELOR.managers.gui.text {
    public class TextBackgroundSimple : TextBackground {
        public bool IsFixed;
        public Vector2 FixedPosition;
        public Point FixedSize;

        public TextBackgroundSimple() : base() {
            IsFixed = false;
            FixedPosition = Vector2.Zero;
            FixedSize = Point.Zero;
        }
        public TextBackgroundSimple(Point4 padding, Color colour) : base(padding, colour) {
            IsFixed = false;
            FixedPosition = Vector2.Zero;
            FixedSize = Point.Zero;
        }
        /// <summary>
        /// Fixed mode passes zero padding to the base class, since the fixed rectangle never reads
        /// padding.
        /// </summary>
        public TextBackgroundSimple(Point fixedSize, Vector2 fixedPosition, Color colour) : base(Point4.Zero, colour) {
            IsFixed = true;
            FixedPosition = fixedPosition;
            FixedSize = fixedSize;
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        public TextBackgroundSimple(TextBackgroundSimple other) : base(other) {
            IsFixed = other.IsFixed;
            FixedPosition = other.FixedPosition;
            FixedSize = other.FixedSize;
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);
        }
        public override void draw(GameTime gameTime) {
            base.draw(gameTime);

            if (IsFixed) {
                // The texture is scaled by FixedSize, with rotation and origin left at zero.
                Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel, FixedPosition, null, Colour, 0, Vector2.Zero, new Vector2(FixedSize.X, FixedSize.Y), SpriteEffects.None, BlockReference.Layer);
            } else {
                // Uses the same padded box as the 3x3 background: offset by left padding D and top
                // padding A, and enlarged by B plus D and A plus C. Unlike the 3x3 background, the
                // position is not rounded here.
                Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel, BlockReference.Position + new Vector2(-Padding.D, -Padding.A), null, Colour, 0, Vector2.Zero, new Vector2(BlockReference.UsedSize.X + Padding.B + Padding.D, BlockReference.UsedSize.Y + Padding.A + Padding.C), SpriteEffects.None, BlockReference.Layer);
            }
        }

        /// <summary>
        /// <strong>Creates a copy of the text background.</strong>
        /// </summary>
        public override TextBackground clone() {
            return new TextBackgroundSimple(this);
        }
    }
}
