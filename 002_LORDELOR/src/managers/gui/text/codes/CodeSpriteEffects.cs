/*
 * A text markup code for "[effects=...]" that sets a text element's sprite flip effects, parsed
 * case-insensitively from the enum name and written back lowercased.
 */
using LORDELOR.common;
using LORDELOR.managers.gui.text.textelements;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LORDELOR.managers.gui.text.codes
{
    public class CodeSpriteEffects : Code
    {
        public static string Keyword = "effects";

        public SpriteEffects Effects;

        public CodeSpriteEffects() : base(CodeType.SpriteEffects)
        {
            this.Effects = SpriteEffects.None;
        }

        public CodeSpriteEffects(SpriteEffects effects) : base(CodeType.SpriteEffects)
        {
            this.Effects = effects;
        }

        public CodeSpriteEffects(CodeSpriteEffects other) : base(other)
        {
            this.Effects = other.Effects;
        }

        public override void apply(TextElement element)
        {
            element.Effects = Effects;
        }

        public override void applyValue(string value)
        {
            Effects = SpriteEffects.None;
            // Values shorter than 2 characters stay None. Enum.TryParse also sets None when
            // parsing fails, and it accepts names in any case, such as "flipvertically".
            if (value.Length >= 2)
            {
                Enum.TryParse<SpriteEffects>(value, true, out Effects);
            }
        }

        public override Code clone()
        {
            return new CodeSpriteEffects(this);
        }

        public override string getString(string enclosed)
        {
            // E.g. FlipHorizontally produces "[effects=fliphorizontally]" + enclosed + "[/]".
            return "[" + Keyword + "=" + UtilText.toLower(Effects.ToString()) + "]" + enclosed + "[/]";
        }
    }
}
