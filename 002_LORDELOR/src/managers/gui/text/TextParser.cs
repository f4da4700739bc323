using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui.text.codes;
using LORDELOR.managers.gui.text.parsecommands;

namespace LORDELOR.managers.gui.text
{
    /// <summary>
    /// Turns a text with inline codes ("[color=255,0,0]red[/]", "[icon=3]", "|" for a line break, ...) into the lines of a <see cref="TextBlock"/>.
    /// </summary>
    public class TextParser
    {
        /// <summary>
        /// The steps of parsing, run in the order of <see cref="TextParserCommand.CommandType"/>.
        /// </summary>
        public List<TextParserCommand> Commands;

        /// <summary>
        /// The codes known to the parser by their keyword; each element gets its own copies.
        /// </summary>
        public Dictionary<string, Code> Codes;

        public TextParser()
        {
            Commands = new List<TextParserCommand> { new CommandLineBreak(), new CommandCode() };
            foreach (TextParserCommand command in Commands)
            {
                command.initializeParser(this);
            }

            Codes = new Dictionary<string, Code>
            {
                { CodeColor.Keyword, new CodeColor() },
                { CodeRotation.Keyword, new CodeRotation() },
                { CodeScale.Keyword, new CodeScale() },
                { CodeSpriteEffects.Keyword, new CodeSpriteEffects() },
                { CodeIcon.Keyword, new CodeIcon() },
                { CodeAlignment.Keyword, new CodeAlignment() },
                { CodeLinePadding.Keyword, new CodeLinePadding() },
                { CodeElementPadding.Keyword, new CodeElementPadding() },
                { CodeElementHandle.Keyword, new CodeElementHandle() },
                { CodeWordWrap.Keyword, new CodeWordWrap() }
            };
        }

        /// <summary>
        /// Parses the text into a block at the given position.
        /// </summary>
        public TextBlock parse(Vector2 position, int layer, int fontId, string text, bool forceWidth, int width)
        {
            return new TextBlock(this, position, fontId, layer, parse(text, fontId, forceWidth, width));
        }

        /// <summary>
        /// Parses the text into lines for the font; with forceWidth the lines are word wrapped at the width.
        /// </summary>
        public List<TextLine> parse(string text, int fontId, bool forceWidth, int width)
        {
            List<string> texts = new List<string>();
            List<TextLine> lines = new List<TextLine>();

            foreach (TextParserCommand.CommandType type in TextParserCommand.CommandTypes)
            {
                foreach (TextParserCommand command in Commands)
                {
                    if (command.Command != type)
                    {
                        continue;
                    }
                    switch (type)
                    {
                        case TextParserCommand.CommandType.PreTextToText:
                            text = command.preTextToText(text);
                            break;
                        case TextParserCommand.CommandType.TextToTexts:
                            texts = command.textsToTexts(texts);
                            break;
                        case TextParserCommand.CommandType.AfterTextToText:
                            texts = texts.ConvertAll(command.afterTextToText);
                            break;
                        case TextParserCommand.CommandType.TextsToLines:
                            lines = command.textsToLines(this, texts, fontId, forceWidth, width);
                            break;
                    }
                }

                if (type == TextParserCommand.CommandType.PreTextToText)
                {
                    texts.Add(text);
                }
                else if (type == TextParserCommand.CommandType.TextToTexts)
                {
                    foreach (Code code in Codes.Values)
                    {
                        texts = code.textsToTexts(texts);
                    }
                }
            }

            return lines;
        }
    }
}
