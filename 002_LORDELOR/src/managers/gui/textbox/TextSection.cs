/*
 * Holds one block of display text, possibly in several variants, and turns inline codes such as
 * "[color=255,0,0]text[/]" in each variant into plain text plus a list of Highlight runs. It then
 * draws that text wrapped to a width, with typewriter-style progress. The constructors and
 * applyConfiguration all go through init, which parses each variant with parseHighlights and uses
 * Font and ForegroundColor as the defaults for every highlight. getLines breaks the current
 * variant into lines by measuring it with Font against SectionWidth, treating br highlights as
 * forced breaks, and TrueLines, SectionHeight and CurrentProgressLines recompute it on each read.
 * Progress counts the revealed characters of the current variant and is set to full whenever
 * VariantIndex is assigned. draw takes the visible lines, splits each highlight at line starts,
 * and emits plain and highlighted runs through drawPart.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
#endregion

namespace LORDELOR.managers.gui.textbox
{
    /*
     * ' A section is a part of text, such as a description preceeding Yes/No options. It has custom line-height,
     * ' spacing, and text centering.
     */

    public class TextSection
    {
        /// <summary>
        /// Width available for wrapping: init stores the given width minus SectionPaddingLeft, so
        /// 300 with padding 20 gives 280; it is read through SectionWidth.
        /// </summary>
        public int _sectionWidth;
        /// <summary>
        /// Vertical offset added before the first line, both in SectionHeight and in draw.
        /// </summary>
        public int SectionPaddingTop;  // section padding
        public int SectionPaddingLeft;
        public Color ForegroundColor;
        public SpriteFont Font;
        private int _progress;
        /// <summary>
        /// Added after every line, the last one included, in SectionHeight and after each drawn
        /// line.
        /// </summary>
        public int LineSpacing; // between lines

        /// <summary>
        /// Pixel height of the wrapped current variant, e.g. padding 10, three lines, LineHeight 16
        /// and LineSpacing 4 give 10 + 3 * 20 = 70; the text is wrapped again on every read.
        /// </summary>
        public int SectionHeight
        {
            get {
                return SectionPaddingTop + TrueLineCount * (LineHeight + LineSpacing);
            }
        }

        public int SectionWidth
        {
            get {
                return _sectionWidth;
            }
        }

        /// <summary>
        /// Reading gives the first Progress characters of the current variant; writing replaces the
        /// whole variant text through TrueText and leaves Progress alone.
        /// </summary>
        public string CurrentProgressText // text valid for the current progress
        {
            get {
                return (Progress != 0 ? TrueText.Substring(0, Progress) : "");
            }
            set {
                TrueText = value;
            }
        }

        /// <summary>
        /// Plain text of the selected variant, with codes already stripped by parseHighlights;
        /// writes go straight into the variants array without parsing highlights again.
        /// </summary>
        public string TrueText
        {
            get {
                return variants[VariantIndex];
            }
            set {
                variants[VariantIndex] = value;
            }
        }

        public int TrueTextLength
        {
            get {
                return TrueText.Length;
            }
        }

        public int TrueLineCount
        {
            get {
                return TrueLines.Count;
            }
        }

        /// <summary>
        /// Built afresh by getLines on each read, with leading whitespace trimmed from each line.
        /// </summary>
        public List<String> TrueLines // The lines the text is actually split on (considering WrapWords and SectionWidth)
        {
            get {
                return getLines(TrueText, true);
            }
        }

        /// <summary>
        /// Same computation as TrueLines, since TrueText is variants[VariantIndex].
        /// </summary>
        public List<String> FormattedLines
        {
            get {
                return getLines(variants[VariantIndex], true);
            }
        }

        /// <summary>
        /// Like TrueLines but keeps leading spaces, so the lengths of its lines add up to the
        /// length of TrueText.
        /// </summary>
        public List<String> NonTrimmedTrueLines
        {
            get {
                return getLines(TrueText, false);
            }
        }

        /// <summary>
        /// Subtracts each line's length from Progress and cuts the first line it can't fully cover
        /// to what remains. Lines "Hello " and "world" with Progress 8 give "Hello " and "wo";
        /// Progress 6 gives "Hello " and an empty line.
        /// </summary>
        public List<String> CurrentProgressLines // The TrueLines that can actually be displayed considering the current progress
        {
            get {
                List<String> currentLines = new List<String>();

                int currentProgress = Progress;
                foreach (string line in TrueLines) {
                    if (currentProgress >= line.Length) {
                        currentProgress -= line.Length;
                        currentLines.Add(line);
                    } else {
                        currentLines.Add(line.Substring(0, currentProgress).TrimStart());

                        break;
                    }
                }

                return currentLines;
            }
        }

        /// <summary>
        /// Number of revealed characters of the current variant; each write goes through
        /// UtilMath.force with the bounds 0 and TrueTextLength.
        /// </summary>
        public int Progress
        {
            get {
                return _progress;
            }
            set {
                _progress = UtilMath.force(value, 0, TrueTextLength);
            }
        }

        /// <summary>
        /// Taken from measuring the whole current variant in Font and recomputed on every read;
        /// draw reads it once per call.
        /// </summary>
        public int LineHeight
        {
            get {
                return (int)UtilText.measure(Font, TrueText).Y;
            }
        }

        /// <summary>
        /// Pixel width of the last wrapped line, with one trailing space added to the measurement.
        /// </summary>
        public float LastLineWidth
        {
            get {
                return UtilText.measure(Font, TrueLines.Last() + " ").X;
            }
        }

        /// <summary>
        /// Highlight list of the current variant; draw sorts and shortens this list in place.
        /// </summary>
        public List<Highlight> Highlights
        {
            get {
                return VariantHighlights[VariantIndex];
            }
        }

        /// <summary>
        /// Zero when variants is null.
        /// </summary>
        public int VariantCount
        {
            get {
                return (variants != null ? variants.Length : 0);
            }
        }

        /// <summary>
        /// The setter clamps into 0..variants.Length-1, so stepping past either end stays on the
        /// first or last variant, and then reveals the whole new variant.
        /// </summary>
        public int VariantIndex
        {
            get {
                return _variantIndex;
            }
            set {
                _variantIndex = (value < 0 ? 0 : (value >= variants.Length ? variants.Length - 1 : value));
                setFullyProgressed();
            }
        }

        /// <summary>
        /// Set from init's id argument; every constructor and applyConfiguration pass -1.
        /// </summary>
        public int Id
        {
            get {
                return id;
            }
        }
        /// <summary>
        /// One highlight list per entry of variants, at the same index, filled by parseHighlights.
        /// </summary>
        public List<Highlight>[] VariantHighlights;
        public bool WrapWords;
        public bool Centered;
        /// <summary>
        /// Entry 0 is the text given to init and any later entries come from its vars argument;
        /// every entry holds parsed plain text.
        /// </summary>
        private string[] variants;
        private int _variantIndex;
        private int id;
        private string temp;

        #region Constructor(s)
        
        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft, int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered)
        {
            init(text, foregroundColor, font, sectionWidth, sectionPaddingTop, sectionPaddingLeft, lineSpacing, fullyProgressed, wrapWords, centered, null, 0, -1);
        }
        
        /// <summary>
        /// Defaults: no padding or spacing, fully revealed, word wrap on, not centered.
        /// </summary>
        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth)
        {
            init(text, foregroundColor, font, sectionWidth, 0, 0, 0, true, true, false, null, 0, -1);
        }

        /// <summary>
        /// Same defaults as the four-argument form, but with the given paddings.
        /// </summary>
        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft)
        {
            init(text, foregroundColor, font, sectionWidth, sectionPaddingTop, sectionPaddingLeft, 0, true, true, false, null, 0, -1);
        }

        /// <summary>
        /// Runs init again with the config's settings but keeps the existing variants, their
        /// highlight lists and the selected index. init is handed TrueText, which is already plain,
        /// and builds a one-entry variants array with index 0. The saved arrays are therefore put
        /// back afterwards, and the progress choice is applied again because TrueTextLength depends
        /// on which variant is current.
        /// </summary>
        public void applyConfiguration(TextConfiguration config)
        {
            string[] keptVariants = variants;
            List<Highlight>[] keptHighlights = VariantHighlights;
            int keptIndex = _variantIndex;
            init(TrueText, config.ForegroundColor, config.Font, config.SectionWidth, config.SectionPaddingTop, config.SectionPaddingLeft, config.LineSpacing, config.FullyProgressed, config.WrapWords, config.Centered, null, 0, -1);
            variants = keptVariants;
            VariantHighlights = keptHighlights;
            _variantIndex = keptIndex;
            if (config.FullyProgressed) {
                setFullyProgressed();
            } else {
                Progress = 0;
            }
        }

        #endregion

        /// <summary>
        /// Order matters here: Font and ForegroundColor are set before parseHighlights because
        /// every highlight starts from them as its defaults, and VariantHighlights must exist
        /// before parsing adds to it.
        /// </summary>
        private void init(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft, int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered,
            string[] vars, int startVariant, int id)
        {
            this.id = id;
            _variantIndex = startVariant;
            // vars of length 2 gives three entries, with text first.
            variants = new string[1 + (vars == null ? 0 : vars.Length)];
            variants[0] = text;

            for (int i = 1; i < variants.Length; i++) {
                variants[i] = vars[i - 1];
            }
            VariantHighlights = new List<Highlight>[variants.Length];
            for (int i = 0; i < variants.Length; i++) {
                VariantHighlights[i] = new List<Highlight>();
            }
            ForegroundColor = foregroundColor;
            Font = font;
            for (int i = 0; i < variants.Length; i++) {
                variants[i] = parseHighlights(i, variants[i]);
            }
            CurrentProgressText = variants[_variantIndex];
            _sectionWidth = sectionWidth - sectionPaddingLeft;
            SectionPaddingTop = sectionPaddingTop;
            SectionPaddingLeft = sectionPaddingLeft;
            LineSpacing = lineSpacing;
            // Progress is set only after variants and the index exist, since its upper bound is
            // the current variant's length.
            if (fullyProgressed) {
                setFullyProgressed();
            } else {
                Progress = 0;
            }
            WrapWords = wrapWords;
            Centered = centered;
        }

        // Scan the text for highlighments to parse(es) [highlight];
        // returns the plain text.
        private string parseHighlights(int varIndex, string text)
        {
            string newText = "";
            // If the text ends in the plain state, the appended [/] only opens and closes an empty
            // directive and adds nothing to the output.
            text += "[/]"; //to catch closing tags at the end of the line.

            // The text is walked as a small state machine. [directives] opens a highlight, the
            // characters after its ] are kept and counted into it, and the next [ ends it. If /
            // and ] follow that [, as in "ab[color=255,0,0]cd[/]e", the state returns to plain,
            // giving "abcde" and one highlight with start 2 and relative count 2.
            string CODE_NONE = "none";

            string OPENING_START = "opening_start";
            // [
            string CLOSING_START = "closing_start";
            // [[
            // in this stage, highlight is displayed (closing not yet begun)
            string CLOSING_MAYBE = "closing_wait";
            // [[/
            string CLOSING_IGNORE = "closing_ignore";
            // [[/]
            // we don't know if we should close the tag or just display a "/".
            // the "/" is skipped, so if it's a "/", the code is already complete before it reaches "]".
            // if it's not a "]", the "/" will be displayed.


            string pureCode = "";
            // currentHighlightIndex is the highlight's start in the plain output,
            // relativeHighlightIndex counts output characters inside it, and index counts all
            // output characters so far.
            int currentHighlightIndex = 0, relativeHighlightIndex = 0;
            int index = 0;
            string highlightState = CODE_NONE;
            bool ignoreNext = false;
            for (int i = 0; i < text.Length; i++) {
                char c = text.ElementAt(i);
                // A backslash makes the following character literal: it goes to the output
                // whatever the state and is counted in index but not in relativeHighlightIndex.
                if (ignoreNext) {
                    newText += c.ToString();
                    ignoreNext = false;
                    index++;
                    continue;
                }
                else if (highlightState == CLOSING_START && c == '[') {
                    highlightState = CLOSING_MAYBE;
                    SpriteFont highlightFont = Font;
                    Color highlightColor = ForegroundColor;
                    Vector2 highlightOffset = Vector2.Zero;
                    //parse directives
                    bool carriageReturn = false;
                    bool lineBreak = false;
                    // pureCode such as "font=big;color=255,0,0;br" is split on ; and then on =;
                    // the bare words cr and br set flags, and unknown keys and words are ignored.
                    foreach (string datum in pureCode.Split(';')) {
                        string[] keyVal = datum.Split('=');
                        if (keyVal.Length == 1) {
                            switch (keyVal[0]) {
                                case "cr":
                                    carriageReturn = true;
                                    break;
                                case "br":
                                    lineBreak = true;
                                    break;
                            }
                        }
                        else if (keyVal.Length >= 2) {
                            string key = keyVal[0];
                            string value = keyVal[1];
                            switch (key) {
                                case "font":
                                    highlightFont = Manager2D.DrawManager.Fonts.getByName(value);
                                    break;

                                case "color":
                                    string[] arr = value.Split(',');
                                    try {
                                        // Four parts give RGBA, three give RGB, and fewer keep the
                                        // default color; a part that isn't a number falls back to
                                        // white.
                                        highlightColor = (arr.Length >= 4 ? new Color(Convert.ToInt16(arr[0]), Convert.ToInt16(arr[1]), Convert.ToInt16(arr[2]), Convert.ToInt16(arr[3])) : (arr.Length >= 3 ? new Color(Convert.ToInt16(arr[0]), Convert.ToInt16(arr[1]), Convert.ToInt16(arr[2])) : highlightColor));
                                    } catch (FormatException e) {
                                        temp = e.Message;
                                        highlightColor = Color.White;
                                    }

                                    break;

                                case "offset":
                                    string[] offs = value.Split(',');
                                    try {
                                        // Needs at least two parts, parsed with
                                        // UtilFormat.parseFloat; a FormatException resets the
                                        // offset to zero.
                                        highlightOffset = (offs.Length >= 2 ? new Vector2(UtilFormat.parseFloat(offs[0]), UtilFormat.parseFloat(offs[1])) : highlightOffset);
                                    } catch (FormatException e) {
                                        temp = e.Message;
                                        highlightOffset = Vector2.Zero;
                                    }
                                    break;
                            }
                        }
                    }

                    VariantHighlights[varIndex].Add(new Highlight(highlightFont, highlightColor, currentHighlightIndex, relativeHighlightIndex, highlightOffset, carriageReturn, lineBreak));
                }
                else if (highlightState == CLOSING_MAYBE && c == '/') {
                    highlightState = CLOSING_IGNORE;
                }
                else if (highlightState == CLOSING_IGNORE && c == ']') {
                    highlightState = CODE_NONE;
                }
                else if (c == '\\') {
                    ignoreNext = true;
                }
                else if ((highlightState == CODE_NONE && c == '[') || (highlightState == CLOSING_MAYBE)) {
                    pureCode = "";
                    if (highlightState == CLOSING_MAYBE) {
                        pureCode += c.ToString();
                    }
                    currentHighlightIndex = index;
                    relativeHighlightIndex = 0;
                    highlightState = OPENING_START;
                }
                else if (highlightState == OPENING_START && c == ']') {
                    highlightState = CLOSING_START;
                }
                else if (highlightState == OPENING_START) {
                    pureCode += c.ToString();
                }
                else if (highlightState == CLOSING_START) {
                    newText += c.ToString();
                    relativeHighlightIndex++;
                    index++;
                }
                else if (highlightState == CODE_NONE) {
                    newText += c.ToString();
                    index++;
                }
            }

            return newText;
        }
        
        /// <summary>
        /// Splits text into lines by adding one character at a time and measuring the line with
        /// Font against SectionWidth. Forced-break positions come from the current variant's
        /// highlights, whatever text is passed.
        /// </summary>
        private List<string> getLines(string text,bool trimmed)
        {
            List<string> lines = new List<string>();
            string parsedText = (trimmed ? text.TrimStart() : text);

            var Highlights = VariantHighlights[VariantIndex];
            List<int> lineBreaks = new List<int>();
            foreach (var h in Highlights) { //it's not necessary to look highlights up later, because they are modified directly while building lines.
                if (h.LineBreak) {
                    lineBreaks.Add(h.Index);
                }
            }


            string line = "", lastLine = "";
            int currentTextPosition = 0;
            while (parsedText.Length > 0) {
                line += parsedText.First().ToString();
                parsedText = parsedText.Substring(1);

                bool lineBreakForced = false;
                // currentTextPosition counts the characters taken from parsedText; a match with a
                // br highlight's Index forces a break before that character.
                if (lineBreaks.Contains(currentTextPosition)) {
                    lineBreakForced = true;
                    lineBreaks.Remove(currentTextPosition);
                }

                // A break happens when the line grows wider than SectionWidth or when a break is
                // forced.
                if (UtilText.measure(Font, line).X > SectionWidth | lineBreakForced) {
                    // Word wrap is used only when the break isn't forced and the line would still
                    // fit without its spaces: the line is cut after its last space, and the
                    // cut-off word starts the next line. Example: an overflowing "ab cd" becomes
                    // "ab " and " cd", and trimming later drops the leading space.
                    if (WrapWords && !lineBreakForced && UtilText.measure(Font, Regex.Replace(line, " ", "")).X <= SectionWidth) {
                        string leftOver = line;
                        string backupWord = line.Last().ToString();
                        while (leftOver.Length > 0 && leftOver.Last() != ' ') {
                            leftOver = leftOver.Substring(0, leftOver.Length - 1);
                            if (leftOver.Length > 0) {
                                backupWord = leftOver.Last().ToString() + backupWord;
                            }
                        }

                        lines.Add(trimmed ? leftOver.TrimStart() : leftOver);
                        line = backupWord;
                    }
                    else {
                        lines.Add(trimmed ? lastLine.TrimStart() : lastLine);
                        line = line.Last().ToString();
                    }
                }
       
                // lastLine keeps the line as of this step, so the next overflow can emit it
                // without the character that caused the overflow.
                lastLine = line;
                currentTextPosition++;
            }

            // Whatever is left becomes the final line; empty text yields an empty list.
            if (lastLine.Length > 0) {
                lines.Add(trimmed ? lastLine.TrimStart() : lastLine);
            }

            return lines;
        }

        /// <summary>
        /// Reveals the whole current variant.
        /// </summary>
        public void setFullyProgressed()
        {
            Progress = TrueTextLength;
        }

        /// <summary>
        /// Draws the visible lines at position plus the paddings. It first splits each highlight
        /// wherever it crosses a line start. It then walks the lines, drawing the plain text before
        /// a highlight, the highlight in its own font, color and offset, and the plain rest. Each
        /// run moves cursorX by its measured width plus Font.Spacing.
        /// </summary>
        public void draw(GameTime gameTime, Vector2 position, int layer)
        {
            int lineHeight = LineHeight;
            List<string> lines = CurrentProgressLines;
            float cursorX = SectionPaddingLeft, cursorY = SectionPaddingTop;

            int index = 0;

            // find line start positions
            List<int> lineStartPositions = new List<int>();
            // Absolute start of each wrapped line of the current variant, e.g. lines of 6, 5 and 4
            // characters start at 0, 6 and 11.
            int currentIndex = 0;
            foreach (string s in TrueLines) {
                lineStartPositions.Add(currentIndex);
                currentIndex += s.Length;
            }

            // The sorting and the shortening below change the stored highlight list itself, so the
            // changes persist between calls.
            Highlights.Sort(Highlight.compareByIndex);

            // simple fix, simply making the highlights shorter if they are too near the last one (can lead to infinite loops)
            for (int i = 0; i < Highlights.Count - 1; i++) {
                // A highlight that runs into the next one is cut by the overlap plus one, never
                // below zero: start 2 with length 5 against a next start of 5 is cut by 3, to
                // length 2.
                if (Highlights[i].Index + Highlights[i].Length > Highlights[i + 1].Index) {
                    Highlights[i].Length -= Highlights[i].Index + Highlights[i].Length - Highlights[i + 1].Index + 1;
                    if (Highlights[i].Length < 0) {
                        Highlights[i].Length = 0;
                    }
                }
            }

            List<Highlight> highlights = new List<Highlight>();

            foreach (Highlight originalHighlight in Highlights) {
                if (lineStartPositions.Count == 0) {
                    highlights.Add(originalHighlight);
                    continue;
                }
                if (lineStartPositions.Count > 0) {
                    // startIndex ends as the position of the first line start after the
                    // highlight's own start.
                    int startIndex = 1;

                    // skipping line breaks that are before the highlighting
                    for (int lineStartNum = 0; lineStartNum < lineStartPositions.Count; lineStartNum++) {
                        if (originalHighlight.Index < lineStartPositions.ElementAt(lineStartNum)) {
                            break;
                        }
                        startIndex = lineStartNum + 1;
                    }

                    // og highlight
                    Highlight remainingHighlight = originalHighlight;

                    // Each pass cuts the remaining piece at the next line start. With starts 0, 6
                    // and 11, a highlight at 4 of length 9 becomes the pieces 4/2, 6/5 and 11/2.
                    while (startIndex < lineStartPositions.Count && ((remainingHighlight.Index + remainingHighlight.Length) > lineStartPositions.ElementAt(startIndex))) {
                        Highlight newHighlight = remainingHighlight.clone();
                        Highlight leftOver = remainingHighlight.clone();
                        leftOver.Length = (remainingHighlight.Index + remainingHighlight.Length) - lineStartPositions.ElementAt(startIndex);
                        leftOver.Index = lineStartPositions.ElementAt(startIndex);
                        newHighlight.Length = remainingHighlight.Length - leftOver.Length;
                        highlights.Add(newHighlight);

                        remainingHighlight = leftOver;

                        startIndex++;
                    }
                    highlights.Add(remainingHighlight);

                    // skipping line breaks until our index is reached
                    while (lineStartPositions.Count > 0 && originalHighlight.Index > lineStartPositions.First()) {
                        // Line starts before this highlight are dropped, since the sorted
                        // highlights that follow start no earlier.
                        lineStartPositions.RemoveAt(0);
                    }
                }
            }

            //
            // drawing
            //
            foreach (string line in lines) {
                // Each line starts at the left padding.
                cursorX = SectionPaddingLeft;

                // Once no highlights remain, the line is drawn whole and index is no longer read,
                // so it isn't advanced. Centering uses half of SectionWidth minus half the line's
                // width in Font.
                if (highlights.Count == 0) {
                    float centeredX = (Centered ? SectionWidth / 2f - UtilText.measure(Font, line).X / 2f : 0);
                    drawPart(Font, line, new Vector2(position.X + cursorX + centeredX, position.Y + cursorY), ForegroundColor, lineHeight, layer);
                    cursorY += lineHeight + LineSpacing;
                    continue;
                }
                // The line ends before the next highlight starts, so it is drawn plain and index
                // moves past it.
                if (index + line.Length < highlights.First().Index) {
                    float centeredX = (Centered ? SectionWidth / 2f - UtilText.measure(Font, line).X / 2f : 0);
                    drawPart(Font, line, new Vector2(position.X + cursorX + centeredX, position.Y + cursorY), ForegroundColor, lineHeight, layer);
                    cursorY += lineHeight + LineSpacing;
                    index += line.Length;
                    continue;
                }

                // currentCharacterPosition is this line's absolute start;
                // currentLineCharacterPosition is how far this line has been drawn, also as an
                // absolute position.
                int currentCharacterPosition = index;
                int currentLineCharacterPosition = currentCharacterPosition;
                float centX = (Centered ? SectionWidth / 2f - UtilText.measure(Font, line).X / 2f : 0);
                // Handles, in order, every highlight piece that starts within this line.
                while (highlights.Count > 0 && currentCharacterPosition + line.Length > highlights.First().Index) {
                    int length = highlights.First().Index - currentLineCharacterPosition;
                    if (length > 0) {
                        string Text = line.Substring(currentLineCharacterPosition - currentCharacterPosition, length);
                        index += Text.Length;
                        drawPart(Font, Text, new Vector2(position.X + cursorX + centX, position.Y + cursorY), ForegroundColor, lineHeight, layer);
                        cursorX += UtilText.measure(Font, Text).X + Font.Spacing;
                    }

                    // A carriage-return highlight is drawn from the left padding, over the start
                    // of the line.
                    if (highlights.First().CarriageReturn) {
                        cursorX = SectionPaddingLeft;
                    }

                    // Capped at the characters left in the line, which matters for a partly
                    // revealed last line.
                    int length2 = (int)Math.Min(highlights.First().Length, (line.Length - (index - currentCharacterPosition)));
                    String text2 = line.Substring(highlights.First().Index - currentCharacterPosition, length2);
                    index += text2.Length;
                    drawPart(highlights.First().Font, text2, new Vector2(position.X + cursorX + centX, position.Y + cursorY) + highlights.First().Offset, highlights.First().Color, lineHeight, layer);
                    // The highlight's X offset also shifts everything drawn after it on the line.
                    cursorX += highlights.First().Offset.X + UtilText.measure(highlights.First().Font, text2).X + Font.Spacing;

                    currentLineCharacterPosition = highlights.First().Index + length2;

                    highlights.RemoveAt(0);
                }

                // Any text after the last highlight on the line is drawn plain.
                if (index < currentCharacterPosition + line.Length) {
                    string text2 = line.Substring(index - currentCharacterPosition);
                    index += text2.Length;
                    drawPart(Font, text2, new Vector2(position.X + cursorX + centX, position.Y + cursorY), ForegroundColor, lineHeight, layer);
                    cursorX += UtilText.measure(Font, text2).X + Font.Spacing;
                }
                cursorY += lineHeight + LineSpacing;
            }
        }

        private void drawPart(SpriteFont font, string line, Vector2 position, Color color, int lineHeight, int layer)
        {
            // Positions are cast to int, dropping fractions so text lands on whole pixels.
            Vector2 drawAt = new Vector2((int)position.X, (int)position.Y);
            Manager2D.DrawManager.drawText(font, line, drawAt, color, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, layer);
        }

        // Variant methods

        public void changeVariantTo(int index)
        {
            // All the variant methods go through the VariantIndex setter, so they clamp at the
            // ends and reveal the whole chosen variant.
            VariantIndex = index;
        }

        public void changeVariantToFirst()
        {
            VariantIndex = 0;
        }

        public void changeVariantToLast()
        {
            VariantIndex = variants.Length - 1;
        }

        public void changeVariantToNext()
        {
            VariantIndex++;
        }

        public void changeVariantToPrevious()
        {
            VariantIndex--;
        }

        public void changeVariantToRelative(int offset)
        {
            VariantIndex += offset;
        }

        /// <summary>
        /// Drops every character from a [ through the next ] and keeps the rest, e.g. "a[b]c" gives
        /// "ac". Unlike parseHighlights, it ignores backslashes and keeps no highlight data.
        /// </summary>
        public static string removeCodes(string text)
        {
            string plainText = "";
            bool outsideCode = true;
            for (int i = 0; i < text.Length; i++) {
                if (text[i] == '[') {
                    outsideCode = false;
                }
                if (outsideCode) {
                    plainText += text[i].ToString();
                }
                if (text[i] == ']') {
                    outsideCode = true;
                }
            }
            return plainText;
        }
    }

}
