/*
 * Markup code that points icon elements at a texture id and an optional source rectangle inside
 * that texture. Every constructor except the copy one goes through init, which sets AutoClose.
 * Because of that, the code parser emits one empty-text element for the tag and pops it straight
 * away instead of waiting for a closing tag.
 */
using System;
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeIcon : Code
    {
        public static String Keyword = "icon";

        public int TextureId;
        public Rectangle? Source;

        public CodeIcon()
            : base(CodeType.Icon)
        {
            init(0, null);
        }
        public CodeIcon(int textureId)
            : base(CodeType.Icon)
        {
            init(textureId, null);
        }
        public CodeIcon(int textureId, int x, int y, int width, int height)
            : base(CodeType.Icon)
        {
            init(textureId, new Rectangle(x, y, width, height));
        }
        public CodeIcon(int textureId, Rectangle source)
            : base(CodeType.Icon)
        {
            init(textureId, source);
        }
        
        private void init(int textureId, Rectangle? source)
        {
            AutoClose = true;
            TextureId = textureId;
            Source = source;
        }
        public CodeIcon(CodeIcon other)
            : base(other)
        {
            TextureId = other.TextureId;
            Source = null;
            if (other.Source.HasValue)
            {
                Source = UtilClone.clone(other.Source.Value);
            }
        }

        /// <summary>
        /// Only icon elements take the texture and source; other kinds of element pass through
        /// unchanged even when they carry this code.
        /// </summary>
        public override void apply(TextElement element)
        {
            if (element is TextElementIcon)
            {
                TextElementIcon icon = element as TextElementIcon;
                icon.TextureId = TextureId;
                icon.Source = Source;
            }
        }

        /// <summary>
        /// Accepts either "id" or "id,x,y,w,h". TextureId becomes 0 when the id does not parse or
        /// the part count is wrong. Source is replaced only when all four rectangle numbers parse;
        /// otherwise it keeps whatever it held. For example, "3,0,0,16,16" selects texture 3 with a
        /// 16 by 16 source at the origin.
        /// </summary>
        public override void applyValue(string value)
        {
            TextureId = 0;
            string[] s = value.Split(',');
            int x, y, w;
            int h = 0;
            if (s.Length == 1 || s.Length == 5)
            {
                Int32.TryParse(s[0], out TextureId);
                if (s.Length == 5)
                {
                    bool cond1 = Int32.TryParse(s[1], out x);
                    bool cond2 = Int32.TryParse(s[2], out y);
                    bool cond3 = Int32.TryParse(s[3], out w);
                    bool cond4 = Int32.TryParse(s[4], out h);
                    if (cond1 && cond2 && cond3 && cond4)
                    {
                        Source = new Rectangle(x, y, w, h);
                    }
                }
            }
        }

        public override Code clone()
        {
            return new CodeIcon(this);
        }

        /// <summary>
        /// The rectangle is written only when Source is set, and no closing tag follows because the
        /// code closes itself.
        /// </summary>
        public override string getString(string enclosed)
        {
            string srcStr = "";
            if (Source.HasValue)
            {
                srcStr = "," + Source.Value.X + "," + Source.Value.Y + "," + Source.Value.Width + "," + Source.Value.Height;
            }
            return "[" + CodeIcon.Keyword + "=" + TextureId + srcStr + "]" + enclosed;
        }
    }
}
