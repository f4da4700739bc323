/*
 * Markup code that sets a text element's horizontal alignment to left, center or right, read from
 * and written back as an align tag.
 */
using System;
using LORDELOR.common;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeAlignment : Code
    {
        public static String Keyword = "align";
        public enum Alignment { Left, Center, Right }

        public Alignment Align;

        public CodeAlignment()
            : base(CodeType.Alignment)
        {
            init(Alignment.Left);
        }
        public CodeAlignment(Alignment align)
            : base(CodeType.Alignment)
        {
            init(align);
        }
        private void init(Alignment align)
        {
            Align = align;
        }
        public CodeAlignment(CodeAlignment other)
            :base(other)
        {
            Align = other.Align;
        }

        public override void apply(textelements.TextElement element)
        {
            element.Align = Align;
        }

        /// <summary>
        /// Matches the value to an Alignment name ignoring case, so "CENTER" and "center" both
        /// work. Values shorter than two characters, or values that fail to parse, fall back to
        /// Left.
        /// </summary>
        public override void applyValue(string value)
        {
            bool success = false;
            if (value.Length >= 2)
            {
                success = Enum.TryParse<Alignment>(value, true, out Align);
            }
            if (!success)
            {
                Align = Alignment.Left;
            }
        }

        public override Code clone()
        {
            return new CodeAlignment(this);
        }

        /// <summary>
        /// Writes the lowercase name, e.g. [align=center], and appends the enclosed text with no
        /// closing tag.
        /// </summary>
        public override string getString(string enclosed)
        {
            return "[" + CodeAlignment.Keyword + "=" + UtilText.toLower(Align.ToString()) + "]" + enclosed;
        }
    }
}
