using System;
using LORDELOR.common;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    /// <summary>
    /// A gui element that turns on and off a mark based on the interaction with it.
    /// </summary>
    public class CheckBox : Element, IElementDrawable, IElementText, IElementFocusable
    {
        /// <summary>
        /// Delegate for the check event.
        /// </summary>
        public delegate void CheckChangeMethod(Element sender, bool check);

        /// <summary>
        /// The layer the element should be drawn.
        /// </summary>
        protected int layer;

        /// <summary>
        /// Stores the font id to use in the label.
        /// </summary>
        protected int fontId;

        /// <summary>
        /// Stores the label to use in the button.
        /// </summary>
        protected String text;

        /// <summary>
        /// The text block that contains the text.
        /// </summary>
        public TextBlock Block;

        /// <summary>
        /// The button that represents the checkbox.
        /// </summary>
        public Button Box;

        /// <summary>
        /// Amount of pixels the text is off the position.
        /// </summary>
        public Vector2 TextOffset;

        /// <summary>
        /// Stores the old position that was used last frame.
        /// </summary>
        private Vector2 oldPosition;

        /// <summary>
        /// Is the CheckBox checked?
        /// </summary>
        public bool IsChecked;

        /// <summary>
        /// The method thats triggered when the CheckBox gets checked.
        /// </summary>
        public CheckChangeMethod OnCheckChange;

        /// <summary>
        /// Is this element visible?
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The color of the element.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// The rotation of the element in degrees.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// The scale of the element's content.
        /// </summary>
        public Vector2 Scale { get; set; }

        /// <summary>
        /// The SpriteEffects to apply to the element.
        /// </summary>
        public SpriteEffects SpriteEffects { get; set; }

        /// <summary>
        /// The layer the element is drawn in.
        /// </summary>
        public new int Layer
        {
            get
            {
                return layer;
            }
            set
            {
                layer = value;
                this.ReparseText = true;
            }
        }

        #region Textual data

        /// <summary>
        /// Returns the font used in the label.
        /// </summary>
        public SpriteFont Font
        {
            get
            {
                return Manager2D.DrawManager.Fonts.get(this.fontId);
            }
        }

        /// <summary>
        /// The font this element uses.
        /// </summary>
        public int FontId
        {
            get
            {
                return this.fontId;
            }
            set
            {
                this.fontId = value;
                this.ReparseText = true;
            }
        }

        /// <summary>
        /// Sets the text of the CheckBox but also resets its label.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                this.ReparseText = true;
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

        #endregion

        #region Focus data

        public bool IsFocused { get; set; }

        public int FocusOrderIndex { get; set; }

        #endregion

        /// <summary>
        /// Instantiates the element.
        /// </summary>
        /// <param name="boxTemplate">Used to create the Box button.</param>
        public CheckBox(Button boxTemplate, int fontId, Vector2 textOffset, int textWidth, int layer, CheckChangeMethod onCheckChange)
            : base(Vector2.Zero)
        {
            this.fontId = fontId;
            this.layer = layer;
            this.text = "";
            this.OnCheckChange = onCheckChange;

            this.Box = (Button)boxTemplate.clone();
            this.Box.OnLeftClick = this.click;

            this.Block = new TextBlock(Manager2D.GuiManager.TextParsing, Color.White,
                fontId, layer);
            this.Block.UseFixedSizeX = true;
            this.Block.FixedSize = new Vector2(textWidth, 0);
            this.parseText();

            this.TextOffset = textOffset;
            this.oldPosition = new Vector2(float.MinValue, float.MinValue);

            this.IsChecked = false;
            this.IsFocused = false;
            this.FocusOrderIndex = -1;

            this.IsTextLocalized = false;
            this.TextLocalizationFlag = 0;
            this.TextLocalizationId = 0;
        }

        /// <summary>
        /// Update's the element.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            //parse the text if set to
            if (this.ReparseText)
            {
                this.parseText();
            }

            this.Box.IsAltSourceInUse = this.IsChecked;

            this.Box.setAllAlpha((float)this.Color.A / 255);
            this.Box.update(gameTime);

            this.Block.CombinedAlpha = (float)this.Color.A / 255;

            //update text position
            if (this.oldPosition != this.Position)
            {
                this.Box.Position = this.Position;

                float offset = 0f;
                if (this.Block.Lines.Count > 0)
                {
                    offset = this.Block.Lines[0].Size.Y / 2;
                }
                this.Block.setPosition(this.Position + this.TextOffset + new Vector2(0, -offset));
            }
            this.Block.update(gameTime);

            this.oldPosition = this.Position.clone();

            //size = checkbox + offset + block's space used
            this.Size = new Point(this.Box.Size.X + (int)this.TextOffset.X + (int)this.Block.UsedSize.X,
                this.Box.Size.Y + (int)this.TextOffset.Y + (int)this.Block.UsedSize.Y);

            //panels can order checkboxes to get focused
            this.Box.IsFocused = this.IsFocused;
        }

        /// <summary>
        /// Draws the element.
        /// </summary>
        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            this.Box.draw(gameTime);
            this.Block.draw(gameTime);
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
        /// Triggers the text data to be parsed.
        /// </summary>
        public void parseText()
        {
            this.Block.DefaultFontId = this.fontId;
            this.Block.Layer = this.layer;
            if (this.fontId >= 0 && this.text != null)
            {
                this.Block.setText(this.OriginPosition, this.text);
            }
            else
            {
                this.Block.setText(this.OriginPosition, "");
            }

            this.ReparseText = false;
        }

        private void click(Element sender)
        {
            this.IsChecked = !this.IsChecked;
            if (this.OnCheckChange != null)
            {
                this.OnCheckChange(sender, this.IsChecked);
            }
        }
    }
}
