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
    /// <summary>
    /// A GUI label that is structured similar to an hypertext.
    /// </summary>
    public class AnnotatedLabel : Element, IElementDrawable, IElementText, IElementTooltip
    {
        public delegate void HoverMethod(Element sender);
        public HoverMethod OnHover;

        public delegate void HoverEnterMethod(Element sender);
        public HoverEnterMethod OnHoverEnter;

        public delegate void HoverLeaveMethod(Element sender);
        public HoverLeaveMethod OnHoverLeave;

        public delegate void TooltipShowMethod(Element sender);
        public TooltipShowMethod OnTooltipShow;

        /// <summary>
        /// Is this element ignoring its own input?
        /// </summary>
        public bool IsIgnoringInput;

        /// <summary>
        /// The hover input.
        /// </summary>
        public PlayerInput InputHover;

        /// <summary>
        /// The hover enter input.
        /// </summary>
        public PlayerInput InputHoverEnter;

        /// <summary>
        /// The hover leave input.
        /// </summary>
        public PlayerInput InputHoverLeave;

        /// <summary>
        /// The region input grow data.
        /// </summary>
        public Point4 InputAreaGrow;

        /// <summary>
        /// The color highlight effect when the input is active.
        /// </summary>
        public Dynamic EffectHighlight;

        /// <summary>
        /// The color using in the highlight effect.
        /// </summary>
        public Color EffectHighlightColor;

        /// <summary>
        /// Does this label have a mouse interaction happening?
        /// </summary>
        public bool HasInteraction
        {
            get
            {
                foreach (PlayerInput input in this.Inputs)
                {
                    if (input.IsActive)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The origin position of the element.
        /// </summary>
        public Vector2 OriginPosition
        {
            get
            {
                return this.Position + new Vector2(-this.Origin.X, -this.Origin.Y);
            }
            set
            {
                this.Position = new Vector2(value.X + this.Origin.X, value.Y + this.Origin.Y);
            }
        }

        /// <summary>
        /// The position of the element.
        /// </summary>
        public new Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                Vector2 rounded = UtilMath.round(value);
                if (rounded != this.position)
                {
                    this.position = rounded;
                    this.RefreshInputAreas = true;
                }
            }
        }

        /// <summary>
        /// The size of the element.
        /// </summary>
        public new Point Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
                this.RefreshInputAreas = true;
            }
        }

        /// <summary>
        /// Is this element visible?
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The color of the element's content.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// The rotation of the element in degrees.
        /// </summary>
        public new float Rotation { get; set; }

        private Vector2 scale;

        /// <summary>
        /// The scale of the element.
        /// </summary>
        public new Vector2 Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
                this.ReparseText = true;
            }
        }

        /// <summary>
        /// The SpriteEffects to apply to the element.
        /// </summary>
        public new SpriteEffects SpriteEffects { get; set; }

        /// <summary>
        /// The layer the element should be drawn.
        /// </summary>
        public new int Layer { get; set; }

        private int fontId;

        /// <summary>
        /// The font id of the text.
        /// </summary>
        public int FontId
        {
            get
            {
                return fontId;
            }
            set
            {
                this.fontId = value;
                ReparseText = true;
            }
        }

        private string text;

        /// <summary>
        /// The content of the text.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
                ReparseText = true;
            }
        }

        /// <summary>
        /// Is this element fully reparsing its text definition?
        /// </summary>
        public bool ReparseText { get; set; }

        /// <summary>
        /// Should this element's text be localized?
        /// </summary>
        public bool IsTextLocalized { get; set; }

        /// <summary>
        /// The localization flag the text uses.
        /// </summary>
        public int TextLocalizationFlag { get; set; }

        /// <summary>
        /// The localization id.
        /// </summary>
        public int TextLocalizationId { get; set; }

        /// <summary>
        /// The tooltip that's displayed upon hovering over the element.
        /// </summary>
        public TextBlock Tooltip { get; set; }

        /// <summary>
        /// Is the tooltip active?
        /// </summary>
        public bool IsTooltipActive { get; set; }

        /// <summary>
        /// Is the tooltip drawn?
        /// </summary>
        public bool IsTooltipDrawn { get; set; }

        public Vector2 TooltipOffset { get; set; }

        /// <summary>
        ///  Is the text supposed to be centered.
        /// </summary>
        public bool IsTextCentered;

        /// <summary>
        /// The index used to check whether input is blocked globally.
        /// </summary>
        public int GlobalBlockIndex;

        /// <summary>
        /// Creates a new annotated label.
        /// </summary>
        public AnnotatedLabel(Object fontId, Object layer)
            : base(Vector2.Zero)
        {
            this.init((int)fontId, (int)layer);
        }

        /// <summary>
        /// Creates a new annotated label that is a clone of another.
        /// </summary>
        public AnnotatedLabel(AnnotatedLabel other)
            : base(other)
        {
            this.RefreshInputAreas = true;

            this.IsIgnoringInput = false;
            
            this.OnHover = other.OnHover;
            this.OnHoverEnter = other.OnHoverEnter;
            this.OnHoverLeave = other.OnHoverLeave;
            this.OnTooltipShow = other.OnTooltipShow;

            this.Visible = other.Visible;
            this.Color = other.Color.clone();
            this.Rotation = other.Rotation;
            this.Scale = other.Scale;
            this.SpriteEffects = other.SpriteEffects;
            this.Layer = other.Layer;
            this.FontId = other.FontId;
            this.Text = other.Text;
            this.IsTextLocalized = other.IsTextLocalized;
            this.TextLocalizationFlag = other.TextLocalizationFlag;
            this.TextLocalizationId = other.TextLocalizationId;
            this.ReparseText = true;
            this.IsTextCentered = other.IsTextCentered;
            this.GlobalBlockIndex = other.GlobalBlockIndex;

            if (other.Tooltip != null)
            {
                this.Tooltip = other.Tooltip.clone();
            }
            this.IsTooltipActive = other.IsTooltipActive;
            this.IsTooltipDrawn = other.IsTooltipDrawn;
            this.TooltipOffset = other.TooltipOffset;

            this.InputAreaGrow = other.InputAreaGrow.clone();
        }

        /// <summary>
        /// Initializes the new element.
        /// </summary>
        private void init(int fontId, int layer)
        {
            this.RefreshInputAreas = true;

            this.Visible = true;
            this.Color = Color.White;
            this.Rotation = 0f;
            this.Scale = Vector2.One;
            this.SpriteEffects = SpriteEffects.None;
            this.Layer = layer;
            this.FontId = fontId;
            this.Text = "";
            this.ReparseText = false;
            this.IsTextCentered = true;
            this.Size = Point.Zero;
            this.IsTooltipActive = true;
            this.IsTooltipDrawn = true;
            this.InputAreaGrow = new Point4(0, 0, 0, 0);

            this.TooltipOffset = new Vector2(30f);

            this.GlobalBlockIndex = -1;
        }

        /// <summary>
        /// Reloads the text with the localization data.
        /// </summary>
        public void reloadLocalization()
        {
            if (this.IsTextLocalized)
            {
                this.text = Manager2D.GuiManager.Localization.get(this.TextLocalizationFlag, this.TextLocalizationId);
                this.parseText();
            }
        }

        /// <summary>
        /// Perform the text parsing.
        /// </summary>
        public void parseText()
        {
            this.ReparseText = false;
            Vector2 size = Manager2D.DrawManager.Fonts.get(this.fontId).MeasureString(this.text) * this.scale;
            this.Size = new Point((int)size.X, (int)size.Y);
        }

        protected override void registerInputs()
        {
            base.registerInputs();

            this.InputHover = new PlayerInput("", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock,
                    new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.Hover), null, null, true);

            this.InputHoverEnter = new PlayerInput("", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock,
                    new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.HoverEnter), null, null, true);

            this.InputHoverLeave = new PlayerInput("", 0, null, null,
                new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock,
                    new RegionBox(0, 0, 0, 0), true, InputMouse.MouseEvent.HoverLeave), null, null, true);

            this.Inputs = new List<PlayerInput>()
            {
                this.InputHover, this.InputHoverEnter, this.InputHoverLeave,
            };
        }

        protected override void registerEffects()
        {
            base.registerEffects();

            this.EffectHighlight = new Dynamic(Dynamic.Style.Single, new float[] { 0f, 0.2f }, 200);
            this.EffectHighlightColor = new Color(255, 255, 255);
            this.Effects = new List<Dynamic>()
            {
                this.EffectHighlight,
            };
        }

        /// <summary>
        /// Initializes this element's tooltip after all external references have been initialized.
        /// </summary>
        public void initializeTooltip(TextParser parserReference, TextBackground tooltipBackground,
            int tooltipFontId, float tooltipFadeFactor, int tooltipWidth, int tooltipLayer)
        {
            this.Tooltip = new TextBlock(parserReference, Color.White,
                tooltipBackground, tooltipFontId, tooltipLayer);
            this.Tooltip.UseFixedSizeX = true;
            this.Tooltip.FixedSize = new Vector2((float)tooltipWidth, 0);
            this.Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
            this.Tooltip.hide();
        }

        /// <summary>
        /// Refreshes the frame and input areas.
        /// </summary>
        public void refresh()
        {
            this.RefreshInputAreas = true;
        }

        /// <summary>
        /// Update the element.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            if (ReparseText)
            {
                parseText();
            }

            //refresh areas
            if (this.RefreshInputAreas)
            {
                this.RefreshInputAreas = false;
                foreach (PlayerInput input in this.Inputs)
                {
                    input.updateAreaData(new RegionBox((int)this.Position.X - (int)this.Origin.X - this.InputAreaGrow.D,
                        (int)this.Position.Y - (int)this.Origin.Y - this.InputAreaGrow.A,
                        this.Size.X + this.InputAreaGrow.D + this.InputAreaGrow.B,
                        this.Size.Y + this.InputAreaGrow.A + this.InputAreaGrow.C));
                }
            }

            base.update(gameTime);

            //update highlight direction
            if (this.InputHover.IsActive)
            {
                this.EffectHighlight.Current = this.EffectHighlight.End;
            }
            else if (!this.InputHover.IsActive
                && !this.EffectHighlight.Active)
            {
                this.EffectHighlight.Current = 0;
            }

            //update the tooltip
            if (this.Tooltip != null)
            {
                this.Tooltip.setPosition(Manager2D.ScreenManager.forceOnScreen(Manager2D.GuiManager.CursorPosition + this.TooltipOffset,
                    this.Tooltip.UsedSize, new Point(50, 50)));
                this.Tooltip.update(gameTime);
            }
        }

        /// <summary>
        /// Checks for this element's inputs.
        /// </summary>
        protected override void checkInputs()
        {
            //auto-block input when invisible or globally blocked
            bool block = !this.Visible || Manager2D.InputManager.isBlockedGlobally(this.GlobalBlockIndex);
            
            this.InputHover.Blocked = block;
            this.InputHoverEnter.Blocked = block;
            this.InputHoverLeave.Blocked = block;

            base.checkInputs();

            //no input ignorance
            if (!this.firstRun && !this.IsIgnoringInput)
            {
                if (this.InputHover.IsActive)
                {
                    this.hover();
                }

                if (this.InputHoverEnter.IsActive)
                {
                    this.hoverEnter();
                }

                if (this.InputHoverLeave.IsActive)
                {
                    this.hoverLeave();
                }
            }

            //always show tooltip
            if (!this.firstRun && this.IsTooltipActive)
            {
                if (this.InputHoverEnter.IsActive)
                {
                    this.hoverEnterTooltip();
                }

                if (this.InputHoverLeave.IsActive)
                {
                    this.hoverLeaveTooltip();
                }
            }
        }

        /// <summary>
        /// Draws the element.
        /// </summary>
        public override void draw(GameTime gameTime)
        {
            if (this.Visible)
            {
                base.draw(gameTime);

                //draw main text
                if (this.IsTextCentered)
                {
                    Manager2D.DrawManager.drawTextCentered(this.fontId, this.text, this.Position, this.Color, this.Rotation,
                        this.Scale, this.SpriteEffects, this.Layer);
                }
                else
                {
                    Manager2D.DrawManager.drawText(this.fontId, this.text, this.Position, this.Color,
                        this.Rotation, this.Origin, this.Scale, this.SpriteEffects, this.Layer);
                }

                //draw tooltip, notice its visible property does not affect the drawing, only the activity
                this.drawTooltip(gameTime);
            }
        }

        /// <summary>
        /// Draws the tooltip.
        /// </summary>
        public void drawTooltip(GameTime gameTime)
        {
            if (this.Tooltip != null && this.IsTooltipDrawn && this.IsTooltipActive && this.InputHover.IsActive)
            {
                if (this.Color.A > 0)
                {
                    this.Tooltip.draw(gameTime);
                }
            }
        }

        public void hover()
        {
            if (this.OnHover != null)
            {
                this.OnHover(this);
            }
        }

        public void hoverEnter()
        {
            if (!this.firstRun && !this.secondRun)
            {
                if (this.OnHoverEnter != null)
                {
                    this.OnHoverEnter(this);
                }

                this.EffectHighlight.restart(true, this.InputHover.IsActive);
            }
        }

        public void hoverEnterTooltip()
        {
            if (this.Tooltip != null && !this.firstRun && !this.secondRun)
            {
                if (this.OnTooltipShow != null)
                {
                    this.OnTooltipShow(this);
                }

                this.Tooltip.show();
            }
        }

        public void hoverLeave()
        {
            if (!this.firstRun)
            {
                if (this.OnHoverLeave != null)
                {
                    this.OnHoverLeave(this);
                }

                this.EffectHighlight.restart(true, this.InputHover.IsActive);
            }
        }

        public void hoverLeaveTooltip()
        {
            if (this.Tooltip != null && !this.firstRun)
            {
                this.Tooltip.hide();
            }
        }

        public override Element clone()
        {
            return new AnnotatedLabel(this);
        }

        public override string ToString()
        {
            return "Annotated Text:" + this.Id + " at {X:" + this.Position.X + ",Y:" + this.Position.Y + "}";
        }
    }
}
