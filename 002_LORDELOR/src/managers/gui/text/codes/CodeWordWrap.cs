/*
 * A text markup code for "[wordwrap=...]" that carries a width as an integer. As shown it leaves
 * text elements and text lists unchanged, and getString writes the width back in the same form.
 */
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeWordWrap : Code
    {
        public static string Keyword = "wordwrap";

        public int Width;

        public CodeWordWrap() : base(CodeType.WordWrap)
        {
            Width = 0;
            // Both value constructors set AutoClose to true.
            AutoClose = true;
        }

        public CodeWordWrap(int width) : base(CodeType.WordWrap)
        {
            Width = width;
            AutoClose = true;
        }

        public CodeWordWrap(CodeWordWrap other) : base(other)
        {
            this.Width = other.Width;
        }

        /// <summary>
        /// Applies nothing to the element; Width only travels in the code itself.
        /// </summary>
        public override void apply(TextElement element)
        {
        }

        public override void applyValue(string value)
        {
            Width = 0;
            // A value that does not parse leaves Width at 0, because TryParse sets its out
            // parameter to 0 on failure.
            Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out Width);
        }

        /// <summary>
        /// Returns the same list instance without splitting or changing any text.
        /// </summary>
        public override List<string> textsToTexts(List<string> texts)
        {
            return texts;
        }

        public override Code clone()
        {
            return new CodeWordWrap(this);
        }

        public override string getString(string enclosed)
        {
            return "[" + Keyword + "=" + Width.ToString(CultureInfo.InvariantCulture) + "]" + enclosed + "[/]";
        }
    }
}
