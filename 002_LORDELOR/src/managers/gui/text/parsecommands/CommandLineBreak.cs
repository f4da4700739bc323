/*
 * Splits each input text into lines at a break character ('|' by default), trimming each piece and
 * dropping empty pieces unless told otherwise. A doubled break character is kept as a literal
 * character on the previous line instead of starting a new one. The lines from all inputs are
 * joined in input order into one list, and clone copies the settings through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.managers.gui.text.parsecommands
{
    public class CommandLineBreak : TextParserCommand
    {
        public static char CommandChar = '|';
        /// <summary>
        /// The space makes the piece non-empty for the empty-line check, and trimming then turns it
        /// into "", so "a| |b" gives "a", "", "b" even with RemoveEmptyLines set.
        /// </summary>
        public static String EmptyLine = " " + CommandChar;

        private char commandChar = CommandChar;

        public bool TrimStart;
        public bool TrimEnd;
        public bool RemoveEmptyLines;

        public CommandLineBreak()
            : base(CommandType.TextToTexts)
        {
            TrimStart = true;
            TrimEnd = true;
            RemoveEmptyLines = true;
        }
        public CommandLineBreak(char commandChar, bool trimStart, bool trimEnd, bool removeEmptyLines)
            : base(CommandType.TextToTexts)
        {
            this.commandChar = commandChar;
            TrimStart = trimStart;
            TrimEnd = trimEnd;
            RemoveEmptyLines = removeEmptyLines;
        }
        public CommandLineBreak(CommandLineBreak other)
            :base(other)
        {
            commandChar = other.commandChar;
            TrimStart = other.TrimStart;
            TrimEnd = other.TrimEnd;
            RemoveEmptyLines = other.RemoveEmptyLines;
        }

        public override List<string> textsToTexts(List<string> texts)
        {
            List<string> totTexts = new List<string>();

            foreach(string text in texts)
            {
                List<string> texts2 = text.Split(commandChar).ToList();

                List<string> finalTexts = new List<string>();
                bool skipOne = false;
                for (int i = 0; i < texts2.Count; i++)
                {
                    //Handle Empty Lines
                    if (i>0 && i+1 < texts2.Count && texts2[i]=="")
                    {
                        // An empty piece between two others marks a doubled break: "a||b|c" splits
                        // to a, "", b, c and gives "a|b" and "c". The joined text is not trimmed.
                        int lastIndex = finalTexts.Count;
                        if (lastIndex > 0)
                        {
                            finalTexts[lastIndex-1] = finalTexts[lastIndex - 1] + commandChar + texts2[i + 1];
                        }
                        else
                        {
                            // Reached when nothing has been added yet, for example "||b" with its
                            // leading empty piece dropped, which gives "|b".
                            finalTexts.Add(commandChar + texts2[i + 1]);
                        }
                        skipOne = true;
                    }
                    else if (skipOne)
                    {
                        // This piece was already joined on.
                        skipOne = false;
                    }
                    else if (texts2[i] != "")
                    {
                        string target = texts2[i];
                        if (TrimStart)
                        {
                            target = target.TrimStart();
                        }
                        if (TrimEnd)
                        {
                            target = target.TrimEnd();
                        }
                        finalTexts.Add(target);
                    }
                    else if (!RemoveEmptyLines)
                    {
                        // Only empty pieces in the first or last position get here, because middle
                        // ones count as doubled breaks.
                        finalTexts.Add("");
                    }
                }

                totTexts.AddRange(finalTexts);
            }

            return totTexts;
        }

        public override TextParserCommand clone()
        {
            return new CommandLineBreak(this);
        }
    }
}
