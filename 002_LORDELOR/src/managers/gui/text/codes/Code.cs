/*
 * Base type for markup codes. Each subclass turns its value text into settings with applyValue,
 * writes those settings onto a TextElement with apply, copies itself with clone and writes itself
 * back as markup with getString. The versions here do nothing, pass texts through unchanged, or
 * return an empty string.
 */
using System;
using System.Collections.Generic;
using LORDELOR.managers.gui.text.textelements;

namespace LORDELOR.managers.gui.text.codes
{
    public class Code
    {
        public enum CodeType
        {
            Color, Rotation, Scale, SpriteEffects, Icon, Alignment, LinePadding, ElementPadding, ElementHandle, WordWrap
        }

        public CodeType CodeT;
        /// <summary>
        /// When true, CommandCode closes the code on its own as soon as it opens. It builds one
        /// element with empty text and pops the code, so no [/] is needed.
        /// </summary>
        public bool AutoClose;

        protected Code(CodeType code)
        {
            this.CodeT = code;
            this.AutoClose = false;
        }
        protected Code(Code other)
        {
            this.CodeT = other.CodeT;
            this.AutoClose = other.AutoClose;
        }

        public virtual void apply(TextElement element)
        {
            
        }

        public virtual void applyValue(String value)
        {

        }

        public virtual List<String> textsToTexts(List<String> texts)
        {
            return texts;
        }

        public virtual Code clone()
        {
            return new Code(this);
        }

        public String getString()
        {
            return getString("");
        }
        public virtual String getString(String enclosed)
        {
            return "";
        }
    }
}
