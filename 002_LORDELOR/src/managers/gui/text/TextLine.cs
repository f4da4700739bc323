using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers.gui.text.codes;
using LORDELOR.managers.gui.text.textelements;

namespace LORDELOR.managers.gui.text
{
    /// <summary>
    /// One line of a <see cref="TextBlock"/>: its elements side by side, placed by the block.
    /// </summary>
    public class TextLine
    {
        public TextParser ParserReference;
        public TextBlock BlockReference;
        public List<TextElement> Elements;

        public Vector2 Position;
        /// <summary>
        /// Size of the line with its padding (set by a linepadding code).
        /// </summary>
        public Vector2 Size;
        /// <summary>
        /// Half the height of the line's content: the elements are drawn centred on it.
        /// </summary>
        public Vector2 VerticalOrigin;
        public Point4 Padding;

        /// <param name="isWrapped">The line ends where word wrap broke the text: the space at its end is dropped.</param>
        public TextLine(TextParser parserReference, int fontId, List<TextElement> elements, bool isWrapped)
        {
            ParserReference = parserReference;
            Elements = elements;
            Padding = Point4.Zero;

            TextElementText last = elements.LastOrDefault() as TextElementText;
            if (isWrapped && last != null)
            {
                last.Text = last.Text.TrimEnd();
            }
            foreach (TextElement element in elements)
            {
                element.LineReference = this;
                element.setSizeIgnoringLine();
                if (element.LinePadding != null)
                {
                    Padding = element.LinePadding;
                }
            }

            // a line without elements is as high as a line of its font
            Vector2 content = new Vector2(elements.Sum(e => e.ScaledSize.X), elements.Count > 0 ? elements.Max(e => e.ScaledSize.Y) : UtilText.measure(fontId, " ").Y);
            Size = content + new Vector2(Padding.B + Padding.D, Padding.A + Padding.C);
            VerticalOrigin = new Vector2(0, content.Y / 2);
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        public TextLine(TextLine other)
        {
            ParserReference = other.ParserReference;
            BlockReference = other.BlockReference;
            Elements = new List<TextElement>();
            foreach (TextElement element in other.Elements)
            {
                Elements.Add(element.clone());
                Elements.Last().LineReference = this;
            }
            Position = other.Position;
            Size = other.Size;
            VerticalOrigin = other.VerticalOrigin;
            Padding = other.Padding.clone();
        }

        /// <summary>
        /// Makes the element for a text enclosed by the given codes (as written: "keyword=value"):
        /// an icon when an icon code is among them, else a text.
        /// </summary>
        public static TextElement interpretCodes(TextParser parserReference, List<string> codeTexts, string text, int fontId)
        {
            List<Code> codes = new List<Code>();
            foreach (string codeText in codeTexts)
            {
                string[] split = codeText.Split(new[] { '=' }, 2);
                Code code;
                if (parserReference.Codes.TryGetValue(split[0], out code))
                {
                    code = code.clone();
                    code.applyValue(split.Length > 1 ? split[1] : "");
                    codes.Add(code);
                }
            }

            TextElement element = codes.Any(c => c is CodeIcon) ? new TextElementIcon(parserReference) : (TextElement)new TextElementText(parserReference, fontId);
            element.interpretCodes(codes, text);
            return element;
        }

        /// <summary>
        /// Breaks the element into lines at its spaces: the first line holds the words that fit the width.
        /// With splitWords a word wider than the width is broken into pieces that fit.
        /// (The lines are wrapped again by the caller, so none of them drops its end space.)
        /// </summary>
        public static List<TextLine> wordwrap(TextParser parserReference, int fontId, TextElement element, int width, bool splitWords)
        {
            List<TextLine> result = new List<TextLine>();
            List<TextElement> lineElements = new List<TextElement>();
            float lineWidth = 0;

            foreach (TextElement word in element.split())
            {
                foreach (TextElement part in (splitWords && word.ScaledSize.X > width) ? word.split(width) : new List<TextElement> { word })
                {
                    part.setSizeIgnoringLine();
                    if (lineElements.Count > 0 && lineWidth + part.ScaledSize.X > width)
                    {
                        result.Add(new TextLine(parserReference, fontId, lineElements, false));
                        lineElements = new List<TextElement>();
                        lineWidth = 0;
                    }
                    lineElements.Add(part);
                    lineWidth += part.ScaledSize.X;
                }
            }
            result.Add(new TextLine(parserReference, fontId, lineElements, false));

            return result;
        }

        public void initializeReference(TextBlock blockReference)
        {
            BlockReference = blockReference;
        }

        public void setPositionOfElements()
        {
            float x = Position.X;
            foreach (TextElement element in Elements)
            {
                element.Position = new Vector2(x, Position.Y);
                x += element.ScaledSize.X;
            }
        }

        public void update(GameTime gameTime)
        {
            foreach (TextElement element in Elements)
            {
                element.update(gameTime);
            }
        }

        public void draw(GameTime gameTime)
        {
            foreach (TextElement element in Elements)
            {
                element.draw(gameTime, BlockReference.ValidDrawingLength);
            }
        }

        public void transferChangesToCode()
        {
            foreach (TextElement element in Elements)
            {
                element.transferChangesToCode();
            }
        }

        /// <summary>
        /// The line written back as a text with its codes.
        /// </summary>
        public string recreateText()
        {
            return string.Concat(Elements.Select(e => e.recreateText()));
        }

        public TextLine clone()
        {
            return new TextLine(this);
        }

        public override string ToString()
        {
            return string.Concat(Elements.OfType<TextElementText>());
        }
    }
}
