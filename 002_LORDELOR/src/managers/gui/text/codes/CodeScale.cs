/*
 * A text markup code for "[scale=...]" that copies a scale vector and two flags onto a text
 * element. applyValue reads a comma list of 1 to 4 values, and getString always writes the
 * four-value form, so its output parses back to the same settings.
 */
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;
using Microsoft.Xna.Framework;
using System;
using System.Globalization;
using System.Linq;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeScale : Code
    {
        public static string Keyword = "scale";

        public Vector2 Scale;
        public bool AffectsElementWidth;
        public bool AffectsLineHeight;

        public CodeScale() : base(CodeType.Scale)
        {
            // The default code draws at unchanged scale with both flags off.
            Scale = Vector2.One;
            AffectsElementWidth = false;
            AffectsLineHeight = false;
        }

        public CodeScale(float scale) : base(CodeType.Scale)
        {
            // Constructors without flag arguments leave both flags at false, the field default.
            Scale = new Vector2(scale, scale);
        }

        public CodeScale(float scale, bool affectsElementWidth, bool affectsLineHeight) : base(CodeType.Scale)
        {
            Scale = new Vector2(scale, scale);
            AffectsElementWidth = affectsElementWidth;
            AffectsLineHeight = affectsLineHeight;
        }

        public CodeScale(Vector2 scale) : base(CodeType.Scale)
        {
            Scale = scale;
        }

        public CodeScale(Vector2 scale, bool affectsElementWidth, bool affectsLineHeight) : base(CodeType.Scale)
        {
            Scale = scale;
            AffectsElementWidth = affectsElementWidth;
            AffectsLineHeight = affectsLineHeight;
        }

        public CodeScale(CodeScale other) : base(other)
        {
            // Copies the scale and both flags, so the clone can be changed without touching this
            // code.
            this.Scale = UtilClone.clone(other.Scale);
            this.AffectsElementWidth = other.AffectsElementWidth;
            this.AffectsLineHeight = other.AffectsLineHeight;
        }

        public override void apply(TextElement element)
        {
            element.Scale = Scale;
            element.ScaleAffectsElementWidth = AffectsElementWidth;
            element.ScaleAffectsLineHeight = AffectsLineHeight;
        }

        public override void applyValue(string value)
        {
            // Scale is cleared first, so a list outside 1 to 4 values leaves it at zero. The flags
            // are not reset and keep any earlier values.
            Scale = Vector2.Zero;

            string[] values = value.Split(',');
            if (values.Length >= 1 && values.Length <= 4)
            {
                float x;
                float y = 0;
                // A value that fails to parse becomes 0, because TryParse sets its out parameter
                // to 0 on failure.
                Single.TryParse(values[0], NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                // "1.5" gives (1.5, 1.5) and "2,0.5" gives (2, 0.5). With 3 values the second one
                // is a flag, so y copies x.
                if (values.Length == 2 || values.Length == 4)
                {
                    Single.TryParse(values[1], NumberStyles.Any, CultureInfo.InvariantCulture, out y);
                }
                else
                {
                    y = x;
                }

                // Flags are true only when the value lowercases to "true". E.g. "2,0.5,true,false"
                // sets width on and line height off.
                if (values.Length == 3)
                {
                    AffectsElementWidth = UtilText.toLower(values[1]) == "true";
                    AffectsLineHeight = UtilText.toLower(values[2]) == "true";
                }
                else if (values.Length == 4)
                {
                    AffectsElementWidth = UtilText.toLower(values[2]) == "true";
                    AffectsLineHeight = UtilText.toLower(values[3]) == "true";
                }

                Scale = new Vector2(x, y);
            }
        }

        public override Code clone()
        {
            return new CodeScale(this);
        }

        public override string getString(string enclosed)
        {
            // E.g. Scale (2, 0.5) with flags true, false gives "[scale=2,0.5,true,false]" +
            // enclosed + "[/]".
            return "[" + Keyword + "=" + Scale.X.ToString(CultureInfo.InvariantCulture) + "," + Scale.Y.ToString(CultureInfo.InvariantCulture) + "," + (AffectsElementWidth ? "true" : "false") + "," + (AffectsLineHeight ? "true" : "false") + "]" + enclosed + "[/]";
        }
    }
}
