/*
 * Shows one of a list of state strings between a left and a right button and steps through them,
 * stopping at both ends. The buttons are clones of the given templates, and both send clicks to
 * click, which tells them apart by Tag (0 left, 1 right). click and modify change StateId and call
 * parseText, which turns the state into display text and lays out the buttons and text. update
 * keeps the buttons' alpha and end-state sources in step with the element, lays out again only
 * after Position moves, and enlarges the text while focused.
 */
using System;
using LORDELOR.common;
using LORDELOR.managers.gui.text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    public class LabeledSelector : Element, IElementDrawable, IElementText, IElementFocusable
    {
        #region IELEMENT

        protected int layer;

        public bool Visible { get; set; }

        public Color Color { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; }
        public SpriteEffects SpriteEffects { get; set; }
        public int Layer
        {
            get { return layer; }
            set
            {
                layer = value;

                ReparseText = true;
            }
        }

        #endregion
        #region IELEMENTTEXT

        protected int fontId;
        /// <summary>
        /// Looks the font up by its id on every access.
        /// </summary>
        public SpriteFont Font { get { return Manager2D.DrawManager.Fonts.get(fontId); } }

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

        public bool ReparseText { get; set; }
        public bool IsTextLocalized { get; set; }
        public int TextLocalizationFlag { get; set; }
        public int TextLocalizationId { get; set; }

        #endregion
        #region THIS

        public TextBlock Block;
        public Button LeftButton, RightButton;

        public Vector2 TextOffset;
        public float ButtonToButtonDistance;

        /// <summary>
        /// The position at which the parts were last laid out; it starts at float.MinValue so that
        /// the first update always lays them out.
        /// </summary>
        private Vector2 oldPosition;

        /// <summary>
        /// parseText ignores values outside States, but CurrentState indexes the array directly.
        /// </summary>
        public int StateId;
        public string[] States;
        public string CurrentState { get { return States[StateId]; } }

        #endregion
        #region IELEMENTFOCUSABLE
        public bool IsFocused { get; set; }
        public int FocusOrderIndex { get; set; }

        #endregion

        /// <summary>
        /// states must hold at least one entry, because the first entry is read before anything
        /// else.
        /// </summary>
        public LabeledSelector(
            Button leftButtonTemplate, Button rightButtonTemplate, int fontId, string[] states, Vector2 textOffset, int buttonToButtonDistance, int layer) : base(Vector2.Zero)
        {
            this.fontId = fontId;
            this.layer = layer;

            setText(states[0]);
            States = states;
            StateId = 0;

            LeftButton = (Button)leftButtonTemplate.clone();
            LeftButton.OnLeftClick = click;
            LeftButton.Tag = 0;
            RightButton = (Button)rightButtonTemplate.clone();
            RightButton.OnLeftClick = click;
            RightButton.Tag = 1;

            Block = new TextBlock(Manager2D.GuiManager.TextParsing, Color.White,
                fontId, layer);
            Block.IsBoxCentered = true;
            // Block has to exist before parseText runs, since parseText sets its text.
            parseText();

            TextOffset = textOffset;
            ButtonToButtonDistance = buttonToButtonDistance;

            oldPosition = new Vector2(float.MinValue, float.MinValue);

            IsFocused = false;
            FocusOrderIndex = -1;
        }

        /// <summary>
        /// Splits on underscores, drops empty parts and joins the rest with single spaces, passing
        /// each part through toUpperFirstLetter. Example: "full__screen" gives the parts "full" and
        /// "screen" as two words. Only the field is written, so neither ReparseText nor Block
        /// changes.
        /// </summary>
        public void setText(string raw)
        {
            string[] splits = raw.Split('_');

            this.text = "";
            foreach (string split in splits)
            {
                if (!string.IsNullOrEmpty(split)) this.text += (this.text == "" ? "" : " ") + UtilText.toUpperFirstLetter(split);
            }
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (ReparseText) parseText();

            LeftButton.setAllAlpha(Color.A / 255f);
            // A button at the end of the list switches to its alternate source: the left one at
            // the first state, the right one at the last.
            LeftButton.IsAltSourceInUse = StateId == 0;
            LeftButton.update(gameTime);
            RightButton.setAllAlpha(Color.A / 255f);
            RightButton.IsAltSourceInUse = StateId == States.Length - 1;
            RightButton.update(gameTime);

            if (Block != null) Block.CombinedAlpha = Color.A / 255f;

            // Layout is redone only when Position has changed since the last update.
            if (oldPosition != Position)
            {
                setPosition();
            }
            // Focus shows as a 1.2 scale on the text.
            if (Block != null) Block.overwriteScale(new Vector2(IsFocused ? 1.2f : 1f), true);

            if (Block != null) Block.update(gameTime);
            oldPosition = UtilClone.clone(Position);

            // The width is both buttons plus the gap between them; the height is the text height,
            // but at least 1.
            Size = new Point(LeftButton.Size.X + RightButton.Size.X + (int)ButtonToButtonDistance, (int)UtilMath.max(Block != null ? Block.UsedSize.Y : 1, 1));
        }
        private void setPosition()
        {
            // Example: buttons 20 wide and a distance of 100 put the left button's center at x+10,
            // the right one's at x+120, and the box-centered text at x+60 plus TextOffset.
            LeftButton.Position = Position + new Vector2(LeftButton.Size.X / 2f, 0);
            RightButton.Position = Position + new Vector2(LeftButton.Size.X / 2f + RightButton.Size.X / 2f + ButtonToButtonDistance, 0);

            float textOffsetDown = 0;
            if (Block != null) Block.setPosition(Position + TextOffset + new Vector2(LeftButton.Size.X / 2f + ButtonToButtonDistance / 2,
                -textOffsetDown));
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);
            LeftButton.draw(gameTime);
            RightButton.draw(gameTime);
            if (Block != null) Block.draw(gameTime);
        }

        public void reloadLocalization()
        {

        }
        /// <summary>
        /// A StateId out of range leaves the text unchanged but still clears ReparseText. A
        /// negative font id or null text sets Block to null, and after that update and draw skip
        /// the text.
        /// </summary>
        public void parseText()
        {
            if (StateId >= 0 && StateId < States.Length)
            {
                setText(CurrentState);

                if (fontId >= 0 && text != null)
                {
                    Block.setText(OriginPosition, text);
                    setPosition();
                    oldPosition = UtilClone.clone(Position);
                }
                else Block = null;
            }
            ReparseText = false;
        }

        private void click(Element sender)
        {
            // The left button steps down and the right button steps up. Each result is passed to
            // UtilMath.force with the list bounds, so stepping stops at the first and last states.
            if (sender.Tag == 0)
            {
                StateId = UtilMath.force(StateId - 1, 0, States.Length);
                parseText();
            }
            else if (sender.Tag == 1)
            {
                StateId = UtilMath.force(StateId + 1, 0, States.Length - 1);
                parseText();
            }
        }
        /// <summary>
        /// Steps by any offset, forced into 0 to States.Length - 1 by UtilMath.force. A zero offset
        /// does nothing, not even a reparse.
        /// </summary>
        public void modify(int offset)
        {
            if (offset != 0)
            {
                StateId = UtilMath.force(StateId + offset, 0, States.Length - 1);
                parseText();
            }
        }
    }
}
