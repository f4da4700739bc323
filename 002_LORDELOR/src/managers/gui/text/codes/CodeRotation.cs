/*
 * Markup code that sets each element's Rotation from a floating-point rotation tag.
 */
using System;
using System.Linq;
using LORDELOR.managers.gui.text.textelements;
using System.Globalization;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeRotation : Code
    {
        public static String Keyword = "rotation";

        public float Rotation;
        
        public CodeRotation()
            : base(CodeType.Rotation)
        {
            Rotation = 0;
        }
        public CodeRotation(float rotation)
            : base(CodeType.Rotation)
        {
            Rotation = rotation;
        }
        public CodeRotation(CodeRotation other)
            :base(other)
        {
            Rotation = other.Rotation;
        }

        public override void apply(TextElement element)
        {
            element.Rotation = Rotation;
        }

        /// <summary>
        /// Parses with the invariant culture, so the decimal separator is always a dot, e.g. "0.5".
        /// Text that fails to parse leaves Rotation at 0.
        /// </summary>
        public override void applyValue(string value)
        {
            Rotation = 0;
            float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out Rotation);
        }

        public override Code clone()
        {
            return new CodeRotation(this);
        }

        public override string getString(string enclosed)
        {
            // Formats with the invariant culture too, so getString output parses back through
            // applyValue whatever the machine's locale.
            return "[" + CodeRotation.Keyword + "=" + Rotation.ToString(CultureInfo.InvariantCulture) + "]" + enclosed + "[/]";
        }
    }
}
