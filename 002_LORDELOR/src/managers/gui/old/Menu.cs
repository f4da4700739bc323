/*
 * Lays out a horizontal or vertical strip of equally sized buttons around a position, and records
 * the index of the clicked or hovered button, with an optional highlighted active button. One
 * constructor builds labeled buttons with a font. The other builds unlabeled buttons that each
 * show their own frame of the button texture, and it highlights the first one. resetPosition
 * creates the buttons, and update clears ClickedEntry and HoveredEntry before the buttons set them
 * again through onClick and onHover.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.old {
    public class Menu : InterfaceElement {
        public int ClickedEntry;
        public int HoveredEntry;

        // could be outdated vars
        public Vector2 Origin;
        public Button[] Buttons;
        public string[] Labels;

        Visual visualButton;
        SpriteFont font;
        VisualEffect clickEffect, hoverEffect;
        int clickSoundId, hoverSoundId;
        bool isVertical;

        Point buttonSize;
        int buttonGap;
        float offsetY;

        /// <summary>
        /// The first constructor never sets this, so it stays 0 with no highlight until
        /// setActiveButton or changeButtonActiveHighlight is called.
        /// </summary>
        public int ActiveButtonIndex;
        bool hasButtonActivity;

        public bool VisibleButtonHighlight;

        /// <summary>
        /// positionX and offsetY become the menu position; Origin is not set here, and Buttons gets
        /// one slot per label.
        /// </summary>
        public Menu(string name, bool isVertical, float positionX, float offsetY, int width, Visual visualBackground, Visual visualButton, SpriteFont font, Point buttonSize, int buttonGap, VisualEffect clickEffect, VisualEffect hoverEffect, string[] labels, int clickSoundId, int hoverSoundId) : base(name, null, new BodilyInterface(positionX, offsetY, width, 0), visualBackground) {
            ClickedEntry = -1;
            HoveredEntry = -1;

            this.visualButton = visualButton;
            this.font = font;
            Labels = labels;
            this.clickEffect = clickEffect;
            this.hoverEffect = hoverEffect;
            this.clickSoundId = clickSoundId;
            this.hoverSoundId = hoverSoundId;

            this.buttonSize = buttonSize;
            this.buttonGap = buttonGap;
            this.offsetY = offsetY;

            this.isVertical = isVertical;

            VisibleButtonHighlight = true;

            Buttons = new Button[labels.Length];
            resetPosition();
        }
        /// <summary>
        /// Labels and font stay null, so resetPosition builds unlabeled buttons; the first button
        /// is then highlighted.
        /// </summary>
        public Menu(string name, bool hasButtonActivity, bool isVertical, Vector2 position, Visual visualBackground, Visual visualButton, Point buttonSize, int buttonCount, int buttonGap, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, null, new BodilyInterface(position.X, position.Y, 0, 0), visualBackground) {
            ClickedEntry = -1;
            HoveredEntry = -1;

            this.visualButton = visualButton;
            this.clickEffect = clickEffect;
            this.hoverEffect = hoverEffect;
            this.clickSoundId = clickSoundId;
            this.hoverSoundId = hoverSoundId;

            this.buttonSize = buttonSize;
            this.buttonGap = buttonGap;

            this.hasButtonActivity = hasButtonActivity;
            this.isVertical = isVertical;

            Origin = position;

            VisibleButtonHighlight = true;

            Buttons = new Button[buttonCount];
            resetPosition();
            setActiveButton(0);
        }

        /// <summary>
        /// Creates fresh clones and replaces any previous buttons, so earlier effect state and
        /// highlight are not carried over.
        /// </summary>
        public void resetPosition() {
            Vector2 position = BodilyPart.Position;
            Point size = new Point(buttonSize.X, buttonSize.Y);
            if (isVertical) {
                // The strip spans every button plus the gaps between them along its axis; across
                // the axis it stays one button thick.
                size = new Point(size.X, size.Y + (Buttons.Length - 1) * (buttonSize.Y + buttonGap));
            } else {
                size = new Point(size.X + (Buttons.Length - 1) * (buttonSize.X + buttonGap), size.Y);
            }
            // The strip is centered only along its axis. Horizontally the menu position marks the
            // strip's center x and top y; vertically it marks the left x and center y.
            position += new Vector2(isVertical ? 0 : -size.X / 2f, isVertical ? -size.Y / 2f : 0);

            Vector2 offset = new Vector2(buttonSize.X / 2f, buttonSize.Y / 2f);
            for (int i = 0; i < Buttons.Length; i += 1) {
                // For example, three 100-wide horizontal buttons with a gap of 10 span 320 and
                // shift left by 160, so their centers fall at -110, 0 and 110 from the menu x.
                float offs = i * ((isVertical ? buttonSize.Y : buttonSize.X) + buttonGap);
                Vector2 tempOffset = new Vector2(isVertical ? 0 : offs, isVertical ? offs : 0) + offset;
                // When set, Labels must hold at least as many entries as Buttons.
                if (Labels != null) {
                    Buttons[i] = generateButton(i, Labels[i], new Vector2(position.X, position.Y) + tempOffset, buttonSize);
                } else {
                    Buttons[i] = generateButton(i, new Vector2(position.X, position.Y) + tempOffset, buttonSize);
                }
                Buttons[i].VisualPart.Origin = offset;
            }
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);

            ClickedEntry = -1;
            HoveredEntry = -1;

            foreach (Button button in Buttons) {
                button.update(gameTime);
            }
        }

        public void rotateActiveButton(int offset) {
            // Steps the index by offset with 0 and Buttons.Length - 1 as bounds, then reapplies
            // the highlight.
            ActiveButtonIndex = UtilMath.rotateInt(ActiveButtonIndex, offset, 0, Buttons.Length - 1);
            setActiveButton(ActiveButtonIndex);
        }

        /// <summary>
        /// There is no range check here; changeButtonActiveHighlight ignores an out-of-range index,
        /// so such a value shows no highlight.
        /// </summary>
        public void setActiveButton(int buttonIndex) {
            ActiveButtonIndex = buttonIndex;
            changeButtonActiveHighlight(true);
        }

        public void changeButtonActiveHighlight(bool visible) {
            VisibleButtonHighlight = visible;
            foreach (Button button in Buttons) {
                // Every button is cleared first so that at most one stays highlighted.
                button.VisualPart.SourceOffset = new Point(0, 0);
            }
            if (visible) {
                // The active button's source moves down by one button height, so the texture must
                // hold the highlighted image directly below the normal one.
                if (ActiveButtonIndex >= 0 && ActiveButtonIndex < Buttons.Length) { Buttons[ActiveButtonIndex].VisualPart.SourceOffset = new Point(0, buttonSize.Y); }
            }
        }

        /// <summary>
        /// Only the buttons' alpha changes; the menu background is untouched.
        /// </summary>
        public void setAlpha(float alpha) {
            foreach (Button button in Buttons) {
                button.VisualPart.TextureColor = button.VisualPart.TextureColor.setAlpha(alpha);
            }
        }

        public override void doDraw(GameTime gameTime) {
            base.doDraw(gameTime);
            
            foreach (Button button in Buttons) {
                button.doDraw(gameTime);
            }
        }

        // helpers
        private Button generateButton(int number, Vector2 position, Point size) {
            Button output = new Button(
                number.ToString(),
                null,
                visualButton.clone(),
                new RegionBox(position - new Vector2(size.X / 2f, size.Y / 2f), size),
                onClick,
                onHover,
                clickEffect != null ? clickEffect.clone() : null,
                hoverEffect != null ? hoverEffect.clone() : null,
                clickSoundId,
                hoverSoundId
            );

            // Shifts each source right by index times source width, so button 2 with a 64-wide
            // source reads 128 pixels further right. The cloned visual must have a Source set.
            output.VisualPart.Source = output.VisualPart.Source.Value.translateRectangle(new Point(number * output.VisualPart.Source.Value.Width, 0));

            return output;
        }
        /// <summary>
        /// Labeled buttons keep the shared source rectangle and show their label in the menu font.
        /// </summary>
        private Button generateButton(int number, string label, Vector2 position, Point size) {
            return new Button(
                number.ToString(), 
                null, 
                visualButton.clone(), 
                new RegionBox(position - new Vector2(size.X / 2f, size.Y / 2f), size), 
                onClick, 
                onHover, 
                clickEffect != null ? clickEffect.clone() : null, 
                hoverEffect != null ? hoverEffect.clone() : null, 
                label, 
                true, 
                font, 
                clickSoundId, 
                hoverSoundId);
        }

        public void onClick(string sender) {
            ClickedEntry = int.Parse(sender);
        }

        public void onHover(string sender, InterfaceHoverEvent.SubEvent e) {
            HoveredEntry = int.Parse(sender);
        }

        /// <summary>
        /// Cascading passes the same effectId to every button, and each button looks it up in its
        /// own effect array.
        /// </summary>
        public override void showEffects(int effectId, bool cascaded) {
            base.showEffects(effectId, cascaded);
            if (cascaded) {
                foreach (Button button in Buttons) {
                    button.showEffects(effectId, cascaded);
                }
            }
        }

        public override void hideEffects(int effectId, bool cascaded) {
            base.hideEffects(effectId, cascaded);
            if (cascaded) {
                foreach (Button button in Buttons) {
                    button.hideEffects(effectId, cascaded);
                }
            }
        }

        public override void reset() {
            base.reset();
            foreach (Button button in Buttons) {
                button.reset();
            }
        }

        // helper funcs
        public Button getButton(int id) {
            // There is no range check, so id must lie between 0 and Buttons.Length - 1.
            return Buttons[id];
        }
    }
}
