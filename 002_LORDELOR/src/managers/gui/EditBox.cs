/*
 * Single-line text input drawn through a TextBlock, with a blinking caret, an optional background
 * and an optional fixed width that scrolls horizontally. While the box has focus, update takes
 * typed text from KeyboardHandler and filters it through AllowedKeys and UnallowedKeys. It inserts
 * that text at Cursor, then handles editing keys and mouse clicks that place the caret. Text
 * changes set ReparseText, and revalidate (through parseText when reparsing) recomputes the split
 * around the caret, the pixel offsets and the per-character accumulated widths used to hit-test
 * clicks. Enter raises OnEnter; a click focuses the box and raises OnClick. The box size is
 * recomputed on every update from the text, padding and MinBoxWidth or FixedBoxWidth.
 */
using LORDELOR.common;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.gui.text.textelements;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.managers.gui
{
    public class EditBox : Element, IElementDrawable, IElementTexture, IElementText, IElementFocusable
    {
        public delegate void EnterMethod(Element sender);

        /// <summary>
        /// Raised from update on every frame in which InputEnter is active; update does not check
        /// focus first.
        /// </summary>
        public EnterMethod OnEnter;

        public delegate void ClickMethod(Element sender);

        public ClickMethod OnClick;

        public PlayerInput InputEnter;
        public PlayerInput InputClick;

        protected int layer;
        #region IElementDrawable
        public bool Visible { get; set; }
        public Color Color { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; }
        public SpriteEffects SpriteEffects { get; set; }
        /// <summary>
        /// Setting the layer only marks the text for a reparse, which happens on the next update.
        /// </summary>
        public int Layer
        {
            get
            {
                return this.layer;
            }
            set
            {
                layer = value;
                this.ReparseText = true;
            }
        }
        #endregion

        #region IElementTexture
        public int TextureId { get; set; }

        public Rectangle? Source { get; set; }

        public Rectangle? HoverSource { get; set; }

        public bool UseHoverSource;
        public UtilFlags.DrawType DrawType { get; set; }

        public bool IgnoreSourceDrawing { get; set; }
        #endregion

        #region IElementText
        /// <summary>
        /// Looked up from fontId on every access, so a font change takes effect at once in
        /// measuring.
        /// </summary>
        public SpriteFont Font { get { return Manager2D.DrawManager.Fonts.get(fontId); } }

        protected int fontId;
        public int FontId
        {
            get
            {
                return this.fontId;
            }
            set
            {
                this.fontId = value;
                revalidate(true);
            }
        }

        protected String text;
        /// <summary>
        /// The setter stores the raw value and reparses at once: parseText cuts it to MaxLength and
        /// the cursor is clamped, but no AllowedKeys filtering is applied, unlike writeText and
        /// clear(String).
        /// </summary>
        public String Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                revalidate(true);
            }
        }

        public TextBlock Block;
        public bool ReparseText { get; set; }
        public bool IsTextLocalized { get; set; }
        public int TextLocalizationFlag { get; set; }
        public int TextLocalizationId { get; set; }
        #endregion

        #region IElementFocusable
        public bool IsFocused { get; set; }
        public int FocusOrderIndex { get; set; }
        #endregion

        private bool isCentered;
        public bool IsCentered
        {
            get
            {
                return this.isCentered;
            }
            set
            {
                this.isCentered = value;
                revalidate(true);
            }
        }

        private int maxLength;
        public int MaxLength
        {
            get
            {
                return this.maxLength;
            }
            set
            {
                this.maxLength = value;
                revalidate(true);
            }
        }

        public bool IsDrawingBlink;

        public List<String> AllowedKeys;
        public List<String> UnallowedKeys;

        /// <summary>
        /// Caret index between characters, kept within 0..TextLength by revalidate.
        /// </summary>
        public int Cursor;
        public String PreCursorText;
        public int PreCursorTextLength;
        public String AfterCursorText;
        public int AfterCursorTextLength;
        public int TextLength;

        /// <summary>
        /// Entry i is the pixel width of the first i+1 parsed characters or icons, each rounded
        /// separately; letter widths 5, 7 and 6 give 5, 12, 18.
        /// </summary>
        public float[] AccumulatedTextLengths;
        /// <summary>
        /// Added to the click's x relative to Position before the click is hit-tested against
        /// AccumulatedTextLengths.
        /// </summary>
        public float CursorSelectionOffsetX;

        public Vector2 TextBounds;
        /// <summary>
        /// Half the text width when centered, otherwise 0; text, caret and click handling are
        /// shifted left by it.
        /// </summary>
        public float CenteringOffset;
        public float PreCursorTextOffset;

        public int BlinkWidth;
        public int BlinkHeight;
        /// <summary>
        /// Milliseconds left in the current blink phase.
        /// </summary>
        public int BlinkCounter;
        public int BlinkVisibleTime;
        public int BlinkInvisibleTime;
        public Boolean BlinkVisible;
        public Color BlinkColor;
        /// <summary>
        /// Horizontal scroll applied to the caret when fixed-width text is shifted so that the
        /// caret stays in view; 0 otherwise.
        /// </summary>
        public float ValidDrawAreaBlinkOffset;

        /// <summary>
        /// Used only when FixedBoxWidth is 0 or less.
        /// </summary>
        public int MinBoxWidth;
        public int FixedBoxWidth;

        public Boolean HasBackground;
        public Color BackgroundColor;
        /// <summary>
        /// Judging by the drawing code, A pads the top, C the bottom, D the left and B the right.
        /// </summary>
        public Point4 BackgroundPadding;

        public EditBox(int fontId, int layer)
            : base(Vector2.Zero)
        {
            // Backing fields are set directly because the property setters reparse through Block,
            // which init has not created yet.
            this.fontId = fontId;
            this.layer = layer;
            this.text = "";
            this.IsDrawingBlink = true;
            this.isCentered = false;
            this.maxLength = 20;
            this.Color = Color.White;

            // Must follow the field assignments, since init builds Block from FontId and Layer and
            // revalidates using Font and text.
            this.init();
        }

        private void init()
        {
            this.Block = new TextBlock(Manager2D.GuiManager.TextParsing, this.FontId, this.Layer);
            this.Block.setText("");
            this.Block.show();

            AllowedKeys = new List<String>();
            // By default only lower- and uppercase letters are accepted; other characters need
            // addLetterSet or entries added to AllowedKeys.
            this.addLetterSet(KeyboardHandler.LetterSetType.Lowercase);
            this.addLetterSet(KeyboardHandler.LetterSetType.Uppercase);
            UnallowedKeys = new List<String>();

            this.Cursor = 0;
            this.PreCursorText = "";
            this.PreCursorTextLength = 0;
            this.AfterCursorText = "";
            this.AfterCursorTextLength = 0;
            this.TextLength = 0;

            this.TextBounds = Vector2.Zero;
            this.AccumulatedTextLengths = new float[0];
            this.CursorSelectionOffsetX = 0f;
            this.CenteringOffset = 0f;
            this.PreCursorTextOffset = 0f;

            this.BlinkWidth = 2;
            this.BlinkVisibleTime = 700;
            this.BlinkInvisibleTime = 700;
            this.BlinkCounter = BlinkVisibleTime;
            this.BlinkVisible = true;
            // Computes BlinkHeight and the cursor split from the font without a reparse, so the
            // caret has a height before the first update.
            this.revalidate(false);
            this.BlinkColor = Color.White;
            this.ValidDrawAreaBlinkOffset = 0f;

            this.MinBoxWidth = 0;
            this.FixedBoxWidth = 0;

            this.HasBackground = false;
            this.BackgroundColor = Color.Black;
            this.BackgroundPadding = Point4.Zero;

            this.InputEnter = new PlayerInput("edit_enter", 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Enter), null, null, null, null, true);
            // The click region starts empty; update replaces it every frame with the box bounds.
            this.InputClick = new PlayerInput("edit_click", 0, null, null, new InputMouse(PlayerInput.UsePressLock.IsPressLocked, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.LeftClick), null, null, true);

            this.IsFocused = false;
            this.FocusOrderIndex = -1;
        }

        /// <summary>
        /// init gives the copy its own Block, its own input objects and the default letter sets
        /// rather than the source's AllowedKeys and UnallowedKeys, and it resets the cursor;
        /// appearance and settings are copied after that.
        /// </summary>
        public EditBox(EditBox other)
            : base(other)
        {
            this.fontId = other.fontId;
            this.layer = other.layer;
            this.text = other.text;
            this.init();

            this.OnEnter = other.OnEnter;

            this.Visible = other.Visible;
            this.Color = other.Color.clone();
            this.Rotation = other.Rotation;
            this.Scale = other.Scale;
            this.SpriteEffects = other.SpriteEffects;

            this.layer = other.layer;

            this.TextureId = other.TextureId;
            if (other.Source != null)
            {
                this.Source = other.Source.Value.clone();
            }

            if (other.HoverSource != null)
            {
                this.HoverSource = other.HoverSource.Value.clone();
            }
            this.UseHoverSource = other.UseHoverSource;

            this.DrawType = other.DrawType;
            this.IgnoreSourceDrawing = false;

            this.fontId = other.fontId;
            this.text = other.text;
            this.CursorSelectionOffsetX = other.CursorSelectionOffsetX;

            this.IsDrawingBlink = other.IsDrawingBlink;

            this.isCentered = other.isCentered;
            this.maxLength = other.maxLength;

            this.BlinkColor = other.BlinkColor.clone();
            this.ValidDrawAreaBlinkOffset = other.ValidDrawAreaBlinkOffset;

            this.MinBoxWidth = other.MinBoxWidth;
            this.FixedBoxWidth = other.FixedBoxWidth;

            this.HasBackground = other.HasBackground;
            this.BackgroundColor = other.BackgroundColor.clone();
            this.BackgroundPadding = other.BackgroundPadding.clone();

            this.IsTextLocalized = other.IsTextLocalized;
            this.TextLocalizationFlag = other.TextLocalizationFlag;
            this.TextLocalizationId = other.TextLocalizationId;

            this.FocusOrderIndex = other.FocusOrderIndex;
            // Ensures the first update rebuilds the Block from the copied text, font and
            // MaxLength.
            this.ReparseText = true;
        }

        /// <summary>
        /// Adds each character of the chosen set as a one-character string and skips those already
        /// present, so calling it again adds no duplicates.
        /// </summary>
        public void addLetterSet(KeyboardHandler.LetterSetType letterSet)
        {
            String keySet = KeyboardHandler.LetterSets[(int)letterSet];
            for (int i = 0; i < keySet.Length; ++i)
            {
                char currentChar = keySet[i];
                if (!AllowedKeys.Contains(currentChar + ""))
                {
                    AllowedKeys.Add(currentChar + "");
                }
            }
        }

        public void moveCursorBy(int offset)
        {
            // Relative move; the result is clamped in revalidate, so offset -1 at cursor 0 stays
            // at 0.
            this.moveCursorTo(Cursor + offset);
        }

        /// <summary>
        /// Recomputes the caret split and offsets without reparsing, and restarts the blink so the
        /// caret shows right after moving.
        /// </summary>
        public void moveCursorTo(int cursor)
        {
            this.Cursor = cursor;
            this.revalidate(false);
            this.resetBlink();
        }

        public void moveCursorToEnd()
        {
            this.moveCursorTo(this.TextLength);
        }

        public void resetBlink()
        {
            this.BlinkCounter = this.BlinkVisibleTime;
            this.BlinkVisible = true;
        }

        public void clear()
        {
            this.Text = "";
        }

        /// <summary>
        /// Replaces the content with the filtered t (cut to MaxLength by the reparse in the Text
        /// setter) and puts the caret at the end.
        /// </summary>
        public void clear(String t)
        {
            this.text = "";
            this.Text = this.validate(t);
            this.moveCursorToEnd();
        }

        /// <summary>
        /// Filters t and inserts it at Cursor only if the whole filtered text fits within
        /// MaxLength, otherwise drops all of it: with MaxLength 20 and 19 characters, inserting
        /// "ab" adds nothing. The reparse is left to the next update.
        /// </summary>
        public void writeText(String t)
        {
            t = this.validate(t);
            if (this.text.Length + t.Length <= MaxLength)
            {
                this.text = this.text.Insert(this.Cursor, t);

                this.Cursor += t.Length;
                this.ReparseText = true;
            }
        }

        /// <summary>
        /// Keeps characters that are in AllowedKeys and not in UnallowedKeys, in their original
        /// order; empty input gives an empty result.
        /// </summary>
        public String validate(String t)
        {
            String result = "";

            String currentStr = t;
            for (int i = 0; i < currentStr.Length; ++i)
            {
                char currentChar = currentStr[i];
                String currentCharStr = currentChar + "";
                if (AllowedKeys.Contains(currentCharStr) && !UnallowedKeys.Contains(currentCharStr))
                {
                    result += currentCharStr;
                }
            }

            return result;
        }

        /// <summary>
        /// Optionally rebuilds the Block first, which may shorten text. The cursor is then clamped
        /// and the text split around it: for "abc" with Cursor 5, Cursor becomes 3, PreCursorText
        /// is "abc" and AfterCursorText is "". PreCursorTextOffset is the pixel x at which the
        /// caret is drawn.
        /// </summary>
        private void revalidate(bool reparse)
        {
            if (reparse)
            {
                this.parseText();
            }

            this.TextLength = this.text.Length;

            this.Cursor = UtilMath.force(this.Cursor, 0, TextLength);

            this.PreCursorTextLength = Cursor;
            this.AfterCursorTextLength = TextLength - Cursor;
            this.PreCursorText = this.text.Substring(0, this.PreCursorTextLength);
            this.PreCursorTextOffset = this.Font.MeasureString(this.PreCursorText).X;
            this.AfterCursorText = this.text.Substring(Cursor, this.AfterCursorTextLength);

            this.TextBounds = this.Font.MeasureString(this.text);

            if (this.IsCentered)
            {
                this.CenteringOffset = this.TextBounds.X / 2f;
            }
            else
            {
                this.CenteringOffset = 0f;
            }

            // The caret height is the height of "A" in the current font.
            this.BlinkHeight = (int)this.Font.MeasureString("A").Y;
        }

        public override void update(GameTime gameTime)
        {
            if (HasFocus)
            {
                KeyboardHandler.startTextInputListening();
                String inputText = KeyboardHandler.popTextInput();
                if (inputText != "")
                {
                    // Each typed character is written on its own, so MaxLength is checked per
                    // character: with 18 of 20 used, typing "abc" in one frame keeps "ab" and
                    // drops "c".
                    foreach (char c in inputText)
                    {
                        if (AllowedKeys.Contains(c + ""))
                        {
                            writeText(c + "");
                        }
                    }
                }
            }

            base.update(gameTime);

            this.Block.CombinedAlpha = this.Color.A / 255f;

            // Reparses before input handling, so clicks are hit-tested against widths that include
            // this frame's typed text.
            if (this.ReparseText)
            {
                this.revalidate(true);
            }

            this.handleInputs(gameTime);
            this.handleText(gameTime);
            this.handleBlinkCounter(gameTime);

            int boxWidth = 0;

            // With a fixed width, leading characters are skipped until the text before the caret
            // fits. With width 100 and 130 px of 10 px characters before the caret, offset grows
            // 10, 20, 30 and stops at 30 (130−30 ≤ 100); drawing starts 30 px in and the caret
            // moves left by 30.
            if (this.FixedBoxWidth > 0)
            {
                boxWidth = this.FixedBoxWidth;

                this.Block.ValidDrawingLength = this.FixedBoxWidth;
                this.Block.ValidDrawingStart = 0;
                this.ValidDrawAreaBlinkOffset = 0f;
                float prevCursorTextLength = UtilText.measure(Font, this.PreCursorText).X;
                if (prevCursorTextLength > this.FixedBoxWidth)
                {
                    float offset = 0f;
                    for (int i = 0; i < PreCursorText.Length; ++i)
                    {
                        offset += UtilText.measure(Font, PreCursorText[i] + "").X;
                        if (prevCursorTextLength - offset <= this.FixedBoxWidth)
                        {
                            break;
                        }
                    }

                    this.Block.ValidDrawingStart = (int)offset;
                    this.ValidDrawAreaBlinkOffset = -(int)offset;
                }
            }
            else
            {
                // Otherwise the box is the larger of MinBoxWidth plus horizontal padding and the
                // block's used width.
                boxWidth = (int)UtilMath.max(this.MinBoxWidth + this.BackgroundPadding.B + this.BackgroundPadding.D, this.Block.UsedSize.X);
            }

            // Height is at least the caret height plus vertical padding.
            this.Size = new Point(boxWidth, (int)UtilMath.max(this.BlinkHeight + this.BackgroundPadding.A + this.BackgroundPadding.C, this.Block.UsedSize.Y));

            // handleMouseInput already ran this frame, so the updated bounds apply to the next
            // frame's click test.
            this.InputClick.updateAreaData(new RegionBox((int)Position.X, (int)Position.Y, Size.X, Size.Y));
            this.InputEnter.update(gameTime);
            if (this.InputEnter.IsActive && OnEnter != null)
            {
                OnEnter(this);
            }

            // Focus is captured before HasCommonFocus is set from IsFocused, so gaining focus here
            // sends the caret to the end of the text.
            bool wasFocused = this.HasFocus;
            this.HasCommonFocus = IsFocused;

            if (Manager2D.InputManager.IsGamepadPrimaryUse)
            {
                // While the gamepad is the primary input, forced focus is dropped on every frame.
                this.HasForcedFocus = false;
            }

            if (!wasFocused && this.HasFocus)
            {
                this.moveCursorToEnd();
            }
        }

        public override void focus(bool forced)
        {
            // Does nothing when already focused; setting IsFocused keeps focus alive through
            // update's HasCommonFocus assignment.
            if (!HasFocus)
            {
                IsFocused = true;
                base.focus(forced);
            }
        }

        public override void unfocus()
        {
            // Text input listening is stopped here; update restarts it on any frame the box has
            // focus.
            KeyboardHandler.endTextInputListening();
            base.unfocus();
        }

        private void handleInputs(GameTime gameTime)
        {
            this.handleMouseInput(gameTime);
            this.handleKeyboardInput();
        }

        /// <summary>
        /// Hit-tests a click: the first accumulated width that is at least the click x gives index
        /// i, and the caret goes before character i. With widths 5, 12, 18, a click at 7 gives
        /// cursor 1, a click at 3 gives 0, and past 18 gives the end. The click then focuses the
        /// box and raises OnClick.
        /// </summary>
        private void handleMouseInput(GameTime gameTime)
        {
            this.InputClick.update(gameTime);
            if (this.InputClick.IsActive)
            {
                bool hasCursorMoved = false;
                //determine cursor index depending on clicked position
                float clickedMouseX = (MouseHandler.MousePosition.X - this.Position.X) + this.CursorSelectionOffsetX;
                for (int i = 0; i < this.AccumulatedTextLengths.Length; ++i)
                {
                    if (clickedMouseX <= this.AccumulatedTextLengths[i])
                    {
                        moveCursorTo(i);

                        hasCursorMoved = true;
                        break;
                    }
                }

                if (!hasCursorMoved)
                {
                    moveCursorTo(this.TextLength);
                }


                if (!HasFocus)
                {
                    focus(true);
                }

                if (this.OnClick != null)
                {
                    this.OnClick(this);
                }
            }
        }

        private void handleKeyboardInput()
        {
            if (HasFocus)
            {
                // Backspace removes the character before the caret and moves left; Delete removes
                // the one at the caret and keeps the caret in place. Home and End jump to the
                // ends, and the arrow keys move the caret by one.
                foreach (Keys key in KeyboardHandler.KeySets[(int)KeyboardHandler.KeySetType.EditboxActive])
                {
                    if (KeyboardHandler.isActive(key))
                    {
                        if (key == Keys.Back || key == Keys.Delete)
                        {
                            if (KeyboardHandler.isActiveSmart(Keys.Back))
                            {
                                if (this.text.Length > 0 && this.Cursor > 0)
                                {
                                    this.text = this.text.Remove(this.Cursor - 1, 1);
                                    moveCursorBy(-1);
                                }
                            }
                            else if (KeyboardHandler.isActiveSmart(Keys.Delete))
                            {
                                if (this.text.Length > 0 && this.Cursor < this.text.Length)
                                {
                                    this.text = this.text.Remove(this.Cursor, 1);
                                }
                            }
                            // Set whenever Back or Delete is active, even if nothing was removed,
                            // so the next update reparses.
                            this.ReparseText = true;
                        }
                        else if (KeyboardHandler.isActiveSmart(Keys.Home))
                        {
                            this.moveCursorTo(0);
                        }
                        else if (KeyboardHandler.isActiveSmart(Keys.End))
                        {
                            this.moveCursorTo(this.text.Length);
                        }
                    }

                    if (KeyboardHandler.isActiveSmart(key))
                    {
                        if (key == Keys.Left)
                        {
                            this.moveCursorBy(-1);
                        }
                        else if (key == Keys.Right)
                        {
                            this.moveCursorBy(1);
                        }

                    }


                }
            }
        }

        private void handleText(GameTime gameTime)
        {
            // The block is shifted left by CenteringOffset, so centered text sits around Position.
            this.Block.setPosition(this.Position + new Vector2(-this.CenteringOffset, 0));
            this.Block.update(gameTime);
        }

        private void handleBlinkCounter(GameTime gameTime)
        {
            // Alternates phases and carries the overshoot: at 700 left in the visible phase, a 720
            // ms frame leaves −20, which becomes 680 of the invisible phase.
            this.BlinkCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (this.BlinkCounter <= 0)
            {
                this.BlinkCounter += this.BlinkVisible ? this.BlinkInvisibleTime : this.BlinkVisibleTime;
                this.BlinkVisible = !this.BlinkVisible;
            }
        }

        public override void draw(GameTime gameTime)
        {
            drawBackground(gameTime);
            base.draw(gameTime);

            this.drawText(gameTime);
            this.drawBlink();
        }

        private void drawBackground(GameTime gameTime)
        {
            if (this.HasBackground)
            {
                // The background alpha is the lower of the background's alpha and the element's
                // alpha.
                float combinedChannelAlpha = UtilMath.min((int)this.BackgroundColor.A, (int)this.Color.A) / 255f;

                // A 1×1 white pixel is scaled to the box size plus padding. When centered it is
                // placed left of Position by half of that padded width; otherwise it is offset by
                // the left padding. In both cases it is raised by the top padding.
                Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixelTextureId,
                    Position + new Vector2(this.IsCentered ? -(this.Size.X + this.BackgroundPadding.B + this.BackgroundPadding.D) / 2f : -BackgroundPadding.D, -BackgroundPadding.A),
                    new Rectangle(0, 0, 1, 1),
                    BackgroundColor.setAlpha(combinedChannelAlpha),
                    0f, Vector2.Zero, new Vector2(this.Size.X + this.BackgroundPadding.D + this.BackgroundPadding.B, this.Size.Y + this.BackgroundPadding.A + this.BackgroundPadding.C), this.Layer);
            }
        }

        private void drawText(GameTime gameTime)
        {
            this.Block.draw(gameTime);
        }

        private void drawBlink()
        {
            if (this.BlinkVisible && HasFocus)
            {
                // Caret x is Position minus CenteringOffset minus 1, plus the pre-caret width and
                // the scroll offset; it starts 3 px above and is 2 px taller than BlinkHeight.
                Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel,
                                            this.Position + new Vector2(-this.CenteringOffset - 1 + this.PreCursorTextOffset + this.ValidDrawAreaBlinkOffset, -3),
                                            null,
                                            this.BlinkColor.setAlpha(this.Color.A / 255f),
                                            0f, Vector2.Zero,
                                            new Vector2(this.BlinkWidth,
                                            this.BlinkHeight + 2),
                                            SpriteEffects.None, this.Layer);
            }
        }

        public void reloadLocalization()
        {
        }

        /// <summary>
        /// Cuts text to MaxLength, loads it into the Block and rebuilds AccumulatedTextLengths over
        /// every line's text and icon elements. With a negative font id or null text, the block is
        /// emptied and the old widths are kept. Both paths clear ReparseText and restart the blink.
        /// </summary>
        public void parseText()
        {
            if (this.fontId >= 0 && this.text != null)
            {
                if (this.text.Length > 0 && this.text.Length > this.MaxLength)
                {
                    this.text = this.text.Substring(0, this.MaxLength);
                }

                this.Block.setText(this.OriginPosition, this.text);
                List<float> accumulatedLengths = new List<float>();

                foreach (TextLine line in this.Block.Lines)
                {
                    foreach (TextElement element in line.Elements)
                    {
                        if (element is TextElementText)
                        {
                            TextElementText textElement = (TextElementText)element;

                            for (int i = 0; i < textElement.Text.Length; ++i)
                            {
                                // Each letter is measured on its own, scaled by the element's X
                                // scale and rounded before it is added to the running total.
                                int letterWidth = (int)UtilMath.round(textElement.Font.MeasureString(textElement.Text[i] + "").X * textElement.Scale.X);

                                accumulatedLengths.Add(letterWidth + (accumulatedLengths.Count > 0 ? accumulatedLengths.Last() : 0f));
                            }
                        }
                        else if (element is TextElementIcon)
                        {
                            TextElementIcon iconElement = (TextElementIcon)element;

                            // An icon counts as one caret slot as wide as its scaled size.
                            accumulatedLengths.Add(iconElement.ScaledSize.X + (accumulatedLengths.Count > 0 ? accumulatedLengths.Last() : 0f));
                        }
                    }
                }

                this.AccumulatedTextLengths = accumulatedLengths.ToArray();
            }
            else
            {
                this.Block.setText(this.OriginPosition, "");
            }


            ReparseText = false;
            this.resetBlink();
        }

        public override Element clone()
        {
            // Cloning goes through the copy constructor, so the clone gets its own Block and input
            // objects.
            return new EditBox(this);
        }

        public override string ToString()
        {
            return "EditBox: " + this.text;
        }
    }
}
