using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.managers.gui.text.codes;

namespace LORDELOR.managers.gui.text.textelements
{
    /// <summary>
    /// One piece of a <see cref="TextLine"/> in one style; the codes enclosing it set its looks.
    /// </summary>
    public abstract class TextElement
    {
        public TextParser ParserReference;
        public TextLine LineReference;

        /// <summary>
        /// The codes enclosing the element, kept to write it back as a text.
        /// </summary>
        public List<Code> Codes;
        public string EncodedText;

        public Vector2 Size;
        /// <summary>
        /// The size the element takes in its line: scaled where the scale code says so.
        /// </summary>
        public Vector2 ScaledSize;
        public Vector2 Position;
        public Vector2 AlignOffset;

        public Vector2 Scale;
        public bool ScaleAffectsElementWidth;
        public bool ScaleAffectsLineHeight;
        public float Rotation;
        public SpriteEffects Effects;
        public Point4 Padding;
        /// <summary>
        /// Padding of the whole line (null unless a linepadding code sets it).
        /// </summary>
        public Point4 LinePadding;
        public CodeAlignment.Alignment Align;
        public int HandleId;

        protected Color colour;
        public bool UseCustomColor;
        /// <summary>
        /// Setting a colour makes the element use it instead of the block's foreground colour.
        /// </summary>
        public Color Colour
        {
            get { return colour; }
            set { colour = value; UseCustomColor = true; }
        }

        protected TextElement(TextParser parserReference)
        {
            ParserReference = parserReference;
            Codes = new List<Code>();
            EncodedText = "";
            Scale = Vector2.One;
            Padding = Point4.Zero;
            HandleId = -1;
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        protected TextElement(TextElement other)
        {
            ParserReference = other.ParserReference;
            LineReference = other.LineReference;
            Codes = other.Codes.Select(c => c.clone()).ToList();
            EncodedText = other.EncodedText;
            Size = other.Size;
            ScaledSize = other.ScaledSize;
            Position = other.Position;
            AlignOffset = other.AlignOffset;
            Scale = other.Scale;
            ScaleAffectsElementWidth = other.ScaleAffectsElementWidth;
            ScaleAffectsLineHeight = other.ScaleAffectsLineHeight;
            Rotation = other.Rotation;
            Effects = other.Effects;
            Padding = other.Padding.clone();
            LinePadding = other.LinePadding == null ? null : other.LinePadding.clone();
            Align = other.Align;
            HandleId = other.HandleId;
            colour = other.colour;
            UseCustomColor = other.UseCustomColor;
        }

        protected abstract void setSize();

        /// <summary>
        /// Measures the element without changing its line.
        /// </summary>
        public void setSizeIgnoringLine()
        {
            setSize();
        }

        /// <summary>
        /// Moves the element in its block's width as its alignment says.
        /// </summary>
        public void updateAlignmentOffset()
        {
            float free = LineReference.BlockReference.UsedSize.X - LineReference.Size.X;
            AlignOffset = new Vector2(Align == CodeAlignment.Alignment.Center ? free / 2 : (Align == CodeAlignment.Alignment.Right ? free : 0), 0);
        }

        internal virtual void update(GameTime gameTime)
        {
        }

        internal virtual void draw(GameTime gameTime, float maxValidWidth)
        {
        }

        internal virtual void interpretCodes(List<Code> codes, string text)
        {
            Codes = codes;
            EncodedText = text;
            foreach (Code code in codes)
            {
                code.apply(this);
            }
        }

        /// <summary>
        /// The element in pieces that may go to different lines (word wrap).
        /// </summary>
        public virtual List<TextElement> split()
        {
            return new List<TextElement> { this };
        }
        /// <summary>
        /// The element in pieces no wider than the width.
        /// </summary>
        public virtual List<TextElement> split(int width)
        {
            return split();
        }

        /// <summary>
        /// Writes the element's scale (which <see cref="TextBlock.overwriteScale"/> changes) back into its codes.
        /// </summary>
        public void transferChangesToCode()
        {
            CodeScale code = Codes.OfType<CodeScale>().FirstOrDefault();
            if (code == null)
            {
                code = new CodeScale();
                Codes.Insert(0, code);
            }
            code.Scale = Scale;
            code.AffectsElementWidth = ScaleAffectsElementWidth;
            code.AffectsLineHeight = ScaleAffectsLineHeight;
        }

        /// <summary>
        /// The element written back as a text enclosed by its codes.
        /// </summary>
        public string recreateText()
        {
            string text = EncodedText;
            for (int i = Codes.Count - 1; i >= 0; i--)
            {
                text = Codes[i].getString(text);
            }
            return text;
        }

        public abstract TextElement clone();
    }
}
