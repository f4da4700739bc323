/*
 * Turns lines of markup text into TextLine objects. It splits each text on the brace characters
 * and treats the pieces alternately as plain text and as codes. Open codes are kept on a stack of
 * raw strings that survives from one text to the next. Each plain-text piece becomes an element
 * built by TextLine.interpretCodes from the whole stack. When a width is forced, wrapElements
 * breaks each text's elements into lines no wider than that width, asking TextLine.wordwrap to
 * split the element that overflows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using LORDELOR.managers.gui.text.codes;
using LORDELOR.managers.gui.text.textelements;

namespace LORDELOR.managers.gui.text.parsecommands
{
    public class CommandCode : TextParserCommand
    {
        public char CodeBraceStart;
        public char CodeBraceEnd;
        public char CodeEnd;

        public CommandCode()
            : base(CommandType.TextsToLines)
        {
            // With these defaults an opening tag looks like [key=value] and a closing tag like
            // [/].
            CodeBraceStart = '[';
            CodeBraceEnd = ']';
            CodeEnd = '/';
        }
        public CommandCode(CommandCode other)
            : base(other)
        {
            CodeBraceStart = other.CodeBraceStart;
            CodeBraceEnd = other.CodeBraceEnd;
            CodeEnd = other.CodeEnd;
        }

        public override List<TextLine> textsToLines(TextParser parserReference, List<string> texts, int fontId, bool forceWidth, int width)
        {
            List<TextLine> result = new List<TextLine>();
            // A forced width of 0 would leave no room for any element, so it is replaced by 100.
            if (forceWidth && width == 0)
            {
                width = 100;
            }

            // Declared outside the loop over texts, so a code still open at the end of one text
            // also applies to the next.
            List<string> totCodes = new List<string>();
            for (int i = 0; i < texts.Count; i++)
            {
                // Splitting on '[' and then on ']' flattens "a[color=1,2,3]b[/]c" into "a",
                // "color=1,2,3", "b", "/", "c". Even positions are text and odd positions are
                // codes, which is why inCodeBrace flips once per piece.
                string[] text = texts[i].Split(CodeBraceStart);
                List<string> texts2 = new List<string>();
                foreach (string s in text)
                {
                    string[] s2 = s.Split(CodeBraceEnd);
                    foreach (string s3 in s2)
                    {
                        texts2.Add(s3);
                    }
                }
                bool inCodeBrace = false;
                List<TextElement> curElements = new List<TextElement>();
                foreach (string s in texts2)
                {
                    // An auto-closing code on top of the stack is looked up by the key before '='.
                    // It gets one element with empty text, is popped, and the brace state is
                    // reset. So "[icon=3]x" yields an icon element and then "x" without the icon
                    // code.
                    if (totCodes.Count > 0)
                    {
                        //Check for the auto closing codes, like icon and linebreak and handle them
                        Code code = null;
                        string[] split = totCodes.Last().Split('=');
                        if (split.Length >= 2)
                        {
                            parserReference.Codes.TryGetValue(split[0], out code);
                            if (code != null && code.AutoClose)
                            {
                                curElements.Add(TextLine.interpretCodes(parserReference, totCodes, "", fontId));
                                totCodes.RemoveAt(totCodes.Count - 1);
                                inCodeBrace = false;
                            }
                        }
                    }

                    if (inCodeBrace)
                    {
                        // A lone "/" pops the most recent code. Any other piece ending in "/" is
                        // ignored, and so is a "/" with nothing open.
                        if (s.Length == 1 && s == this.CodeEnd.ToString() && totCodes.Count > 0)
                        {
                            totCodes.RemoveAt(totCodes.Count - 1);
                        }
                        else if (!s.EndsWith(this.CodeEnd.ToString()))
                        {
                            totCodes.Add(s);
                        }
                    }
                    else if (s != "")
                    {
                        // Empty text pieces, such as the one before a leading '[', produce no
                        // element.
                        curElements.Add(TextLine.interpretCodes(parserReference, totCodes, s, fontId));
                    }
                    inCodeBrace = !inCodeBrace;
                }
                // Each input text ends its own line, or its own run of wrapped lines.
                if (forceWidth)
                {
                    result = wrapElements(result, curElements, parserReference, fontId, width);
                }
                else
                {
                    result.Add(new TextLine(parserReference, fontId, curElements, false));
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the elements, adding up their scaled widths. When one element pushes the total
        /// past width, it is taken off the line and word-wrapped into the room still free, maxW.
        /// For example, width 100 with 70 used and a 50-wide element gives progW 120 and maxW 30.
        /// The last wordwrap argument asks for a forced split when the element starts the line
        /// (maxW &gt;= width). Lines closed by a wrap get true; the final open line gets false.
        /// </summary>
        private List<TextLine> wrapElements(List<TextLine> result, List<TextElement> elements, TextParser parserReference, int fontId, int width)
        {
            List<TextElement> elsToAdd = new List<TextElement>();
            int progW = 0;

            foreach (TextElement elem in elements)
            {
                elem.setSizeIgnoringLine();
                elsToAdd.Add(elem);
                progW += (int)elem.ScaledSize.X;
                if (progW > width)
                {
                    elsToAdd.RemoveAt(elsToAdd.Count - 1);

                    List<TextLine> curLines = new List<TextLine>();
                    int maxW = (int)elem.ScaledSize.X - (progW - width);

                    curLines = TextLine.wordwrap(parserReference, fontId, elem, maxW, (maxW >= width));

                    // If the first wrapped piece is still wider than maxW, it cannot sit beside
                    // the earlier elements. The current line then closes with only those elements,
                    // and every wrapped piece moves on.
                    bool forceFirstLine = curLines.Count > 0 && curLines.First().Elements.Count > 0 && curLines.First().Elements.First().ScaledSize.X > maxW;
                    if (curLines.Count > 0)
                    {
                        List<TextElement> firstLineEls = new List<TextElement>();
                        foreach (TextElement el in elsToAdd)
                        {
                            firstLineEls.Add(el);
                        }
                        if (!forceFirstLine)
                        {
                            foreach (TextElement el in curLines.First().Elements)
                            {
                                firstLineEls.Add(el);
                            }
                        }
                        result.Add(new TextLine(parserReference, fontId, firstLineEls, true));
                    }
                    elsToAdd.Clear();
                    progW = 0;

                    List<TextElement> otherLinesEls = new List<TextElement>();
                    // Wrapped pieces after the first are wrapped again recursively at the full
                    // width. The last line that call produced is taken back out and becomes the
                    // new open line, with progW set to its width, so the following elements
                    // continue on it.
                    for (int i = (forceFirstLine) ? 0 : 1; i < curLines.Count; i++)
                    {
                        otherLinesEls.AddRange(curLines.ElementAt(i).Elements);
                    }
                    if (otherLinesEls.Count > 0)
                    {
                        result = wrapElements(result, otherLinesEls, parserReference, fontId, width);

                        if (result.Count > 0)
                        {
                            List<TextElement> tmpEls = result.Last().Elements;
                            result.RemoveAt(result.Count - 1);
                            foreach (TextElement el in tmpEls)
                            {
                                elsToAdd.Add(el);
                                progW += (int)el.ScaledSize.X;
                            }
                        }
                    }
                }
            }

            result.Add(new TextLine(parserReference, fontId, elsToAdd, false));

            return result;
        }

        public override TextParserCommand clone()
        {
            return new CommandCode(this);
        }
    }
}
