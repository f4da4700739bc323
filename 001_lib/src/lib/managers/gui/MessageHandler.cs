/*
 * A modal yes/no prompt. show stores a callback and a localized text id, then starts the fade and
 * bounce animations. update handles left/right and okay/back input and keeps both buttons centered
 * on screen. draw dims the screen with an overlay and two closing bands and draws the buttons and
 * text. Clicking a button calls hide with 1 or 0, which runs the callback once and reverses the
 * animations. IsVisible stays true while the fade-out is still running, so the prompt keeps
 * drawing after hide.
 */
using System;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.draw;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class MessageHandler
    {
        // Event
        public delegate void MessageEventMethod(int action);
        /// <summary>
        /// True only between show and hide. A show while active is ignored, and hide runs the
        /// callback only while this is true.
        /// </summary>
        public bool IsActive;
        public bool IsVisible;
        /// <summary>
        /// Receives 1 for yes and 0 for no. It may be null, in which case hide only closes the
        /// prompt.
        /// </summary>
        public MessageHandler.MessageEventMethod Event;

        /// <summary>
        /// Fade.Current is the alpha of the buttons and overlay. Okay/back input is only accepted
        /// once it equals exactly 1.
        /// </summary>
        public Dynamic Fade;
        public Dynamic Bounce;
        public int TextId;

        public ButtonCircle YesButton;
        public ButtonCircle NoButton;

        /// <summary>
        /// -1 means nothing is selected yet. It is paired with the MenuOrderIndex values set below
        /// (No 0, Yes 1), so 1 highlights Yes.
        /// </summary>
        public int CurrentMenuPointer;

        public MessageHandler()
        {
            IsActive = false;
            IsVisible = false;
            Fade = new Dynamic(Dynamic.Style.In, new float[] { 0.0f, 0.8f, 0.9f, 0.95f, 1.0f }, new float[] { 0.05f, 0.04f, 0.03f, 0.02f });
            Bounce = new Dynamic(Dynamic.Style.In, new float[] { 0.0f, 0.9f, 0.95f, 1.025f, 0.99f, 1.0f }, new float[] { 0.05f, 0.01f, 0.005f, 0.001f, 0.0005f });
            // The source x values pick different 150 by 150 regions of the same texture row for
            // the two buttons.
            YesButton = createButton(clickYes, 1650);
            YesButton.MenuOrderIndex = 1;
            NoButton = createButton(clickNo, 1800);
            NoButton.MenuOrderIndex = 0;
            CurrentMenuPointer = -1;
            TextId = -1;
        }

        private ButtonCircle createButton(Button.ClickMethod clickMethod, int sourceX)
        {
            var button = new ButtonCircle(new Rectangle(sourceX, 0, 150, 150), 0.28f, false)
            {
                OnLeftClick = clickMethod,
            };
            button.setDynamicScale(1.0f);
            button.ClickSoundId = 0;
            button.MenuLine = 0;
            return button;
        }

        public void update(GameTime gameTime)
        {
            // Keyboard and gamepad navigation is skipped entirely while the mouse is the primary
            // input.
            if (!M.Input.IsMousePrimaryUse)
            {
                if (IsActive)
                {
                    // The first navigated update after activation with no selection picks index 0.
                    if (CurrentMenuPointer == -1)
                    {
                        CurrentMenuPointer = 0;
                    }

                    if (M.Input.isActive(ActionName.MenuRight) || M.Input.isActive(ActionName.MenuLeft))
                    {
                        // With only two buttons, left and right both toggle the pointer between 0
                        // and 1 and play a click.
                        CurrentMenuPointer = CurrentMenuPointer == 1 ? 0 : 1;
                        M.Sound.play(SoundName.Click);
                    }
                }
            }

            Fade.update(gameTime);
            Bounce.update(gameTime);

            NoButton.setMenuSelection(0, CurrentMenuPointer);
            YesButton.setMenuSelection(0, CurrentMenuPointer);

            NoButton.setAllAlpha(Fade.Current);
            YesButton.setAllAlpha(Fade.Current);

            // Keeps drawing after hide until the fade animation has stopped.
            IsVisible = IsActive || Fade.Active;

            // The buttons sit MessageButtonGap apart, symmetric about the screen center: No at
            // minus half the gap, Yes at plus half.
            NoButton.Position = M.Screen.RealScreenSizeHalf.pointToVector2() + new Vector2(-M.Params.MessageButtonGap / 2f, 0);
            // For text ids 6 and 7, No is neither updated nor drawn, and Yes is moved to the exact
            // screen center.
            if (TextId != 6 && TextId != 7)
            {
                NoButton.update(gameTime);
            }

            YesButton.Position = M.Screen.RealScreenSizeHalf.pointToVector2() + new Vector2(M.Params.MessageButtonGap / 2f, 0);
            if (TextId == 6 || TextId == 7)
            {
                YesButton.Position = M.Screen.RealScreenSizeHalf.pointToVector2();
            }
            YesButton.update(gameTime);

            // fokus and wahl
            if (IsActive && Fade.Current == 1)
            {
                // Okay clicks whichever button is menu-selected. Back always clicks No, which
                // resolves through hide(0).
                if (M.Input.isActive(ActionName.MenuOkay))
                {
                    if (YesButton.IsMenuSelected)
                    {
                        YesButton.click();
                    }

                    if (NoButton.IsMenuSelected)
                    {
                        NoButton.click();
                    }
                }
                else if (M.Input.isActive(ActionName.MenuBack))
                {
                    NoButton.click();
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            if (IsVisible)
            {
                // Full-screen dark overlay whose alpha is 0.75 times the fade.
                M.Draw.draw(
                    TextureName.WhitePixel,
                    Vector2.Zero,
                    new Rectangle?(),
                    new Color(18, 24, 33).setAlpha(Fade.Current * 0.75f),
                    0.0f,
                    Vector2.Zero,
                    M.Screen.RealScreenSize.pointToVector2(),
                    6
                    );

                // Two more bands close in on the center as Bounce grows. Example with screen
                // height 1080: the base is 490; at Bounce 0.5 the top band covers 0 to 245, and
                // the bottom band starts at 540 + MessageFocusGap + 245. The overshoot value 1.025
                // briefly extends both bands past their resting size.
                var bounceAreaBase = M.Screen.RealScreenSizeHalf.Y - 50;
                var bounceAreaCurrent = bounceAreaBase * Bounce.Current;
                M.Draw.draw(
                    TextureName.WhitePixel,
                    new Vector2(0, 0),
                    new Rectangle?(),
                    new Color(18, 24, 33).setAlpha(Fade.Current * 0.75f),
                    0.0f,
                    Vector2.Zero,
                    new Vector2(M.Screen.RealScreenSize.X, bounceAreaCurrent),
                    6
                    );
                M.Draw.draw(
                    TextureName.WhitePixel,
                    new Vector2(0, M.Screen.RealScreenSizeHalf.Y + M.Params.MessageFocusGap + (bounceAreaBase - bounceAreaCurrent)),
                    new Rectangle?(),
                    new Color(18, 24, 33).setAlpha(Fade.Current * 0.75f),
                    0.0f,
                    Vector2.Zero,
                    new Vector2(M.Screen.RealScreenSize.X, bounceAreaCurrent),
                    6
                    );

                YesButton.draw(gameTime);
                if (TextId != 6 && TextId != 7)
                {
                    NoButton.draw(gameTime);
                }

                // A TextId of -1 skips the text. Otherwise the text is drawn 100 pixels above the
                // Yes button in the Yes button's color, so it follows its fade.
                if (TextId >= 0)
                {
                    M.Draw.drawTextCentered(
                        FontName.Normal,
                        M.Gui.Localization.get(TextFlag.MessageScreen, TextId),
                        new Vector2(M.Screen.RealScreenSizeHalf.X, YesButton.Position.Y - 100),
                        YesButton.Color,
                        0.0f,
                        Vector2.One,
                        SpriteEffects.None,
                        6
                        );
                }
            }
        }

        /// <summary>
        /// Ignored while a prompt is already active, so an open prompt's callback and text are
        /// never replaced.
        /// </summary>
        public void show(MessageHandler.MessageEventMethod e, int textId)
        {
            if (!IsActive)
            {
                TextId = textId;
                // Text ids 6 and 7 start on Yes, since only Yes is shown for them.
                CurrentMenuPointer = (textId == 6 || textId == 7) ? 1 : 0;

                IsActive = true;
                IsVisible = true;
                Event = e;
                Fade.swapSmart(false);
                Bounce.swapSmart(false);
                // Each button's hover-scale dynamic is returned to its unswapped direction and
                // jumped to its end, so no hover state carries over from the previous prompt.
                if (YesButton.DynHoverScale.IsSwapped)
                {
                    YesButton.DynHoverScale.swap(false);
                }
                YesButton.DynHoverScale.setToEnd();
                if (NoButton.DynHoverScale.IsSwapped)
                {
                    NoButton.DynHoverScale.swap(false);
                }
                NoButton.DynHoverScale.setToEnd();
            }
        }

        //Action result (0 = negative, 1 = positive)
        public void hide(int action)
        {
            // IsActive is cleared before the callback runs, so a second click or back press during
            // or after it does nothing.
            if (IsActive)
            {
                IsActive = false;
                if (this.Event != null)
                {
                    this.Event(action);
                }
                Fade.swapSmart(true);
                Bounce.swapSmart(true);

            }
        }

        //Clicks
        public void clickYes(Element sender)
        {
            // Positive result.
            this.hide(1);
        }

        public void clickNo(Element sender)
        {
            // Negative result. Back input also ends up here.
            this.hide(0);
        }
    }
}
