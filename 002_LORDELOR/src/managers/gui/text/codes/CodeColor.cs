/*
 * Markup code that tints text elements, parsed from a comma list of red, green and blue with an
 * optional alpha and option. With OptionType.NonIcon the colour reaches every element except icon
 * elements, so icons inside a coloured span keep their own colours.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeColor : Code
    {
        public static String Keyword = "color";
        public enum OptionType { None, NonIcon }

        public Color Colour;
        public OptionType Option;

        /// <summary>
        /// Leaves Colour as the zero-valued struct, with all channels 0, and Option as None until
        /// applyValue fills them.
        /// </summary>
        public CodeColor()
            : base(CodeType.Color)
        {

        }
        public CodeColor(Color color) 
            : base(CodeType.Color)
        {
            Colour = color;
            Option = OptionType.None;
        }
        public CodeColor(int r, int g, int b)
            : base(CodeType.Color)
        {
            Colour = new Color(r, g, b);
            Option = OptionType.None;
        }
        public CodeColor(int r, int g, int b, OptionType option)
            : base(CodeType.Color)
        {
            Colour = new Color(r, g, b);
            Option = option;
        }

        public CodeColor(int r, int g, int b, int a, OptionType option)
            : base(CodeType.Color)
        {
            Colour = new Color(r, g, b, a);
            Option = option;
        }
        public CodeColor(CodeColor other)
            : base(other)
        {
            Colour = UtilClone.clone(other.Colour);
            Option = other.Option;
        }

        public override void apply(TextElement element)
        {
            if (Option == OptionType.None || (Option == OptionType.NonIcon && !(element is TextElementIcon)))
            {
                element.Colour = Colour;
            }
        }

        /// <summary>
        /// Accepts three to five parts: r,g,b; r,g,b,a; r,g,b,option; or r,g,b,a,option, with
        /// option names matched ignoring case. With four parts the last one is tried as alpha first
        /// and then as an option, so "255,0,0,NonIcon" gives opaque red with NonIcon, while
        /// "255,0,0,128" gives alpha 128. If any part fails, Colour stays White and Option keeps
        /// its previous value.
        /// </summary>
        public override void applyValue(string value)
        {
            Colour = Color.White;
            string[] s = value.Split(',');
            int r, g, b;
            int a = 255;
            OptionType option = OptionType.None;
            if (s.Length >= 3 && s.Length <= 5)
            {
                bool cond1 = Int32.TryParse(s[0], out r);
                bool cond2 = Int32.TryParse(s[1], out g);
                bool cond3 = Int32.TryParse(s[2], out b);
                bool cond4 = true;
                bool cond5 = true;
                if (s.Length == 4)
                {
                    cond4 = Int32.TryParse(s[3], out a);
                    if (!cond4)
                    {
                        cond5 = Enum.TryParse<OptionType>(s[3], true, out option);
                        if (cond5)
                        {
                            cond4 = true;
                            a = 255;
                        }
                    }
                }
                else if (s.Length == 5)
                {
                    cond4 = Int32.TryParse(s[3], out a);
                    cond5 = Enum.TryParse<OptionType>(s[4], true, out option);
                }
                if (cond1 && cond2 && cond3 && cond4 && cond5)
                {
                    Colour = new Color(r, g, b, a);
                    Option = option;
                }
            }
        }

        public override Code clone()
        {
            return new CodeColor(this);
        }

        /// <summary>
        /// Always writes all four channels and the option, e.g. [color=255,0,0,255, None]text[/].
        /// </summary>
        public override string getString(string enclosed)
        {
            return "[" + CodeColor.Keyword + "=" + Colour.R + "," + Colour.G + "," + Colour.B + "," + Colour.A + ", " + Option.ToString() + "]" + enclosed + "[/]";
        }
    }
}
