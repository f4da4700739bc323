using Microsoft.Xna.Framework;

using LORDELOR.common;
using LORDELOR.managers.gui.text;

namespace LORDELOR.managers.gui.text
{
    public class TextBackground
    {
        public TextBlock BlockReference; // allows different backgrounds in the same block
        public Point4 Padding; // inner padding for text (only in one block), positive values!
        public Color Colour; // colour for the complete background of the block

        // protected constructors, only use in specialized classes!
        protected TextBackground()
        {
            Padding = new Point4(0, 0, 0, 0);
            Colour = Color.White;
        }
        protected TextBackground(Point4 padding, Color color)
        {
            this.Padding = padding;
            Colour = color;
        }
        protected TextBackground(TextBackground other)
        {
            // The block reference stays shared with the original, while padding and colour below
            // are cloned, so changing them on the copy leaves the original untouched.
            BlockReference = other.BlockReference;
            Padding = other.Padding.clone();
            Colour = UtilClone.clone(other.Colour);
        }

        // overwrite if background needs to be initialized (will be done automatically)
        public virtual void initialize()
        {
            return;
        }
        // overwrite to animate/impact the background
        public virtual void update(GameTime gameTime)
        {
            return;
        }
        // overwrite to draw something behind text in block
        public virtual void draw(GameTime gameTime)
        {
            return;
        }
        // overwrite
        public virtual TextBackground clone()
        {
            // Subclasses must override this, or their copies come back as a plain TextBackground
            // without their own state.
            return new TextBackground(this);
        }
    }
}
