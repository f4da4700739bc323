/*
 * Markup code that gives text elements four padding values, parsed from a padding tag with four
 * comma-separated integers and written back in the same A,B,C,D order. In TextElementText, A and C
 * add to the element's height, B and D add to its width, and D and A shift where the text is
 * drawn.
 */
using System;
using System.Linq;
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeElementPadding : Code
    {
        public static String Keyword = "padding";

        public Point4 Padding;

        public CodeElementPadding()
            : base(CodeType.ElementPadding)
        {
            Padding = new Point4(0, 0, 0, 0);
        }
        public CodeElementPadding(Point4 padding)
            : base(CodeType.ElementPadding)
        {
            Padding = padding;
        }
        public CodeElementPadding(int a, int b, int c, int d)
            : base(CodeType.ElementPadding)
        {
            Padding = new Point4(a, b, c, d);
        }
        public CodeElementPadding(CodeElementPadding other)
            :base(other)
        {
            Padding = other.Padding.clone();
        }

        public override void apply(TextElement element)
        {
            element.Padding = Padding;
        }

        /// <summary>
        /// Needs exactly four parts that all parse as invariant-culture integers, e.g. "2,4,2,4".
        /// Three or five parts, or a single bad number, leave all four values at 0.
        /// </summary>
        public override void applyValue(string value)
        {
            Padding = new Point4(0, 0, 0, 0);
            string[] s = value.Split(',');
            if (s.Length == 4)
            {
                int a, b, c;
                int d = 0;
                bool cond1 = Int32.TryParse(s[0], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out a);
                bool cond2 = Int32.TryParse(s[1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out b);
                bool cond3 = Int32.TryParse(s[2], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out c);
                bool cond4 = Int32.TryParse(s[3], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d);
                if (cond1 && cond2 && cond3 && cond4)
                {
                    Padding = new Point4(a, b, c, d);
                }
            }
        }

        public override Code clone()
        {
            return new CodeElementPadding(this);
        }

        /// <summary>
        /// Writes e.g. [padding=2,4,2,4]text[/], using the same order that applyValue reads.
        /// </summary>
        public override string getString(string enclosed)
        {
            return "[" + CodeElementPadding.Keyword + "=" + Padding.A + "," + Padding.B + "," + Padding.C + "," + Padding.D + "]" + enclosed + "[/]";
        }
    }
}
