/*
 * Base for parser commands. Each command names its stage with a CommandType passed to the
 * constructor and overrides the matching hook, as CommandCode does with TextsToLines and
 * CommandLineBreak with TextToTexts. The hooks here all return null.
 */
using System;
using System.Collections.Generic;

namespace LORDELOR.managers.gui.text.parsecommands
{
    public class TextParserCommand
    {
        public enum CommandType { PreTextToText, TextToTexts, AfterTextToText, TextsToLines }
        /// <summary>
        /// Every CommandType in declaration order, from PreTextToText through TextsToLines.
        /// </summary>
        public static CommandType[] CommandTypes = (CommandType[])Enum.GetValues(typeof(CommandType));

        public TextParser ParserReference;
        public CommandType Command;

        public TextParserCommand(CommandType command)
        {
            Command = command;
        }
        public TextParserCommand(TextParserCommand other)
        {
            ParserReference = other.ParserReference;
            Command = other.Command;
        }
        /// <summary>
        /// Sets the parser the command belongs to; the copy constructor carries this reference
        /// across to clones.
        /// </summary>
        public void initializeParser(TextParser parserReference)
        {
            ParserReference = parserReference;
        }

        public virtual string preTextToText(string text)
        {
            return null;
        }
        public virtual List<string> textsToTexts(List<string> texts)
        {
            return null;
        }
        public virtual string afterTextToText(string text)
        {
            return null;
        }

        public virtual List<TextLine> textsToLines(TextParser parserReference, List<string> texts, int fontId, bool forceWidth, int width)
        {
            return null;
        }

        public virtual TextParserCommand clone()
        {
            return new TextParserCommand(this);
        }
    }
}
