/*
 * Draws a texture region as an icon with a parsed text block beside it. It adds a hover highlight
 * drawn through the texture's silhouette, and it can show a tooltip that follows the cursor.
 * Property setters only raise the ReparseText and RefreshInputAreas flags. update consumes those
 * flags: it rebuilds the text block, sizes the three hover input regions to the icon's source
 * rectangle, and places the text relative to the icon. checkInputs blocks the inputs while the
 * element is hidden or globally blocked, and turns their states into hover callbacks and tooltip
 * show or hide. draw renders the icon, its highlight, the text and, while hovered, the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    public class LabeledIcon: Element, IElementDrawable, IElementTexture, IElementText, IElementTooltip
    {
        #region EVENTS

        public delegate void HoverMethod(Element sender);
        /// <summary>
        /// Called from checkInputs on every check in which the hover input is active, except on the
        /// first run or while IsIgnoringInput is set.
        /// </summary>
        public HoverMethod OnHover;

        public delegate void HoverEnterMethod(Element sender);
        /// <summary>
        /// Called when the cursor enters, but skipped on both the first and the second run;
        /// entering also restarts the highlight effect.
        /// </summary>
        public HoverEnterMethod OnHoverEnter;

        public delegate void HoverLeaveMethod(Element sender);
        /// <summary>
        /// Called when the cursor leaves, skipped only on the first run; the highlight effect is
        /// restarted here as well.
        /// </summary>
        public HoverLeaveMethod OnHoverLeave;

        public delegate void TooltipShowMethod(Element sender);
        /// <summary>
        /// Called just before the tooltip is shown on hover enter, and only when a tooltip exists.
        /// </summary>
        public TooltipShowMethod OnTooltipShow;

        #endregion
        #region INPUTS

        /// <summary>
        /// When set, the hover callbacks are skipped and the silhouette highlight is drawn with
        /// zero alpha, but the inputs are still checked and the tooltip still shows and hides.
        /// </summary>
        public bool IsIgnoringInput;

        public PlayerInput InputHover;
        public PlayerInput InputHoverEnter;
        public PlayerInput InputHoverLeave;

        /// <summary>
        /// True when any registered input is active; with the inputs from registerInputs that means
        /// the cursor is hovering, entering or leaving.
        /// </summary>
        public bool HasInteraction
        {
            get
            {
                foreach (PlayerInput input in Inputs)
                {
                    if (input.IsActive) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Margin added around the source rectangle for the hover area: D widens it to the left, A
        /// upward, B to the right and C downward, as used in update.
        /// </summary>
        public Point4 InputAreaGrow;

        #endregion
        #region EFFECTS

        /// <summary>
        /// Holds the highlight strength used as the silhouette's alpha factor; update sets it to
        /// its end while hovered and back to 0 once hover ends and the effect is no longer running.
        /// </summary>
        public Dynamic EffectHighlight;
        public Color EffectHighlightColor;

        #endregion
        #region IELEMENT

        protected int layer;

        /// <summary>
        /// Top-left corner derived from Position and Origin, where the X origin only counts when
        /// IsCentered. Example: Position (100,50) and Origin (8,4) give (92,46) when centered and
        /// (100,46) when not. The setter applies the inverse.
        /// </summary>
        public Vector2 OriginPosition
        {
            get { return Position + new Vector2(IsCentered ? -Origin.X : 0, -Origin.Y); }
            set { Position = new Vector2(value.X + (IsCentered ? Origin.X : 0), value.Y + Origin.Y); }
        }
        public Vector2 Position
        {
            get { return position; }
            // The value is rounded before it is stored, and the flags are raised only when the
            // rounded position differs, so small moves that round to the same point cause no
            // reparse.
            set
            {
                Vector2 roundValue = UtilMath.round(value);
                if (roundValue != position)
                {
                    position = roundValue;

                    ReparseText = true;
                    RefreshInputAreas = true;
                }
            }
        }
        public Point Size
        {
            get { return size; }
            // Setting Size flags the input areas for refresh, although update sizes them from
            // Source rather than from Size.
            set
            {
                size = value;

                RefreshInputAreas = true;
            }
        }

        public bool Visible { get; set; }
        public Color Color { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; }

        public SpriteEffects SpriteEffects { get; set; }
        public int Layer
        {
            get { return layer; }
            // Raises ReparseText because the text block receives its layer when it is created.
            set
            {
                layer = value;

                ReparseText = true;
            }
        }

        #endregion
        #region IELEMENTTEXTURE

        public int TextureId { get; set; }
        public Nullable<Rectangle> Source { get; set; }
        /// <summary>
        /// Drawn instead of Source while UseHoverSource is set and the hover input is active.
        /// </summary>
        public Nullable<Rectangle> HoverSource { get; set; }
        public bool UseHoverSource;

        public UtilFlags.DrawType DrawType { get; set; }

        /// <summary>
        /// When set, draw skips the main texture but still draws the silhouette highlight. Copies
        /// always start with it cleared.
        /// </summary>
        public bool IgnoreSourceDrawing { get; set; }

        #endregion
        #region IELEMENTTEXT

        protected int fontId;
        public int FontId
        {
            get { return fontId; }
            set
            {
                fontId = value;

                ReparseText = true;
            }
        }

        protected string text;
        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;

                ReparseText = true;
            }
        }

        /// <summary>
        /// Raised by text, font, layer and position changes, and cleared by update or refresh once
        /// a new text block has been built.
        /// </summary>
        public bool ReparseText { get; set; }
        public bool IsTextLocalized { get; set; }
        public int TextLocalizationFlag { get; set; }
        public int TextLocalizationId { get; set; }

        #endregion
        #region IELEMENTTOOLTIP

        public TextBlock Tooltip { get; set; }
        /// <summary>
        /// Gates both showing and hiding on hover and drawing the tooltip, while IsTooltipDrawn
        /// only gates drawing.
        /// </summary>
        public bool IsTooltipActive { get; set; }
        public bool IsTooltipDrawn { get; set; }
        public Vector2 TooltipOffset { get; set; }

        #endregion
        #region THIS

        /// <summary>
        /// Rebuilt from scratch by parseText, and null when FontId is negative or Text is null; in
        /// that case no label is positioned or drawn.
        /// </summary>
        protected TextBlock textBlock;
        /// <summary>
        /// Passed to InputManager.isBlockedGlobally in checkInputs, and defaults to -1.
        /// </summary>
        public int GlobalBlockIndex;

        public bool IsCentered;
        public bool IsIconLeft;
        /// <summary>
        /// Horizontal pixel gap between the icon and the text, which refresh also counts into Size.
        /// </summary>
        public int IconTextGap;

        public bool ReparseBounds;

        public Vector2 TextOffset;
        public Color TextColor;

        #endregion

        /// <summary>
        /// Each argument is unboxed to int, so it must be a boxed int or a boxed enum with an int
        /// underlying type; anything else throws InvalidCastException.
        /// </summary>
        public LabeledIcon(object textureId, object fontId, object layer) : base(Vector2.Zero)
        {
            init(
                (int)textureId,
                (int)fontId,
                (int)layer
            );
        }

        /// <summary>
        /// Callbacks are shared as the same delegates, the tooltip is cloned, and IsIgnoringInput
        /// and IgnoreSourceDrawing are reset to false rather than copied. The text block is not
        /// copied, but setting Text raises ReparseText, so the copy builds its own block on its
        /// next update.
        /// </summary>
        public LabeledIcon(LabeledIcon other) : base(other)
        {
            RefreshInputAreas = true;

            IsIgnoringInput = false;

            OnHover = other.OnHover;
            OnHoverEnter = other.OnHoverEnter;
            OnHoverLeave = other.OnHoverLeave;
            OnTooltipShow = other.OnTooltipShow;

            Visible = other.Visible;
            Color = UtilClone.clone(other.Color);
            Rotation = other.Rotation;
            Scale = other.Scale;
            SpriteEffects = other.SpriteEffects;
            Layer = other.Layer;

            TextureId = other.TextureId;
            if (other.Source.HasValue) Source = UtilClone.clone(other.Source.Value);
            if (other.HoverSource.HasValue) HoverSource = UtilClone.clone(other.HoverSource.Value);
            UseHoverSource = other.UseHoverSource;
            IgnoreSourceDrawing = false;
            DrawType = other.DrawType;

            FontId = other.FontId;
            Text = other.Text;
            IsTextLocalized = other.IsTextLocalized;
            TextLocalizationFlag = other.TextLocalizationFlag;
            TextLocalizationId = other.TextLocalizationId;

            if (other.Tooltip != null) Tooltip = other.Tooltip.clone();
            IsTooltipActive = other.IsTooltipActive;
            IsTooltipDrawn = other.IsTooltipDrawn;
            TooltipOffset = other.TooltipOffset;

            InputAreaGrow = other.InputAreaGrow.clone();
            GlobalBlockIndex = other.GlobalBlockIndex;

            IsCentered = other.IsCentered;
            IsIconLeft = other.IsIconLeft;
            IconTextGap = other.IconTextGap;
            TextOffset = UtilClone.clone(other.TextOffset);
            TextColor = UtilClone.clone(other.TextColor);
        }

        private void init(
            int textureId, int fontId, int layer
        )
        {
            RefreshInputAreas = true;

            Visible = true;
            Color = Color.White;
            Rotation = 0;
            Scale = Vector2.One;
            SpriteEffects = 0;
            Layer = layer;

            TextureId = textureId;
            Source = null;
            
            FontId = fontId;
            Text = "";
            // The Layer, FontId and Text setters above each raised ReparseText. Clearing it here
            // means no text block exists until one of those setters, or Position, runs again.
            ReparseText = false;

            IsTooltipActive = true;
            IsTooltipDrawn = true;

            InputAreaGrow = new Point4(0, 0, 0, 0);

            // Offset of the tooltip from the cursor position.
            TooltipOffset = new Vector2(30, 30);
            GlobalBlockIndex = -1;

            IsCentered = false;
            IsIconLeft = true;
            IconTextGap = 0;

            ReparseBounds = false;

            TextOffset = Vector2.Zero;
            TextColor = Color.White;
        }
        protected override void registerInputs()
        {
            base.registerInputs();

            // Each input starts with an empty region, and update replaces it with the icon's box
            // once a Source is set.
            InputHover = new PlayerInput(
                "", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.Hover), null, null, true
            );
            InputHoverEnter = new PlayerInput(
                "", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.HoverEnter), null, null, true
            );
            InputHoverLeave = new PlayerInput(
                "", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.HoverLeave), null, null, true
            );

            // HasInteraction and the area refresh in update iterate over this list.
            Inputs = new List<PlayerInput>() { InputHover, InputHoverEnter, InputHoverLeave };
        }

        protected override void registerEffects()
        {
            base.registerEffects();

            // The 0 to 0.2 range is the highlight alpha before draw scales it by the element's own
            // alpha.
            EffectHighlight = new Dynamic(Dynamic.Style.Single, new float[] { 0, 0.2f }, 200);
            EffectHighlightColor = new Color(255, 255, 255);

            Effects = new List<Dynamic>() { EffectHighlight };
        }

        /// <summary>
        /// Creates the tooltip with a fixed width of tooltipWidth and the given fade factor, then
        /// hides it; hoverEnterTooltip shows it again.
        /// </summary>
        public void initializeTooltip(TextParser parserReference, TextBackground tooltipBackground,
            int tooltipFontId, float tooltipFadeFactor, int tooltipWidth, int tooltipLayer)
        {
            Tooltip = new TextBlock(
                parserReference, Color.White,
                tooltipBackground, tooltipFontId, tooltipLayer
            );
            Tooltip.UseFixedSizeX = true;
            Tooltip.FixedSize = new Vector2(tooltipWidth, 0);
            Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
            Tooltip.hide();
        }

        /// <summary>
        /// Rebuilds the text if flagged, then sets the width to icon width plus gap plus text
        /// width, and the height to icon height plus text height. Example: a 16x16 source, gap 4
        /// and text 40x12 give Size (60,28). Without a source or text block, Size is left
        /// unchanged.
        /// </summary>
        public void refresh()
        {
            if (ReparseText) parseText();
            if (Source.HasValue && textBlock != null)
            {
                Rectangle icon = Source.Value;
                Size = new Point(icon.Width + IconTextGap + (int)textBlock.UsedSize.X, icon.Height + (int)textBlock.UsedSize.Y);
            }

            RefreshInputAreas = true;
            ReparseText = false;
        }

        /// <summary>
        /// Writes the field directly so ReparseText is not raised, then parses at once instead of
        /// waiting for update.
        /// </summary>
        public void reloadLocalization()
        {
            if (IsTextLocalized)
            {
                text = Manager2D.GuiManager.Localization.get(TextLocalizationFlag, TextLocalizationId);

                parseText();
            }
        }
        /// <summary>
        /// Builds a new TextBlock at OriginPosition on every call; update then moves it beside the
        /// icon.
        /// </summary>
        public void parseText()
        {
            if (FontId >= 0 && Text != null)
            {
                textBlock = new TextBlock(Manager2D.GuiManager.TextParsing, FontId, Layer);
                textBlock.setText(OriginPosition, Text);
            }
            else textBlock = null;
        }

        public override void update(GameTime gameTime)
        {
            // Input areas are only rebuilt once a Source is set; until then the flag stays raised.
            if (RefreshInputAreas && Source.HasValue)
            {
                RefreshInputAreas = false;
                foreach (PlayerInput input in Inputs)
                {
                    // The area is the source rectangle at the icon's top-left, grown by
                    // InputAreaGrow. Example: Position (100,50), Origin (8,4), centered, a 16x16
                    // source and grow A=2, B=3, C=4, D=5 give x 87, y 44, width 24, height 22.
                    input.updateAreaData(new RegionBox(
                        (int)Position.X + (IsCentered ? -(int)Origin.X : 0) - InputAreaGrow.D,
                        (int)Position.Y - (int)Origin.Y - InputAreaGrow.A,
                        Source.Value.Width + InputAreaGrow.D + InputAreaGrow.B,
                        Source.Value.Height + InputAreaGrow.A + InputAreaGrow.C
                    ));
                }
            }
            base.update(gameTime);

            if (ReparseText)
            {
                ReparseText = false;
                parseText();
            }

            if (textBlock != null)
            {
                // The text starts right of the icon by IconTextGap and is raised by half its
                // height plus half the icon height, using an integer half for the icon. Example:
                // gap 4, a 16x16 source and text 40x12 give the offset (20,-14). Without a source,
                // the icon counts as 0 by 0.
                Vector2 textOffset = new Vector2(IconTextGap + Source.GetValueOrDefault().Width,
                    -textBlock.UsedSize.Y / 2 - Source.GetValueOrDefault().Height / 2);
                textOffset += TextOffset;

                // Moves the text to the icon's left. With the same numbers, x becomes 20 - 8 - 16
                // - 40 = -44, so the text ends at -4, one gap before the icon.
                if (!IsIconLeft) textOffset += new Vector2(-2 * IconTextGap - Source.GetValueOrDefault().Width - textBlock.UsedSize.X, 0);

                textBlock.setPosition(Position + textOffset);
                textBlock.ForegroundColor = TextColor;
                textBlock.update(gameTime);
            }

            // Hover holds the highlight at full strength; once hover ends and the effect has
            // stopped running, it drops back to 0.
            if (InputHover.IsActive) EffectHighlight.Current = EffectHighlight.End;
            else if (!InputHover.IsActive && !EffectHighlight.Active) EffectHighlight.Current = 0;

            if (Tooltip != null)
            {
                // The tooltip follows the cursor at TooltipOffset, passed through forceOnScreen
                // with the tooltip's used size and a 50x50 point.
                Tooltip.setPosition(
                    Manager2D.ScreenManager.forceOnScreen(
                        Manager2D.GuiManager.CursorPosition + TooltipOffset,
                        Tooltip.UsedSize, new Point(50, 50)
                    )
                );
                Tooltip.update(gameTime);
            }
        }

        protected override void checkInputs()
        {
            // Hidden or globally blocked icons block all three inputs before the base check runs.
            bool blocked = !Visible || Manager2D.InputManager.isBlockedGlobally(GlobalBlockIndex);

            InputHover.Blocked = blocked;
            InputHoverEnter.Blocked = blocked;
            InputHoverLeave.Blocked = blocked;

            base.checkInputs();

            // No callbacks fire on the first run. IsIgnoringInput suppresses only these callbacks
            // and leaves the tooltip handling below untouched.
            if (!firstRun && !IsIgnoringInput)
            {
                if (InputHover.IsActive)
                {
                    hover();
                }
                if (InputHoverEnter.IsActive)
                {
                    hoverEnter();
                }
                if (InputHoverLeave.IsActive)
                {
                    hoverLeave();
                }
            }

            if (!firstRun && IsTooltipActive)
            {
                if (InputHoverEnter.IsActive)
                {
                    hoverEnterTooltip();
                }
                if (InputHoverLeave.IsActive)
                {
                    hoverLeaveTooltip();
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            if (Visible)
            {
                base.draw(gameTime);

                Nullable<Rectangle> source = Source;
                // Switches to HoverSource only while hovered and while UseHoverSource is set.
                if (UseHoverSource && InputHover.IsActive) source = HoverSource;

                // DrawType None skips the main texture but still draws the silhouette. Any other
                // draw type draws neither here, only the text and the tooltip.
                if (DrawType == UtilFlags.DrawType.Normal || DrawType == UtilFlags.DrawType.None)
                {
                    Vector2 origin = new Vector2(IsCentered ? Origin.X : 0, Origin.Y);
                    if (DrawType == UtilFlags.DrawType.Normal && !IgnoreSourceDrawing)
                    {
                        Manager2D.DrawManager.draw(
                            Manager2D.DrawManager.Textures.get(TextureId),
                            Position, source, Color,
                            Rotation, origin, Vector2.One,
                            SpriteEffects, Layer
                        );
                    }
                    // The silhouette is drawn over the icon in EffectHighlightColor, with alpha
                    // equal to the highlight value times the element's alpha. For example, 0.2 ×
                    // 128/255 gives about 0.1, and the alpha is 0 while IsIgnoringInput is set.
                    if (Manager2D.DrawManager.Textures.hasSilhouette(TextureId))
                    {
                        Manager2D.DrawManager.draw(
                            Manager2D.DrawManager.Textures.getSilhouette(TextureId),
                            Position, source,
                            Util.setAlpha(
                                EffectHighlightColor,
                                (IsIgnoringInput ? 0 : EffectHighlight.Current) * (Color.A / 255f)
                            ),
                            Rotation, origin, Vector2.One,
                            SpriteEffects, Layer
                        );
                    }
                }

                if (textBlock != null) textBlock.draw(gameTime);

                drawTooltip(gameTime);
            }
        }
        /// <summary>
        /// The tooltip is drawn only while hovered, with both tooltip flags set and a non-zero
        /// element alpha.
        /// </summary>
        public void drawTooltip(GameTime gameTime)
        {
            if (Tooltip != null)
            {
                if (IsTooltipDrawn && IsTooltipActive && InputHover.IsActive)
                {
                    if (Color.A > 0) Tooltip.draw(gameTime);
                }
            }
        }

        public void hover()
        {
            if (OnHover != null) OnHover(this);
        }
        public void hoverEnter()
        {
            if (!firstRun && !secondRun)
            {
                if (OnHoverEnter != null) OnHoverEnter(this);
                EffectHighlight.restart(true, InputHover.IsActive);
            }
        }
        public void hoverEnterTooltip()
        {
            if (Tooltip != null && !firstRun && !secondRun)
            {
                if (OnTooltipShow != null) OnTooltipShow(this);
                Tooltip.show();
            }
        }
        public void hoverLeave()
        {
            if (!firstRun)
            {
                if (OnHoverLeave != null) OnHoverLeave(this);
                EffectHighlight.restart(true, InputHover.IsActive);
            }
        }
        public void hoverLeaveTooltip()
        {
            if (Tooltip != null && !firstRun)
            {
                Tooltip.hide();
            }
        }

        public override Element clone()
        {
            return new LabeledIcon(this);
        }

        public override string ToString()
        {
            return "Labeled Icon:" + Id + " at {X:" + Position.X + ",Y:" + Position.Y + "}";
        }
    }
}
