/*
 * Holds a piece of parsed GUI text as a list of lines, lays those lines out from one top-left
 * position, and draws them over an optional background. Text goes through the TextParser, whose
 * parse returns a temporary block; only its lines are adopted. initialize then links each line
 * back to this block, stacks the lines vertically, measures the bounding size and refreshes
 * element alignment, in that order. Background and foreground alpha are stored separately and
 * multiplied by the Fade value while UseFade is set; show and hide switch fading on and steer
 * Fade. update must run before draw, because draw relies on the visibility that update computes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR;
using LORDELOR.managers.gui.text.parsecommands;
using LORDELOR.managers.gui.text.textelements;

namespace LORDELOR.managers.gui.text {
    public class TextBlock {
        public TextParser ParserReference;
        public List<TextLine> Lines;
        public TextBackground Background;

        protected float _backgroundAlpha;
        protected float _foregroundAlpha;

        public Color ForegroundColor;
        /// <summary>
        /// Reads and writes go straight to Background, so both throw NullReferenceException when
        /// there is no background.
        /// </summary>
        public Color BackgroundColor {
            get { return Background.Colour; }
            set { Background.Colour = value; }
        }
        public bool UseFade;
        public Dynamic Fade;

        public float BackgroundAlpha {
            // Returns the stored alpha times Fade.Current once fading is in use. For example, a
            // stored 0.8 with a fade at 0.5 returns 0.4. The setter stores the raw value.
            get { return _backgroundAlpha * (UseFade ? Fade.Current : 1); }
            set { _backgroundAlpha = value; }
        }
        public float ForegroundAlpha {
            get { return _foregroundAlpha * (UseFade ? Fade.Current : 1); }
            set { _foregroundAlpha = value; }
        }
        public float CombinedAlpha {
            // Without a background only the foreground alpha counts, and the setter likewise
            // leaves background alpha untouched.
            get { return (Background == null ? 1 : BackgroundAlpha) * ForegroundAlpha; }
            set {
                if (Background != null) {
                    BackgroundAlpha = value;
                }
                ForegroundAlpha = value;
            }
        }

        private Vector2 position;
        public Vector2 Position {
            get { return position; }
        }

        public Vector2 Center {
            get { return position + new Vector2(UsedSize.X / 2, UsedSize.Y / 2); }
        }
        public Vector2 BottomCenter {
            get { return position + new Vector2(UsedSize.X / 2, UsedSize.Y); }
        }

        private Vector2 usedSize;
        public Vector2 UsedSize {
            // Each axis independently uses FixedSize when its flag is set, otherwise the size
            // measured by setSize. Center and BottomCenter build on this.
            get { return new Vector2(UseFixedSizeX ? FixedSize.X : usedSize.X, UseFixedSizeY ? FixedSize.Y : usedSize.Y); }
        }
        public Vector2 UsedHalfSize {
            get { return UsedSize * new Vector2(0.5f); }
        }

        public Vector2 FixedSize;
        public bool UseFixedSizeX, UseFixedSizeY;

        public int DefaultFontId;
        public int Layer;

        private bool _visible;
        public bool Visible {
            get { return _visible; }
        }

        private bool isActive;
        public bool IsActive {
            get { return isActive; }
        }
        /// <summary>
        /// Set by hide and cleared by the next update, so it stays true for at most one update
        /// after hiding.
        /// </summary>
        public bool WasActive;

        public bool IsBoxCentered;

        public int Tag;

        public bool IsUsingTopBorder;
        public float TopBorderY;
        public bool IsUsingBottomBorder;
        public float BottomBorderY;


        public bool HasDrawnBorderForTexts, HasDrawnBorderForIcons;
        public Color DrawnBorderColor;
        public int DrawnBorderSize;

        public int ValidDrawingStart;
        public int ValidDrawingLength;
        public bool IsUsingValidDrawingArea {
            // The -1 set in init keeps this false; any positive length turns it on.
            get { return ValidDrawingLength > 0; }
        }

        public TextBlock(TextParser parserReference, int defaultFontId, int layer) {
            init(parserReference, Vector2.Zero, Color.White, null, defaultFontId, layer, new List<TextLine>());
        }
        public TextBlock(TextParser parserReference, Color foregroundColor, int defaultFontId, int layer) {
            init(parserReference, Vector2.Zero, foregroundColor, null, defaultFontId, layer, new List<TextLine>());
        }
        public TextBlock(TextParser parserReference, Vector2 position, int defaultFontId, int layer, List<TextLine> lines) {
            init(parserReference, position, Color.White, null, defaultFontId, layer, lines);
        }
        public TextBlock(TextParser parserReference, TextBackground background, int defaultFontId, int layer) {
            init(parserReference, Vector2.Zero, Color.White, background, defaultFontId, layer, new List<TextLine>());
        }
        public TextBlock(TextParser parserReference, Color foregroundColor, TextBackground background, int defaultFontId, int layer) {
            init(parserReference, Vector2.Zero, foregroundColor, background, defaultFontId, layer, new List<TextLine>());
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        public TextBlock(TextBlock other) {
            // Lines and background are cloned and pointed at the new block, the parser reference
            // is shared, and Fade is cloned. initialize then redoes the layout.
            ParserReference = other.ParserReference;
            Lines = new List<TextLine>();
            foreach (var line in other.Lines) {
                Lines.Add(line.clone());
                Lines.Last().initializeReference(this);
            }
            Background = null;
            if (other.Background != null) {
                Background = other.Background.clone();
                // Unlike init, the cloned background is not initialized here.
                Background.BlockReference = this;
            }
            _backgroundAlpha = other._backgroundAlpha;
            _foregroundAlpha = other._foregroundAlpha;
            ForegroundColor = UtilClone.clone(other.ForegroundColor);
            position = UtilClone.clone(other.position);
            // Copies the effective size, including fixed overrides, but initialize below
            // recomputes usedSize from the lines.
            usedSize = UtilClone.clone(other.UsedSize);
            FixedSize = other.FixedSize;
            UseFixedSizeX = other.UseFixedSizeX;
            UseFixedSizeY = other.UseFixedSizeY;
            DefaultFontId = other.DefaultFontId;
            Layer = other.Layer;
            UseFade = other.UseFade;
            Fade = other.Fade.clone();

            HasDrawnBorderForTexts = other.HasDrawnBorderForTexts;
            HasDrawnBorderForIcons = other.HasDrawnBorderForIcons;
            DrawnBorderColor = UtilClone.clone(other.DrawnBorderColor);
            DrawnBorderSize = other.DrawnBorderSize;

            ValidDrawingStart = other.ValidDrawingStart;
            ValidDrawingLength = other.ValidDrawingLength;

            initialize(Lines);
        }

        private void init(TextParser parserReference, Vector2 position, Color foregroundColor, TextBackground background, int defaultFontId, int layer, List<TextLine> lines) {
            ForegroundColor = foregroundColor;
            Background = background;
            // Background.initialize runs before the block's position, size and alpha are assigned,
            // so it sees those fields at their defaults.
            if (Background != null) {
                Background.BlockReference = this;
                Background.initialize();
            }
            ParserReference = parserReference;
            this.position = position;
            usedSize = Vector2.Zero;
            DefaultFontId = defaultFontId;
            Layer = layer;
            UseFade = false;
            // The new Fade is moved to its end at once. While UseFade is false it has no effect on
            // alpha, until show or hide turns it on.
            Fade = new Dynamic(Dynamic.Style.Single, 1, 0.1f, 0);
            Fade.setToEnd();
            BackgroundAlpha = 1;
            ForegroundAlpha = 1;

            HasDrawnBorderForTexts = false;
            HasDrawnBorderForIcons = false;
            DrawnBorderColor = Color.Black;
            DrawnBorderSize = 1;
            
            ValidDrawingStart = 0;
            ValidDrawingLength = -1;

            initialize(lines);
        }
        /// <summary>
        /// Order matters: setSize reads the line positions set first, and element alignment offsets
        /// are refreshed only after the block size is known. This runs again after every position
        /// or text change.
        /// </summary>
        private void initialize(List<TextLine> lines) {
            Lines = lines;
            foreach (var line in Lines) {
                line.initializeReference(this);
            }

            setPositionOfLines();
            setSize();
            
            foreach (var line in Lines) {
                foreach (var element in line.Elements) {
                    element.updateAlignmentOffset();
                }
            }
        }
        public void initializeBackground(TextBackground background) {
            Background = background;
            Background.BlockReference = this;
        }
        private void setVisibility() {
            // The block counts as visible while either layer has any alpha, checked after this
            // update's fade step.
            _visible = (BackgroundAlpha > 0 || ForegroundAlpha > 0);
        }
        private void setPositionOfLines() {
            // Lines stack from the block's top. Each starts at the running y, shifted by its own
            // left and top padding, and y then grows by the line height. For example, a start y of
            // 20 with heights 16 and 12 puts the lines at 20 and 36, plus padding.
            Vector2 position = this.position;
            foreach (TextLine line in Lines) {
                line.Position = position + new Vector2(line.Padding.D, line.Padding.A);
                line.setPositionOfElements();
                position.Y += line.Size.Y;
            }
        }
        private void setSize() {
            // Measures the bounding box of all line rectangles. With no lines the extremes never
            // change, and MinValue minus MaxValue overflows to negative infinity on both axes.
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (TextLine line in Lines) {
                minX = (float)Math.Min(line.Position.X, minX);
                minY = (float)Math.Min(line.Position.Y, minY);
                maxX = (float)Math.Max(line.Position.X + line.Size.X, maxX);
                maxY = (float)Math.Max(line.Position.Y + line.Size.Y, maxY);
            }
            usedSize = new Vector2(maxX - minX, maxY - minY);
        }

        public void update(GameTime gameTime) {
            if (!isActive && WasActive) {
                WasActive = false;
            }

            // Fade advances before visibility and background alpha are computed, so this update
            // already uses the new fade value.
            Fade.update(gameTime);
            setVisibility();
            if (Background != null) {
                // The background colour's alpha follows the faded background alpha on every
                // update. Background and lines update only while visible.
                Background.Colour.setAlpha(BackgroundAlpha);
                if (Visible) {
                    Background.update(gameTime);
                }
            }
            if (Visible) {
                foreach (TextLine line in Lines) {
                    line.update(gameTime);
                }
            }
        }
        public void draw(GameTime gameTime) {
            // Uses the visibility from the last update; before the first update it is false and
            // nothing is drawn.
            if (Visible) {
                if (Background != null) {
                    // (backgrounds other than 3x3 ones are drawn even when there are no lines)
                    if (!(Background is TextBackground3x3) || Lines.Count > 0) {
                        Background.draw(gameTime);
                    }
                }
                if (Lines.Count > 0) {
                    foreach (TextLine line in Lines) {
                        line.draw(gameTime);
                    }
                }
            }
        }

        public void setPosition(float x, float y) {
            setPosition(new Vector2(x, y));
        }
        public void setPosition(Vector2 position) {
            // A NaN coordinate is replaced by 0 before the lines are laid out again.
            if (float.IsNaN(position.X)) {
                position = new Vector2(0, position.Y);
            }
            if (float.IsNaN(position.Y)) {
                position = new Vector2(position.X, 0);
            }
            this.position = position;
            initialize(Lines);
        }
        public void setText(Vector2 position, Vector2 size, string text) {
            // Both axes become fixed, so the parser receives size.X as its width limit.
            FixedSize = size;
            UseFixedSizeX = true;
            UseFixedSizeY = true;
            setText(position, text);
        }
        public void setText(Vector2 position, string text) {
            this.position = position;
            setText(text);
        }
        public void setText(string text) {
            // Passes the current effective width and whether it is fixed, so the parser can wrap.
            // The parsed lines replace the old list and are re-linked to this block.
            TextBlock block = ParserReference.parse(position, Layer, DefaultFontId, text, UseFixedSizeX, (int)UsedSize.X);
            initialize(block.Lines);
        }
        public void setTextOfLine(TextLine line) {
            int index = -1;
            // Finds the line's index; a line not in this block leaves the block unchanged.
            for (int i = 0; i < Lines.Count; i++) {
                if (line == Lines.ElementAt(i)) {
                    index = i;
                    break;
                }
            }
            if (index >= 0) {
                line.transferChangesToCode();
                string text = line.recreateText();

                // One line's text may parse into several lines. They replace the original at the
                // same index before the whole block is laid out again.
                TextBlock block = ParserReference.parse(position, Layer, DefaultFontId, text, UseFixedSizeX, (int)UsedSize.X);

                Lines.RemoveAt(index);
                Lines.InsertRange(index, block.Lines);
                initialize(Lines);
            }
        }

        public override string ToString() {
            string text = "";
            if (Lines.Count > 0) {
                text = Lines[0].ToString();
            }
            for (int i = 1; i < Lines.Count; i++) {
                // Joins lines with CRLF for display. recreateText instead joins them with the
                // line-break command character, so its output parses back into the same line
                // split.
                text += "\r\n" + Lines[i];
            }
            return text;
        }
        public string recreateText() {
            string text = "";
            for (int i = 0; i < Lines.Count; i++) {
                text += (i > 0 ? CommandLineBreak.CommandChar.ToString() : "") + Lines.ElementAt(i).recreateText();
            }
            return text;
        }

        public TextElement getElementByHandle(int handleId) {
            foreach (var l in Lines) {
                foreach (var e in l.Elements) {
                    // Returns the first element with this handle across all lines, or null if none
                    // matches.
                    if (e.HandleId == handleId) {
                        return e;
                    }
                }
            }
            return null;
        }

        public void transferChangesToCode() {
            foreach (var line in Lines) {
                line.transferChangesToCode();
            }
        }
        public void recalculateBlock() {
            // Round-trips through text: the lines are turned back into markup and parsed again,
            // which rebuilds the layout.
            string text = recreateText();
            setText(text);
        }

        public TextBlock clone() {
            return new TextBlock(this);
        }

        public void overwriteScale(Vector2 scale, bool doRecalculate) {
            foreach (TextLine line in Lines) {
                foreach (TextElement element in line.Elements) {
                    // Sets the scale on every element. The layout only follows when doRecalculate
                    // is true, and then changes are transferred before recalculating, in the same
                    // order as setTextOfLine.
                    element.Scale = scale;
                }
            }
            if (doRecalculate) {
                transferChangesToCode();
                recalculateBlock();
            }
        }

        public void show() {
            WasActive = false;
            isActive = true;
            UseFade = true;
            // The two halves differ only in Fade.Active, so the test reduces to Fade.End == 0.
            // When End is 1, show changes the flags only.
            if ((Fade.Active && Fade.End == 0) || (!Fade.Active && Fade.End == 0)) {
                if (Fade.IsSwapped) {
                    Fade.activate();
                } else {
                    Fade.swap(true);
                }
            }
        }
        public void hide() {
            WasActive = true;
            isActive = false;
            UseFade = true;
            // Mirrors show with Fade.End == 1: hide turns fading on but steers Fade only when it
            // currently ends at 1.
            if ((Fade.Active && Fade.End == 1) || (!Fade.Active && Fade.End == 1)) {
                if (!Fade.IsSwapped) {
                    Fade.activate();
                } else {
                    Fade.swap(true);
                }
            }
         }
    }
}
