/*
 * Builds a box centered on the screen that holds content elements and a row of buttons along its
 * bottom edge, and reports the clicked or hovered button by index. The constructors either wrap
 * text in a TextBox or take ready-made content. init then sizes the box from the content, moves
 * the content into place and lays out the buttons. Each update clears ClickedButton and
 * HoveredButton to -1, and handleInputs lets the buttons set them again through onClick and
 * onHover, which parse the index back out of each button's name.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace LORDELOR.managers.gui.old {
    public class Dialog : InterfaceElement {
        int identifier;
        public int Identifier {
            get { return identifier; }
        }
        /// <summary>
        /// Index of the button clicked since the last update, or -1. update clears it first, so
        /// callers must read it after handleInputs and before the next update.
        /// </summary>
        int clickedButton;
        public int ClickedButton {
            get { return clickedButton; }
        }
        int hoveredButton;
        public int HoveredButton {
            get { return hoveredButton; }
        }

        /// <summary>
        /// Content positions are taken as offsets from the box's top-left corner, because init
        /// measures them before moving them by the box position.
        /// </summary>
        List<InterfaceElement> content;

        Button[] buttons;
        string[] buttonLabels;


        /// <summary>
        /// The base gets a provisional body centered horizontally at the given width with zero
        /// height; init replaces both position and size once the content is measured.
        /// </summary>
        public Dialog(string name, Audible audible, int width, VisualFill3x3 visual, int identifier, TextSection text, string[] buttonLabels, SpriteFont font, bool extraSpacing, ButtonDescriptor buttonDescriptor) : base(name, audible, new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0), null, null, visual, null) {
            TextBox textbox = generateDialogTextBox(new List<TextSection>() { text }, font, width, visual.VisualEffects, visual.Layer);
            init(width, visual, identifier, new List<InterfaceElement>() { textbox }, buttonLabels, font, extraSpacing, buttonDescriptor);
        }
        public Dialog(string name, Audible audible, int width, VisualFill3x3 visual, int identifier, List<TextSection> texts, string[] buttonLabels, SpriteFont font, bool extraSpacing, ButtonDescriptor buttonDescriptor) : base(name, audible, new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0), null, null, visual, null) {
            TextBox textbox = generateDialogTextBox(texts, font, width, visual.VisualEffects, visual.Layer);
            init(width, visual, identifier, new List<InterfaceElement>() { textbox }, buttonLabels, font, extraSpacing, buttonDescriptor);
        }
        /// <summary>
        /// The content must still be at its local positions, since init adds the dialog position to
        /// each element.
        /// </summary>
        public Dialog(string name, Audible audible, int width, VisualFill3x3 visual, int identifier, List<InterfaceElement> content, string[] buttonLabels, SpriteFont font, bool extraSpacing, ButtonDescriptor buttonDescriptor) : base(name, audible, new BodilyInterface(Manager2D.ScreenManager.RealScreenSize.X / 2 - width / 2, 0, width, 0), null, null, visual, null) {
            init(width, visual, identifier, content, buttonLabels, font, extraSpacing, buttonDescriptor);
        }

        private void init(int width, VisualFill3x3 visual, int identifier, List<InterfaceElement> content, string[] buttonLabels, SpriteFont font, bool extraSpacing, ButtonDescriptor buttonDescriptor) {
            // set up interfaces
            clickedButton = -1;
            hoveredButton = -1;

            // set up button infos
            this.buttonLabels = buttonLabels;

            // setting up the dialog itself
            this.identifier = identifier;
            this.content = content;

            // Width grows to fit the widest content right edge; the content has not been moved
            // yet, so this measurement is local.
            int sizeWidth = System.Math.Max(width, getMaxWidth());
            // Height is the lowest content bottom plus 40, plus 30 more with extraSpacing, and
            // never less than three background fill squares. For example, a bottom of 100 with
            // extraSpacing gives 170, which is raised to 192 if the square height is 64.
            int sizeHeight = getMaxHeight() + 40 + (extraSpacing ? 30 : 0);
            if (sizeHeight < visual.BackgroundFillTextureSquareSize.Y * 3) { sizeHeight = visual.BackgroundFillTextureSquareSize.Y * 3; }

            // The box is centered on both axes using its final size, then each content element is
            // shifted by the box corner. Measuring has to happen first, or the maxima would
            // include the dialog position.
            BodilyPart.Position = new Vector2(Manager2D.ScreenManager.RealScreenSize.X / 2 - sizeWidth / 2, Manager2D.ScreenManager.RealScreenSize.Y / 2 - sizeHeight / 2);
            BodilyPart.Size = new Point(sizeWidth, sizeHeight);
            foreach (InterfaceElement elem in content) {
                elem.move(BodilyPart.Position);
            }

            // setting up the buttons
            buttons = new Button[buttonLabels.Length];
            // The row spans every button plus the gaps between them, and it starts half that span
            // left of the box center. For example, 2 buttons 100 wide with a gap of 20 span 220,
            // so in a box centered at x 500 they start at 390 and 510.
            int buttonTotalWidth = (buttonDescriptor.Size.X + buttonDescriptor.Gap) * buttons.Length - buttonDescriptor.Gap;
            int buttonStart = buttonTotalWidth / 2;
            for (int i = 0; i < buttonLabels.Length; i += 1) {
                // Each button is named by its index for onClick and onHover to parse. The audible,
                // visual and effects are cloned per button; only the visual is cloned without a
                // null check. With the region's y as its top, a button's middle lies on the box's
                // bottom edge when OffsetY is 0.
                buttons[i] = new Button(i.ToString(), 
                    buttonDescriptor.AudibleButton != null ? buttonDescriptor.AudibleButton.clone() : null,
                    buttonDescriptor.VisualButton.clone(), 
                    new RegionBox(
                        (int)((int)BodilyPart.Position.X + sizeWidth / 2f - buttonStart + i * (buttonDescriptor.Size.X + buttonDescriptor.Gap)), 
                        (int)(BodilyPart.Position.Y + BodilyPart.Size.Y - buttonDescriptor.Size.Y / 2f) + buttonDescriptor.OffsetY, 
                        buttonDescriptor.Size.X, 
                        buttonDescriptor.Size.Y
                    ), 
                    onClick, 
                    onHover, 
                    buttonDescriptor.ClickEffect != null ? buttonDescriptor.ClickEffect.clone() : null, 
                    buttonDescriptor.HoverEffect != null ? buttonDescriptor.HoverEffect.clone() : null,
                    buttonLabels[i], 
                    true, 
                    font, 
                    buttonDescriptor.ClickSoundId, 
                    buttonDescriptor.HoverSoundId
                );
            }

            // registered keystrokes
            if (buttonLabels.Length > 0) { KeyboardHandler.registerKeys(Keys.Enter); }
        }

        /// <summary>
        /// Places the visible text box at local position zero so that init can later move it by the
        /// dialog position; being static, it can also build content for the list constructor.
        /// </summary>
        public static TextBox generateDialogTextBox(List<TextSection> texts, SpriteFont font, int width, LORDELOR.agent.visual.VisualEffect[] effects, int layer) {
            return new TextBox("dialog", texts, new Visual(new LORDELOR.agent.Visual.EffectProperties(effects), layer), Vector2.Zero, new Point(20, 20), layer) { _Visible = true };
        }

        /// <summary>
        /// Returns the largest right edge among content elements, starting from 0, so an empty list
        /// gives 0 and the passed width is used.
        /// </summary>
        int getMaxWidth() {
            int max = 0;
            foreach (InterfaceElement elem in content) {
                if (elem.BodilyPart.Position.X + elem.BodilyPart.Size.X > max) { max = (int)elem.BodilyPart.Position.X + elem.BodilyPart.Size.X; }
            }
            return max;
        }

        /// <summary>
        /// With an empty list this gives 0, so the height becomes 40 or 70 before the minimum
        /// applies.
        /// </summary>
        int getMaxHeight() {
            int max = 0;
            foreach (InterfaceElement elem in content) {
                if (elem.BodilyPart.Position.Y + elem.BodilyPart.Size.Y > max) { max = (int)elem.BodilyPart.Position.Y + elem.BodilyPart.Size.Y; }
            }
            return max;
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);

            // Cleared before the children update, so a click or hover from the previous frame does
            // not linger.
            clickedButton = -1;
            hoveredButton = -1;

            foreach (InterfaceElement elem in content) {
                elem.update(gameTime);
            }

            foreach (Button button in buttons) {
                button.update(gameTime);
            }
        }

        public override void doDraw(GameTime gameTime) {
            base.doDraw(gameTime);

            // Content goes through draw, which skips invisible elements, while buttons are drawn
            // through doDraw directly.
            foreach (InterfaceElement elem in content) {
                elem.draw(gameTime);
            }

            foreach (Button button in buttons) {
                button.doDraw(gameTime);
            }
        }

        /// <summary>
        /// Only button inputs are gathered; content inputs are not included.
        /// </summary>
        public override List<PlayerInput> getInputs() {
            // input handling
            List<PlayerInput> inputs = new List<PlayerInput>();

            foreach (Button button in buttons) {
                inputs.AddRange(button.getInputs());
            }

            return inputs;
        }
        public override void handleInputs(GameTime gameTime) {
            foreach (Button button in buttons) {
                button.handleInputs(gameTime);
            }

            // Enter, which init registers only when buttons exist, fires the first button's click
            // event, and that event reaches onClick just like a mouse click.
            if (buttons.Length > 0 && KeyboardHandler.isStarted(Keys.Enter)) { buttons[0].ClickEvent.click(); }

            foreach (InterfaceElement elem in content) {
                elem.handleInputs(gameTime);
            }
        }
        
        public void onClick(string sender) {
            clickedButton = int.Parse(sender);
        }

        public void onHover(string sender, InterfaceHoverEvent.SubEvent e) {
            hoveredButton = int.Parse(sender);
        }

        /// <summary>
        /// showSpecificEffect runs once per content element, so the dialog's own effect and, when
        /// cascaded, the buttons' effects are shown once per element. With empty content nothing is
        /// shown.
        /// </summary>
        public override void showEffects(int effectId, bool cascaded) {
            for (int i = 0; i < content.Count; i += 1) {
                showSpecificEffect(i, effectId, true, cascaded);
            }
        }

        /// <summary>
        /// effectId must be a valid index into that element's effect array; only the presence of
        /// the element's visual and its effect array is checked.
        /// </summary>
        public void showSpecificEffect(int elementId, int effectId, bool includeButtons, bool cascaded) {
            base.showEffects(effectId, cascaded);
            if (content[elementId].VisualPart != null && content[elementId].VisualPart.VisualEffects != null) { content[elementId].VisualPart.VisualEffects[effectId].showEffect(); }
            if (includeButtons & cascaded) {
                foreach (Button button in buttons) {
                    button.showEffects(effectId, cascaded);
                }
            }
        }

        /// <summary>
        /// Hides the dialog's own effect and, when cascaded, the buttons' effects, but not the
        /// content elements' effects.
        /// </summary>
        public override void hideEffects(int effectId, bool cascaded) {
            base.hideEffects(effectId, cascaded);
            if (cascaded) {
                foreach (Button button in buttons) {
                    button.hideEffects(effectId, cascaded);
                }
            }
        }

        public override void reset() {
            base.reset();
            foreach (Button button in buttons) {
                button.reset();
            }
        }

        // helpers
        public class ButtonDescriptor {
            /// <summary>
            /// Template shared by every dialog button: Size and Gap drive the row layout, OffsetY
            /// moves the row vertically, and AudibleButton, ClickEffect and HoverEffect may be
            /// null.
            /// </summary>
            public Audible AudibleButton;
            public Point Size;
            public int Gap;
            public int OffsetY;
            public Visual VisualButton;
            public VisualEffect ClickEffect, HoverEffect;
            public int ClickSoundId, HoverSoundId;

            public ButtonDescriptor(Audible audibleButton, Point buttonSize, int buttonGap, int buttonOffsetY, Visual visualButton, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId) {
                init(audibleButton, buttonSize, buttonGap, buttonOffsetY, visualButton, clickEffect, hoverEffect, clickSoundId, hoverSoundId);
            }
            private void init(Audible audibleButton, Point buttonSize, int buttonGap, int buttonOffsetY, Visual visualButton, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId) {
                AudibleButton = audibleButton;
                Size = buttonSize;
                Gap = buttonGap;
                OffsetY = buttonOffsetY;
                VisualButton = visualButton;
                ClickEffect = clickEffect;
                HoverEffect = hoverEffect;
                ClickSoundId = clickSoundId;
                HoverSoundId = hoverSoundId;
            }
        }
    }
}
