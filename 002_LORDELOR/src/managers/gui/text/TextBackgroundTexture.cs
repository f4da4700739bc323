/*
 * Draws one fixed region of a texture behind a TextBlock, anchored at the top-left of the block's
 * padded area. The region is drawn at its own size, so it neither stretches nor tiles to fit the
 * text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR;
using LORDELOR.managers.gui.text.parsecommands;

namespace LORDELOR.managers.gui.text {
    public class TextBackgroundTexture : TextBackground {
        public int TextureId;
        public Rectangle Source;

        public TextBackgroundTexture() : base() {
        }
        public TextBackgroundTexture(Point4 padding, object textureId, Rectangle source) : base(padding, Color.White) {
            // The id arrives as object and is unboxed, so anything other than a boxed int throws
            // InvalidCastException.
            TextureId = (int)textureId;
            Source = source;
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        public TextBackgroundTexture(TextBackgroundTexture other) : base(other) {
            TextureId = other.TextureId;
            Source = UtilClone.clone(other.Source);
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);
        }
        public override void draw(GameTime gameTime) {
            base.draw(gameTime);

            // Only the left and top padding (D and A) are used, and the image is drawn at scale
            // one.
            Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.get(TextureId), BlockReference.Position + new Vector2(-Padding.D, -Padding.A), Source, Colour, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, BlockReference.Layer);
        }

        /// <summary>
        /// <strong>Creates a copy of the text background.</strong>
        /// </summary>
        public override TextBackground clone() {
            return new TextBackgroundTexture(this);
        }
    }
}
