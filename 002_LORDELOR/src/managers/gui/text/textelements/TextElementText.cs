/*
 * Text element holding one string in one sprite font. It measures itself with padding and scale,
 * takes its settings from markup codes, draws itself with an optional eight-way outline, and
 * splits itself for word wrapping. When the owning block uses a valid drawing area, drawing goes
 * character by character and clips the string to a horizontal window; otherwise the whole string
 * is drawn in one call. split() breaks at spaces, while split(width) cuts by measured width for
 * words too long to fit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using System;
using System.Collections.Generic;

namespace LORDELOR.managers.gui.text.textelements
{
    public class TextElementText : TextElement
    {
        public SpriteFont Font;
        public string Text;

        /// <summary>
        /// True whenever the owning line's block uses a valid drawing area, which switches draw to
        /// per-character clipping.
        /// </summary>
        public bool IsDrawingSingleChars
        {
            get
            {
                return (LineReference.BlockReference.IsUsingValidDrawingArea);
            }
        }

        public TextElementText(TextParser parserReference, int fontId)
            : base(parserReference)
        {
            init(Manager2D.DrawManager.Fonts.get(fontId), "");
        }
        public TextElementText(TextParser parserReference, int fontId, string text)
            : base(parserReference)
        {
            init(Manager2D.DrawManager.Fonts.get(fontId), text);
        }
        public TextElementText(TextParser parserReference, SpriteFont font, string text)
            : base(parserReference)
        {
            init(font, text);
        }
        public TextElementText(TextElementText other)
            : base(other)
        {
            Font = other.Font;
            Text = other.Text;
        }
        /// <summary>
        /// EncodedText starts equal to Text; split() works from EncodedText.
        /// </summary>
        private void init(SpriteFont font, string text)
        {
            Text = text;
            EncodedText = text;
            Font = font;
        }

        /// <summary>
        /// Height adds Padding.A and C, and width adds B and D. Each axis of ScaledSize is scaled
        /// only when its flag is set. For example, Size (40,20), Scale (2,2) and only
        /// ScaleAffectsLineHeight give ScaledSize (40,40).
        /// </summary>
        protected override void setSize()
        {
            Size = UtilText.measure(Font, Text) + new Vector2(Padding.B + Padding.D, Padding.A + Padding.C);
            ScaledSize = new Vector2(Size.X, Size.Y);
            if (this.ScaleAffectsLineHeight)
            {
                ScaledSize = new Vector2(ScaledSize.X, Size.Y * Scale.Y);
            }
            if (this.ScaleAffectsElementWidth)
            {
                ScaledSize = new Vector2(Size.X * Scale.X, ScaledSize.Y);
            }
        }

        internal override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        internal override void draw(GameTime gameTime, float maxValidWidth)
        {
            base.draw(gameTime, maxValidWidth);

            TextFontDescriptor descriptor = new TextFontDescriptor(Font, Text);
            // Start is moved right by the font origin plus Padding.D and down by Padding.A. It is
            // pulled back by half the block's used size when the block is centred.
            Vector2 start = new Vector2(descriptor.Origin.X + Padding.D, Padding.A) + ((LineReference.BlockReference.IsBoxCentered) ? -LineReference.BlockReference.UsedHalfSize : Vector2.Zero);
            if (this.ScaleAffectsElementWidth)
            {
                start = new Vector2(start.X * Scale.X, start.Y);
            }
            // Alpha becomes the colour's own alpha as a fraction of 255, times the block's
            // ForegroundAlpha. For example, alpha 255 with ForegroundAlpha 0.5 passes 0.5.
            Color writingColor = (UseCustomColor) ? colour : LineReference.BlockReference.ForegroundColor;
            writingColor = Util.setAlpha(writingColor, writingColor.A / 255f * LineReference.BlockReference.ForegroundAlpha);

            // The outline is eight copies in the border colour, offset by DrawnBorderSize in each
            // straight and diagonal direction. They share the text's alpha and are drawn before
            // the text itself.
            if (LineReference.BlockReference.HasDrawnBorderForTexts)
            {
                float size = LineReference.BlockReference.DrawnBorderSize;
                Color bColor = Util.setAlpha(LineReference.BlockReference.DrawnBorderColor, (int)writingColor.A);
                draw(start + new Vector2(-size, 0), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(size, 0), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(0, -size), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(0, size), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(size, size), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(-size, size), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(size, -size), descriptor.Origin, bColor, maxValidWidth);
                draw(start + new Vector2(-size, -size), descriptor.Origin, bColor, maxValidWidth);
            }

            draw(start, descriptor.Origin, writingColor, maxValidWidth);
        }
        /// <summary>
        /// In per-character mode, progressiveWidth runs along the string in unscaled font widths.
        /// Characters starting before ValidDrawingStart are skipped, and the first one that would
        /// end past start plus maxValidWidth stops the loop. Visible characters are drawn shifted
        /// left by the start. For example, with start 10, window 12 and six-pixel characters, those
        /// at 0 and 6 are skipped, the one at 12 is drawn at 2, and the one at 18 would end at 24
        /// &gt; 22, so it stops the loop.
        /// </summary>
        private void draw(Vector2 offset, Vector2 origin, Color color, float maxValidWidth)
        {
            
            if (IsDrawingSingleChars)
            {
                float maxStart = LineReference.BlockReference.ValidDrawingStart;
                float progressiveWidth = 0;
                for (int i = 0; i < Text.Length;i++)
                {
                    float curWidth = UtilText.measure(Font, Text[i].ToString()).X;

                    bool beforeStart = progressiveWidth < maxStart;
                    bool afterEnd = progressiveWidth + curWidth > maxStart+maxValidWidth;

                    if (!beforeStart && !afterEnd)
                    {
                        Manager2D.DrawManager.drawText(Font, Text[i].ToString(), Position + AlignOffset + LineReference.VerticalOrigin + offset + new Vector2(progressiveWidth - maxStart, 0),
                       color, Rotation, origin, Scale, Effects, LineReference.BlockReference.Layer);
                        
                        progressiveWidth += curWidth;

                    }
                    else if (afterEnd)
                    {
                        break;
                    }
                    else
                    {
                        progressiveWidth += curWidth;
                    }
                    
                }
            }
            else
            {
                Manager2D.DrawManager.drawText(Font, Text, Position + AlignOffset + LineReference.VerticalOrigin + offset,
                        color, Rotation, origin, Scale, Effects, LineReference.BlockReference.Layer);
            }
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Codes apply in list order, so a later code on the stack overwrites a field set by an
        /// earlier one.
        /// </summary>
        internal override void interpretCodes(List<LORDELOR.managers.gui.text.codes.Code> codes, string text)
        {
            base.interpretCodes(codes, text);
            Text = text;
            foreach (LORDELOR.managers.gui.text.codes.Code code in codes)
            {
                code.apply(this);
            }
        }
        /// <summary>
        /// Every word keeps its trailing space except the last, so "ab cd" gives "ab " and "cd",
        /// and joining the pieces gives back the original text.
        /// </summary>
        public override List<TextElement> split()
        {
            List<TextElement> result = new List<TextElement>();

            string[] texts = EncodedText.Split(' ');
            for (int i = 0; i < texts.Length;i++)
            {
                TextElementText splitElem = (TextElementText)clone();
                splitElem.Text = texts[i] + ((i < texts.Length - 1) ? " " : "");
                splitElem.EncodedText = splitElem.Text;
                splitElem.setSize();
                result.Add(splitElem);
            }

            return result;
        }
        /// <summary>
        /// Greedily cuts Text into pieces no wider than width, consuming Text as it goes. When the
        /// prefix up to i is too wide, the part before i is cut off and i resets to -1, so the scan
        /// restarts on the rest. A single character is never cut, even if it alone is too wide. For
        /// example, "abcdef" at 10 per character and width 25 gives "ab", "cd", "ef". Pieces are
        /// trimmed, this element's own Text is left holding the last piece, and an empty Text gives
        /// an empty list.
        /// </summary>
        public override List<TextElement> split(int width)
        {
            List<string> texts = new List<string>();
            for (int i = 0; i < Text.Length; i++)
            {
                if (Text == "")
                {
                    break;
                }
                string t = Text.Substring(0, i + 1);
                bool tooLong = (Font.MeasureString(t).X > width);
                if (tooLong && i >= 1)
                {
                    texts.Add(Text.Substring(0, i));
                    Text = Text.Substring(i, Text.Length - i);
                    i = -1;
                }
                else if (i == Text.Length - 1)
                {
                    texts.Add(Text);
                    break;
                }
            }

            List<TextElement> result = new List<TextElement>();
            foreach (string text in texts)
            {
                TextElementText splitElem = (TextElementText)clone();
                splitElem.Text = text.Trim();
                splitElem.EncodedText = splitElem.Text;
                splitElem.setSize();
                result.Add(splitElem);
            }

            return result;
        }

        public override TextElement clone()
        {
            return new TextElementText(this);
        }
    }
}
