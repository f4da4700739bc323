/*
 * Markup code that tags text elements with an integer handle id, read from and written as an
 * elementhandle tag.
 */
using System;
using System.Linq;
using LORDELOR.managers.gui.text.textelements;
using System.Globalization;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeElementHandle : Code
    {
        public static String Keyword = "elementhandle";
        
        public int Id;

        public CodeElementHandle()
            : base(CodeType.ElementHandle)
        {
            Id = 0;
        }
        public CodeElementHandle(int id)
            : base(CodeType.ElementHandle)
        {
            Id = id;
        }
        public CodeElementHandle(CodeElementHandle other)
            :base(other)
        {
            Id = other.Id;
        }

        public override void apply(TextElement element)
        {
            element.HandleId = Id;
        }

        /// <summary>
        /// Parses with NumberStyles.Any and the invariant culture, so surrounding whitespace and a
        /// sign are allowed. Any failure leaves Id at 0, because TryParse writes 0 on failure.
        /// </summary>
        public override void applyValue(string value)
        {
            Id = 0;
            Int32.TryParse(value, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out Id);
        }

        public override Code clone()
        {
            return new CodeElementHandle(this);
        }

        public override string getString(string enclosed)
        {
            return "[" + CodeElementHandle.Keyword + "=" + Id + "]" + enclosed + "[/]";
        }
    }
}
