/*
 * Measures a string with a font once, at construction, and keeps the size and its centre so
 * callers can place or align the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;

namespace LORDELOR.common
{
    public class TextFontDescriptor
    {
        public SpriteFont Font;
        public string Text;
        /// <summary>
        /// Bounds and Origin are not recomputed if Font or Text change later.
        /// </summary>
        public Vector2 Bounds;
        public Vector2 Origin;

        /// <summary>
        /// Edge midpoints in the text's own coordinates: for a 100 by 20 text, LeftCenter is (0,
        /// 10) and RightCenter is (100, 10).
        /// </summary>
        public Vector2 LeftCenter { get { return new Vector2(0, this.Origin.Y); } }
        public Vector2 RightCenter { get { return new Vector2(this.Bounds.X, this.Origin.Y); } }
        public Vector2 TopCenter { get { return new Vector2(this.Origin.X, 0); } }
        public Vector2 BottomCenter { get { return new Vector2(this.Origin.X, this.Bounds.Y); } }

        public TextFontDescriptor(int fontId, string text) {
            this.Font = Manager2D.DrawManager.Fonts.get(fontId);
            this.Text = text;
            this.Bounds = UtilText.measure(this.Font, text);
            this.Origin = UtilMath.half(this.Bounds);
        }
        public TextFontDescriptor(SpriteFont font, string text) {
            this.Font = font;
            this.Text = text;
            this.Bounds = UtilText.measure(font, text);
            this.Origin = UtilMath.half(this.Bounds);
        }


    }
}
