/*
 * Builds a scrollable options menu whose widgets mirror the values in M.Opts, and writes them back
 * when the menu closes. The constructor creates every widget once. show() calls setByOptions,
 * which copies the current options into the widgets and rebuilds Elements, the ordered list used
 * for layout, focus and drawing, adding one delete button per loaded mod. Each frame, update()
 * advances the fade, stacks the elements under the scroll offset and fades those near the scroll
 * edges. It also moves keyboard or gamepad focus through FocusOrderIndex values and applies audio
 * changes live. hide() runs applyOptions, which stores the widget values, validates them and
 * resets the display, cursor or language where these changed.
 */
using System.Collections.Generic;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using Steamworks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.managers.gui {

    /**
     * Game resolution may differ from the resolution provided by the user. This results in the game to upscale or downscale.
     * All gui elements (text blocks, buttons, and sliders) or other assets such as sprites should use the game resolution!
     * Example: In your 4k setup you may select 1280x720.
     * Developing such a manager for UI-elemets points out why one should always use the game resolution for all assets.
     * Never use the user resolution! I.e. You can not find coordinates of sprites on the source texture by using the user resolution.
     * You CAN find cirsor position on whole screen or on game level by using the user resolution and pointers such as MouseHandler.Position
     * 
     * Hints:
     *  Notice focusable order: Focus on first element. Press down twice. Uncheck Fullscreen. You have to press down twice 
     *  to get the second element again.
     * 
     */
    public class OptionsManager {
        /// <summary>
        /// Set by show() and cleared by hide(), and gates all input handling. Drawing follows
        /// IsVisible instead, so the menu keeps drawing while it fades out.
        /// </summary>
        public bool IsActive;
        /// <summary>
        /// Stays true while the fade has not reached zero, so layout and drawing continue during
        /// the fade-out after IsActive is already false.
        /// </summary>
        public bool IsVisible { get { return Fade.Current > 0f; } }
        /// <summary>
        /// Top-left anchor for the element column. The scrollbar sits 500 px to its right.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Copied from Fade.Current each frame and multiplied into every element's color alpha.
        /// </summary>
        public float Alpha;
        public Dynamic Fade;
        /// <summary>
        /// Ordered top to bottom. The same order drives layout in setPosition, focus numbering in
        /// resetElementList and drawing. It stays null until resetElementList first runs.
        /// </summary>
        public List<Element> Elements;
        public Slider Scrollbar;
        /// <summary>
        /// Pixels by which the element column is pushed up, equal to Scrollbar.Progress × (total
        /// content height − Scrollbar.Length).
        /// </summary>
        public float ScrollOffset;

        /// <summary>
        /// Index into M.Modding.Mods of the mod whose delete button was clicked, held while the
        /// confirmation message is open. -1 means none is pending.
        /// </summary>
        public int LastResetModIndex;
        public bool IsMenuFocused;
        /// <summary>
        /// FocusOrderIndex of the element focused by keyboard or gamepad. -1 means nothing is
        /// focused, and the first mouse use turns it into 0.
        /// </summary>
        public int CurrentMenuPointer;
        /// <summary>
        /// Number of focusable elements, mod buttons included. It is the upper wrap bound for
        /// CurrentMenuPointer.
        /// </summary>
        public int FocusElementCount;

        /// <summary>
        /// Set when the Steam gamepad text input is opened for an edit box, so the box the typed
        /// text belongs to is known.
        /// </summary>
        public EditBox LastActivatedEditBoxSteam;
        public EditBox EditResolutionX, EditResolutionY;
        public CheckBox CheckFullScreen, CheckVSync, CheckHardwareCursor;
        public CheckBox CheckHideBirds, CheckHideCritters, CheckHideLeaves, CheckHideClouds;
        public CheckBox CheckStopShakingFloor, CheckStopShakingDecoration, CheckTurnOffItemCircle;
        public EditBox EditMaximalParticleCount;
        public Slider SliderMusicVolume, SliderSoundEffectsVolume, SliderAmbientVolume;
        public CheckBox CheckMuteMusic, CheckTurnOffMusicPauses, CheckMuteSoundEffects, CheckMuteAmbient;

        public EditBox EditPlayerName;
        public LabeledSelector SelectorLanguage;
        public EditBox EditHeartChangeDuration, EditHeartDiscardDuration;

        public CheckBox CheckGamepadEnabled;
        public Slider SliderGamepadThumbstickZone, SliderGamepadTriggerZone;
        public EditBox EditDiscardingTimeWindow, EditDiscardingTriggerCount;
        public EditBox EditMouseWheelWeight;
        public EditBox EditUserDataFolderPath;

        public CheckBox CheckSteam, CheckLoadMods, CheckUpdates, CheckSyncLeaderboards;
        public ButtonCircle ButtonDeleteProfile;
        /// <summary>
        /// One button per mod, cleared and refilled by setByOptions. Each button's Tag holds its
        /// mod index.
        /// </summary>
        public List<ButtonCircle> ButtonDeleteModData;

        public OptionsManager() {
            // Fade supplies Alpha and IsVisible. show() and hide() call swapSmart on it with
            // opposite arguments.
            Fade = new Dynamic(Dynamic.Style.Relaxing, new float[] { 0f, 0.8f, 0.9f, 0.95f, 1f }, new float[] { 0.05f, 0.04f, 0.03f, 0.02f });
            // No mod reset is pending at start.
            LastResetModIndex = -1;

            IsMenuFocused = false;
            // No element is focused until the mouse is used or up/down is pressed.
            CurrentMenuPointer = -1;
            FocusElementCount = 0;

            // Body
            Scrollbar = new Slider(UtilFlags.Axis.Vertical, 200, 2, 0f, 1f, 0.02f, TextureName.Interface, new Rectangle(472, 501, 35, 35), new Rectangle(472, 464, 31, 36), 7);
            // Highlights are turned off on the knob and both arrows, and their click sound id is
            // set to 0, the same as createSlider does for the horizontal sliders.
            Scrollbar.SliderButton.HasEffectHighlight = false;
            Scrollbar.LeftArrow.HasEffectHighlight = false;
            Scrollbar.RightArrow.HasEffectHighlight = false;
            Scrollbar.setProgress(0f);
            Scrollbar.SliderButton.ClickSoundId = 0;
            Scrollbar.LeftArrow.ClickSoundId = 0;
            Scrollbar.RightArrow.ClickSoundId = 0;

            // Arguments are numbersOnly, maximum length and additionalPadding. Padding raises the
            // edit box's Tag from 30 to 40, which adds a larger gap below it. The checkbox numbers
            // are text ids under TextFlag.Options.
            EditResolutionX = createEditBox(true, 5, false);
            EditResolutionY = createEditBox(true, 5, true);
            CheckFullScreen = createCheckBox(1);
            CheckVSync = createCheckBox(3);
            CheckHardwareCursor = createCheckBox(4);
            CheckHideBirds = createCheckBox(6);
            CheckHideCritters = createCheckBox(7);
            CheckHideLeaves = createCheckBox(8);
            CheckHideClouds = createCheckBox(9);
            CheckStopShakingFloor = createCheckBox(36);
            CheckStopShakingDecoration = createCheckBox(37);
            CheckTurnOffItemCircle = createCheckBox(44);
            // Numeric, up to 6 characters, with the larger 40 px gap below.
            EditMaximalParticleCount = createEditBox(true, 6, true);

            // All three volume sliders share createSlider's setup and are filled from M.Opts in
            // setByOptions.
            SliderMusicVolume = createSlider();
            SliderSoundEffectsVolume = createSlider();
            SliderAmbientVolume = createSlider();
            CheckMuteMusic = createCheckBox(20);
            CheckTurnOffMusicPauses = createCheckBox(45);
            CheckMuteSoundEffects = createCheckBox(21);
            CheckMuteAmbient = createCheckBox(22);


            // Not numeric, so the default allowed keys are kept. Uppercase and lowercase letter
            // sets are added on top of the alphanumeric set that createEditBox already adds.
            EditPlayerName = createEditBox(false, 25, false);
            EditPlayerName.addLetterSet(KeyboardHandler.LetterSetType.Alphanumeric);
            EditPlayerName.addLetterSet(KeyboardHandler.LetterSetType.Uppercase);
            EditPlayerName.addLetterSet(KeyboardHandler.LetterSetType.Lowercase);
            // Starts with a single empty state. setByOptions replaces the states with the language
            // identifiers.
            SelectorLanguage = createSelector();
            EditHeartChangeDuration = createEditBox(true, 8, false);
            EditHeartDiscardDuration = createEditBox(true, 8, true);

            CheckGamepadEnabled = createCheckBox(38);
            SliderGamepadThumbstickZone = createSlider();
            SliderGamepadTriggerZone = createSlider();
            EditDiscardingTimeWindow = createEditBox(true, 6, false);
            EditDiscardingTriggerCount = createEditBox(true, 3, false);
            EditMouseWheelWeight = createEditBox(true, 5, true);
            // Up to 1000 characters, with the Path letter set so path characters can be typed.
            EditUserDataFolderPath = createEditBox(false, 1000, false);
            EditUserDataFolderPath.addLetterSet(KeyboardHandler.LetterSetType.Path);


            CheckSteam = createCheckBox(43);
            CheckLoadMods = createCheckBox(30);
            CheckUpdates = createCheckBox(35);
            CheckSyncLeaderboards = createCheckBox(31);
            // Clicking opens a confirmation message. The profile is reset only in its callback.
            ButtonDeleteProfile = createButton(clickResetPlayerProfile);
            // Stays empty until setByOptions adds a button per mod.
            ButtonDeleteModData = new List<ButtonCircle>();
        }

        /// <summary>
        /// Rebuilds Elements in display order, creating new label instances on each call. It then
        /// numbers the focusable elements from 0 in list order and refreshes localized texts, so
        /// any element added later must continue from FocusElementCount.
        /// </summary>
        public void resetElementList() {
            Elements = new List<Element>() {
                // Graphics
                createLabel(10),
                createLabel(15),
                EditResolutionX,
                EditResolutionY,
                CheckFullScreen,
                CheckVSync,
                CheckHardwareCursor,
                CheckHideBirds,
                CheckHideCritters,
                CheckHideLeaves,
                CheckHideClouds,
                CheckStopShakingFloor,
                CheckStopShakingDecoration,
                CheckTurnOffItemCircle,
                createLabel(16),
                EditMaximalParticleCount,

                // Sound
                createLabel(11),
                createLabel(17),
                SliderMusicVolume,
                createLabel(18),
                SliderSoundEffectsVolume,
                createLabel(19),
                SliderAmbientVolume,
                CheckMuteMusic,
                CheckTurnOffMusicPauses,
                CheckMuteSoundEffects,
                CheckMuteAmbient,

                // Game
                createLabel(12),
                createLabel(23),
                EditPlayerName,
                createLabel(24),
                SelectorLanguage,
                createLabel(25),
                EditHeartChangeDuration,
                createLabel(26),
                EditHeartDiscardDuration,

                // Gamepad
                createLabel(13),
                CheckGamepadEnabled,
                createLabel(41),
                SliderGamepadThumbstickZone,
                createLabel(42),
                SliderGamepadTriggerZone,

                //Keyboard
                createLabel(27),
                EditDiscardingTimeWindow,
                createLabel(28),
                EditDiscardingTriggerCount,
                createLabel(29),
                EditMouseWheelWeight,

                // Miscellaneous 
                createLabel(14),
                createLabel(39),
                EditUserDataFolderPath,

                // Modding 
                CheckSteam,
                CheckLoadMods,

                CheckUpdates,

                CheckSyncLeaderboards,

                createLabel(32),
                ButtonDeleteProfile,
                createLabel(33),
            };

            // With Steam active by game, the player name box is left out along with the entry just
            // before it, the label created with id 23. After RemoveAt(i) the box is gone and
            // RemoveAt(i − 1) removes the label before it. The loop then reads index i again,
            // which now holds a later element.
            if (M.Steam.IsActiveByGame) {
                for (int i = 0; i < Elements.Count; i++) {
                    if (Elements[i] == EditPlayerName) {
                        Elements.RemoveAt(i);
                        if (i - 1 >= 0) {
                            Elements.RemoveAt(i - 1);
                        }
                    }
                }
            }

            // Only focusable elements receive consecutive indices, so labels take no place in the
            // focus order. CurrentMenuPointer is compared against these indices in update.
            FocusElementCount = 0;
            foreach (Element element in Elements) {
                if (element is IElementFocusable) {
                    ((IElementFocusable)element).FocusOrderIndex = FocusElementCount;
                    FocusElementCount++;
                }
                // Only elements flagged as localized reload their text, for example the checkboxes
                // built by createCheckBox.
                if (element is IElementText && ((IElementText)element).IsTextLocalized) {
                    ((IElementText)element).reloadLocalization();
                }
            }
        }

        /// <summary>
        /// Text comes from the Options localization table. Tag 25 serves as the gap below the label
        /// in setPosition and in update's height sum.
        /// </summary>
        private TextBlockWrapper createLabel(int textId) {
            TextBlockWrapper label = new TextBlockWrapper(0, M.Gui.Localization.get(TextFlag.Options, textId), 400, 6);
            label.Tag = 25;
            return label;
        }

        private EditBox createEditBox(bool numbersOnly, int maxLength, bool additionalPadding) {
            EditBox editBox = new EditBox(0, 6);
            editBox.BlinkColor = Color.White;
            // For numeric boxes the default allowed keys are cleared first, so only the
            // Alphanumeric set added next remains. Other boxes keep their defaults plus that set.
            if (numbersOnly) {
                editBox.AllowedKeys.Clear();
            }
            editBox.addLetterSet(KeyboardHandler.LetterSetType.Alphanumeric);
            editBox.MaxLength = maxLength;
            // Tag is 30, or 40 with padding, and is used as the vertical gap below the box.
            editBox.Tag = 30 + (additionalPadding ? 10 : 0);
            editBox.FixedBoxWidth = 400;
            editBox.HasBackground = true;
            editBox.BackgroundColor = new Color(18, 24, 33, 200);
            editBox.BackgroundPadding = new Point4(8, 8, -2, 8);
            editBox.CursorSelectionOffsetX = 4;
            // Focusing any edit box calls onEditBoxFocus, which unfocuses every element in
            // Elements.
            editBox.OnFocus = onEditBoxFocus;
            return editBox;
        }

        /// <summary>
        /// Horizontal, 350 px long. update shifts each slider right by half its length plus 30 px
        /// after layout. Tag 55 is its gap below.
        /// </summary>
        private Slider createSlider() {
            Slider slider = new Slider(UtilFlags.Axis.Horizontal, 350, 2, 0f, 1f, 0.02f, TextureName.Interface, new Rectangle(472, 501, 35, 35), new Rectangle(472, 464, 31, 36), 7);
            slider.SliderButton.HasEffectHighlight = false;
            slider.LeftArrow.HasEffectHighlight = false;
            slider.RightArrow.HasEffectHighlight = false;
            slider.setProgress(0f);
            slider.SliderButton.ClickSoundId = 0;
            slider.LeftArrow.ClickSoundId = 0;
            slider.RightArrow.ClickSoundId = 0;
            slider.Tag = 55;
            return slider;
        }

        private LabeledSelector createSelector() {
            // Both arrows use the same source rectangles. The left one is flipped horizontally to
            // point the other way.
            ButtonCircle buttonLeft = new ButtonCircle(new Rectangle(1202, 151, 149, 149), 0.28f, false) { AltSource = new Rectangle(1352, 151, 149, 149) };
            buttonLeft.setDynamicScale(1f);
            buttonLeft.ClickSoundId = 0;
            buttonLeft.SpriteEffects = SpriteEffects.FlipHorizontally;
            ButtonCircle buttonRight = new ButtonCircle(new Rectangle(1202, 151, 149, 149), 0.28f, false);
            buttonRight.AltSource = new Rectangle(1352, 151, 149, 149);
            buttonRight.setDynamicScale(1f);
            buttonRight.ClickSoundId = 0;
            // The single empty state is replaced in setByOptions.
            LabeledSelector selector = new LabeledSelector(buttonLeft, buttonRight, 0, new string[] { "" }, new Vector2(0, 0), 300, 6);
            selector.Tag = 25;
            return selector;
        }

        /// <summary>
        /// The click handler is wired through OnLeftClick. Tag 5 is the gap below the button, but
        /// mod buttons overwrite Tag with their mod index.
        /// </summary>
        private ButtonCircle createButton(Button.ClickMethod clickMethod) {
            ButtonCircle button = new ButtonCircle(new Rectangle(1651, 1, 149, 149), 0.28f, false) { OnLeftClick = clickMethod };
            button.setDynamicScale(1f);
            button.ClickSoundId = 0;
            button.Tag = 5;
            return button;
        }

        private CheckBox createCheckBox(int textId) {
            // The 34×34 box swaps between Source and AltSource. Its label is offset 30 px right
            // and 6 px up from the box.
            CheckBox checkBox = new CheckBox(new Button((int)TextureName.Interface, Vector2.Zero, new Point(34, 34), 6) { Source = new Rectangle(697, 590, 34, 34), AltSource = new Rectangle(662, 590, 34, 34), ClickSoundId = 0, EffectHighlightColor = new Color(36, 114, 231, 120) }, 0, new Vector2(30f, -6f), 400, 6, null);
            checkBox.IsTextLocalized = true;
            checkBox.TextLocalizationFlag = (int)TextFlag.Options;
            checkBox.TextLocalizationId = textId;
            // Loads the text for TextLocalizationId now, so the label is set before the first
            // draw.
            checkBox.reloadLocalization();
            return checkBox;
        }

        /**
         * Update by elapsed time.
         * @param gameTime Time which has passed since last call.
         */
        public void update(GameTime gameTime) {
            // The first mouse use with nothing focused moves focus to index 0, the first focusable
            // element.
            if (M.Input.IsMousePrimaryUse && CurrentMenuPointer == -1) {
                CurrentMenuPointer = 0;
            }
            // The fade advances every frame, even while hidden, so both fade-in and fade-out
            // complete.
            Fade.update(gameTime);
            Alpha = Fade.Current;
            Scrollbar.setAlpha(Alpha);

            // menuPointer is the index into Elements of the focused element, not its focus index,
            // and is -1 when none is focused. menuOffset becomes -1 for non-checkboxes so
            // scrolling aims at the label above them.
            int menuPointer = -1;
            int menuOffset = 0;
            if (IsVisible) {
                Vector2 offset = new Vector2(500f, 0f);
                // Scrollbar length is half of (screen height − Position.Y + 120). Example: height
                // 1080 and Position.Y 200 give 1000, so Length is 500.
                float scrollbarHeight = M.Screen.RealScreenSize.Y - (Position.Y + offset.Y) + 120f;
                Scrollbar.Length = (int)scrollbarHeight / 2;

                // Sums each element's height plus its Tag gap, the same step setPosition uses,
                // giving the full column height.
                float totalHeight = 0f;
                foreach (Element element in Elements) {
                    totalHeight += element.Size.Y + element.Tag;
                }

                // Scrollbar.Position is its center, so its top edge lines up with Position.Y.
                Scrollbar.Position = Position + offset + new Vector2(0f, Scrollbar.Length / 2f);
                // Layout uses the ScrollOffset from the previous frame, because ScrollOffset is
                // recomputed only after Scrollbar.update below.
                setPosition();

                if (IsActive) {
                    // The wheel moves one MinimalStep opposite to the delta's sign, whatever its
                    // size. When the wheel moves, up/down navigation is skipped for that frame.
                    if (MouseHandler.MouseWheelDelta != 0) {
                        Scrollbar.modifyProgress(UtilMath.sign(-MouseHandler.MouseWheelDelta) * Scrollbar.MinimalStep);
                    } else {
                        int direction = 0;
                        if (M.Input.isActive(ActionName.MenuUp)) {
                            direction = -1;
                        } else if (M.Input.isActive(ActionName.MenuDown)) {
                            direction = +1;
                        }
                        // Every edit box is unfocused before focus moves, so typing stops going
                        // into the box that is left.
                        if (direction != 0) {
                            foreach (Element element in Elements) {
                                if (element is EditBox) {
                                    element.unfocus();
                                }
                            }

                            // Wraps within 0 to FocusElementCount − 1, so moving down from the
                            // last focusable element goes back to the first.
                            CurrentMenuPointer = UtilMath.rotateInt(CurrentMenuPointer, direction, 0, FocusElementCount - 1);
                            M.Sound.play(SoundName.Click);
                        }
                    }
                }

                Scrollbar.update(gameTime);
                // Example: Progress 0.5, totalHeight 2000 and Length 500 give ScrollOffset 750.
                ScrollOffset = Scrollbar.Progress * (totalHeight - Scrollbar.Length);

                float fadeZone = 20;
                // An edit box being clicked pulls CurrentMenuPointer to that box, so keyboard
                // navigation continues from there.
                foreach (Element element in Elements) {
                    if (element is EditBox && ((EditBox)element).InputClick.IsActive) {
                        CurrentMenuPointer = ((EditBox)element).FocusOrderIndex;
                    }
                }
                for (int i = 0; i < Elements.Count; i++) {
                    Element element = Elements[i];
                    if (element is IElementFocusable) {
                        IElementFocusable focusable = (IElementFocusable)element;
                        // With a pointer set, only the element whose FocusOrderIndex matches is
                        // focused. A pointer of -1 clears focus on all elements.
                        if (CurrentMenuPointer >= 0) {
                            focusable.IsFocused = focusable.FocusOrderIndex == CurrentMenuPointer;
                            if (focusable.IsFocused) {
                                menuPointer = i;
                                menuOffset = 0;
                                if (!(element is CheckBox)) {
                                    menuOffset = -1;
                                }
                            }
                        } else {
                            focusable.IsFocused = false;
                        }
                    }

                    IElementDrawable elementDrawable = Elements[i] as IElementDrawable;

                    // outsideTop is positive when the element lies above the scrollbar's top edge,
                    // and outsideBottom when it lies below topEdge + Length. UtilMath.force keeps
                    // the distance within 0–20, so alpha falls linearly to zero over 20 px.
                    // Example: 10 px outside gives 1 − 10/20 = 0.5, and 20 px or more gives 0.
                    float fadeAlpha = 1f;
                    float elementPositionY = element.Position.Y;
                    float topEdge = Scrollbar.Position.Y - Scrollbar.Length / 2f;
                    float outsideTop = -(elementPositionY - topEdge);
                    float outsideBottom = elementPositionY - topEdge - Scrollbar.Length;
                    float outsideDistance = UtilMath.max(outsideTop, outsideBottom);
                    if (outsideDistance > 0) {
                        float force = UtilMath.force(outsideDistance, 0f, fadeZone);
                        fadeAlpha = 1f - force / fadeZone;
                    }

                    elementDrawable.Color = Util.setAlpha(elementDrawable.Color, Alpha * fadeAlpha);
                    if (element is Slider) {
                        // setPosition resets every position each visible frame, so this shift does
                        // not build up. For the 350 px sliders it is 205 px.
                        element.Position += new Vector2(((Slider)element).Length / 2f + 30f, 0);
                        ((Slider)element).setAlpha(Alpha * fadeAlpha);
                    }
                    element.update(gameTime);
                }

                // On up or down, the scrollbar jumps to the focused element's (or its label's)
                // place between the first and last element, with 100 px taken off the span.
                // Example: first Y 100, last Y 2100 and target Y 1100 give 1000 / 1900 ≈ 0.53.
                if (menuPointer >= 0 && menuPointer < Elements.Count) {
                    if (M.Input.isActive(ActionName.MenuUp) || M.Input.isActive(ActionName.MenuDown)) {
                        Scrollbar.setProgress((Elements[menuPointer + menuOffset].Position.Y - Elements[0].Position.Y) / (Elements[Elements.Count - 1].Position.Y - Elements[0].Position.Y - 100f));
                    }
                }

                // Dragging the music slider starts music if none is playing, so the new volume can
                // be heard. hide() stops it again.
                if (SliderMusicVolume.IsDragging) {
                    if (!M.Sound.Containers[(int)SoundManagerImpl.ContainerName.Music].isPlayingAnything()) {
                        M.Sound.Containers[(int)SoundManagerImpl.ContainerName.Music].play(false, 0);
                    }
                }

                // Runs every visible frame. refreshAudio only acts on values that changed, so
                // slider and mute changes take effect while the menu is open.
                refreshAudio();
            }

            if (IsActive) {
                // Back closes the menu, which applies the options, and returns before any other
                // input this frame.
                if (M.Input.isActive(ActionName.MenuBack)) {
                    hide();
                    M.Sound.play(SoundName.Click);
                    return;
                }

                if (menuPointer >= 0 && menuPointer < Elements.Count) {
                    Element element = Elements[menuPointer];
                    CheckBox checkBox = element as CheckBox;
                    Button button = element as Button;
                    Slider slider = element as Slider;
                    EditBox editBox = element as EditBox;
                    LabeledSelector selector = element as LabeledSelector;
                    // Okay toggles a focused checkbox or clicks a focused button. In Steam Big
                    // Picture mode it opens Steam's gamepad text input for a focused edit box,
                    // passing the box's maximum length and current text.
                    if (M.Input.isActive(ActionName.MenuOkay)) {
                        if (checkBox != null) {
                            checkBox.IsChecked = !checkBox.IsChecked;
                            M.Sound.play(SoundName.Click);
                            return;
                        } else {
                            if (button != null) {
                                button.click();
                                return;
                            } else {
                                if (editBox != null) {
                                    if (M.Steam.IsActive && M.Steam.IsInBigPictureMode) {
                                        LastActivatedEditBoxSteam = editBox;
                                        SteamUtils.ShowGamepadTextInput(EGamepadTextInputMode.k_EGamepadTextInputModeNormal, EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, "", (uint)editBox.MaxLength, editBox.Text);
                                        return;
                                    }
                                }
                            }
                        }
                    } else if (M.Input.isActive(ActionName.MenuLeft) || M.Input.isActive(ActionName.MenuRight)) {
                        // Left/right is ignored while a message such as the reset confirmation is
                        // shown. Sliders move by one MinimalStep, and the selector moves by one
                        // state.
                        if (!M.Gui.Messages.IsVisible) {
                            if (slider != null) {
                                M.Sound.play(SoundName.Click);
                                slider.modifyProgress(M.Input.isActive(ActionName.MenuLeft) ? -slider.MinimalStep : +slider.MinimalStep);
                                return;
                            } else if (selector != null) {
                                M.Sound.play(SoundName.Click);
                                selector.modify(M.Input.isActive(ActionName.MenuLeft) ? -1 : 1);
                            }
                        }
                    }
                }
            }
        }


        /**
         * Transforms elements.
         */
        private void setPosition() {
            // Elements are stacked from the scrollbar's top edge minus ScrollOffset. Each element
            // starts Size.Y + Tag below the previous one, so Tag acts as the gap below every
            // element.
            Vector2 tempPosition = new Vector2(Position.X, Scrollbar.Position.Y - Scrollbar.Length / 2f - ScrollOffset);
            for (int i = 0; i < Elements.Count; i++) {
                Element element = Elements[i];
                if (element is ButtonCircle) {
                    element.Position = tempPosition + new Vector2(20f, 0f);
                    // ButtonCircles are indented 20 px and flagged so that their input areas
                    // follow the new position.
                    element.RefreshInputAreas = true;
                } else {
                    element.Position = tempPosition;
                }
                tempPosition += new Vector2(0f, element.Size.Y + element.Tag);
            }
        }


        /**
         * Draw the options menu.
         * @param gameTime Time which has passed since last call.
         */
        public void draw(GameTime gameTime) {
            // Nothing is drawn once the fade reaches zero. The scrollbar is drawn last, over the
            // elements.
            if (IsVisible) {
                foreach (Element element in Elements) {
                    element.draw(gameTime);
                }
                Scrollbar.draw(gameTime);
            }
        }

        /// <summary>
        /// Switches on IsActive, not IsVisible, so a menu that is fading out opens again.
        /// </summary>
        public void toggle() {
            if (IsActive) {
                hide();
            } else {
                show();
            }
        }

        public void show() {
            // Only acts when inactive, so a repeated call does not reload the widgets. Leftover
            // focus is cleared before anything else; on the first call Elements is still null
            // there.
            if (!IsActive) {
                unfocusAll();

                IsActive = true;
                Fade.swapSmart(false);
                M.Gui.MainMenu.CurrentMenuLine = 2;
                IsMenuFocused = true;

                // Loads the widgets and rebuilds Elements, which must happen before update and
                // draw iterate the list.
                setByOptions();
                EditResolutionX.focus();
            }
        }

        public void hide() {
            // Only acts when active, so options are applied once per closing.
            if (IsActive) {
                IsActive = false;
                Fade.swapSmart(true);
                M.Gui.MainMenu.CurrentMenuLine = 0;
                // The main menu pointer goes to 1 when the campaign delete button is visible,
                // otherwise to 0. applyOptions below then sets it to 4.
                M.Gui.MainMenu.CurrentMenuPointer = M.Gui.MainMenu.CampaignDeleteButton.Visible ? 1 : 0;
                IsMenuFocused = false;

                applyOptions();
                // Stops any music, including music started by dragging the volume slider.
                if (M.Sound.Containers[(int)SoundManagerImpl.ContainerName.Music].isPlayingAnything()) {
                    M.Sound.Containers[(int)SoundManagerImpl.ContainerName.Music].stopAll();
                }
                unfocusAll();
            }
        }


        /// <summary>
        /// Copies M.Opts into the widgets, then rebuilds Elements and focuses the resolution width
        /// box with the cursor at the end.
        /// </summary>
        public void setByOptions() {
            EditResolutionX.Text = UtilFormat.toString(M.Opts.ResolutionX);
            EditResolutionY.Text = UtilFormat.toString(M.Opts.ResolutionY);
            CheckFullScreen.IsChecked = M.Opts.FullScreen;
            CheckVSync.IsChecked = M.Opts.VSync;
            CheckHardwareCursor.IsChecked = M.Opts.UseHardwareCursor;
            CheckHideBirds.IsChecked = M.Opts.HideBirds;
            CheckHideCritters.IsChecked = M.Opts.HideCritters;
            CheckHideLeaves.IsChecked = M.Opts.HideLeaves;
            CheckHideClouds.IsChecked = M.Opts.HideClouds;
            CheckStopShakingFloor.IsChecked = M.Opts.StopShakingFloor;
            CheckStopShakingDecoration.IsChecked = M.Opts.StopShakingDecoration;
            CheckTurnOffItemCircle.IsChecked = M.Opts.TurnOffWhiteItemCircles;
            EditMaximalParticleCount.Text = UtilFormat.toString(M.Opts.MaximalParticleCount);

            SliderMusicVolume.Progress = M.Opts.VolumeMusic;
            SliderSoundEffectsVolume.Progress = M.Opts.VolumeSound;
            SliderAmbientVolume.Progress = M.Opts.VolumeAmbient;
            CheckMuteMusic.IsChecked = M.Opts.MuteMusic;
            CheckTurnOffMusicPauses.IsChecked = M.Opts.TurnOffMusicPauses;
            CheckMuteSoundEffects.IsChecked = M.Opts.MuteSoundEffects;
            CheckMuteAmbient.IsChecked = M.Opts.MuteAmbient;

            // The player name is validated before it is copied into its box.
            M.Game.Player.validatePlayerName();
            SelectorLanguage.States = M.Gui.Localization.getLanguageIdentifiers();
            SelectorLanguage.StateId = 0;
            // The language is matched case-insensitively against LanguageCode. With no match the
            // selector stays on the first state.
            for (int i = 0; i < SelectorLanguage.States.Length; i++) {
                if (UtilText.toLower(SelectorLanguage.States[i]) == UtilText.toLower(M.Opts.LanguageCode)) {
                    SelectorLanguage.StateId = i;
                    break;
                }
            }
            SelectorLanguage.parseText();
            EditPlayerName.Text = M.Game.Player.Name;
            EditHeartChangeDuration.Text = UtilFormat.toString(M.Opts.HeartShownAfterChangeMs);
            EditHeartDiscardDuration.Text = UtilFormat.toString(M.Opts.HeartShownWhileDiscardingMs);

            CheckGamepadEnabled.IsChecked = M.Opts.GamepadEnabled;
            SliderGamepadThumbstickZone.Progress = M.Opts.GamepadThumbstickZone;
            SliderGamepadTriggerZone.Progress = M.Opts.GamepadTriggerZone;
            EditDiscardingTimeWindow.Text = UtilFormat.toString(M.Opts.DiscardKeyPressTimeWindowMs);
            EditDiscardingTriggerCount.Text = UtilFormat.toString(M.Opts.DiscardKeyPressesUntilExecution);
            EditMouseWheelWeight.Text = UtilFormat.toString(M.Opts.MouseWheelWeight);
            EditUserDataFolderPath.Text = M.Opts.UserDataFolderPath;

            CheckSteam.IsChecked = M.Opts.Steam;
            CheckLoadMods.IsChecked = M.Opts.LoadMods;
            CheckUpdates.IsChecked = M.Opts.CheckForUpdatesOnline;
            CheckSyncLeaderboards.IsChecked = M.Opts.SyncLeaderboardsOnline;

            ButtonDeleteModData.Clear();
            ButtonDeleteModData.Clear();
            // Rebuilding here resets FocusElementCount, and the mod entries below continue
            // numbering from it.
            resetElementList();
            // For each mod there is a label with "#" replaced by the mod's Identifier, then a
            // delete button whose Tag holds the mod index read by
            // clickResetPlayerProfileDataOfMod.
            if (M.Opts.LoadMods) {
                for (int i = 0; i < M.Modding.Mods.Count; i++) {
                    TextBlockWrapper label = createLabel(34);
                    label.Block.setText(M.Gui.Localization.get(TextFlag.Options, 34).Replace("#", M.Modding.Mods[i].Identifier));
                    Elements.Add(label);

                    ButtonCircle button = createButton(clickResetPlayerProfileDataOfMod);
                    button.Tag = i;
                    button.FocusOrderIndex = FocusElementCount;
                    FocusElementCount++;
                    ButtonDeleteModData.Add(button);
                    Elements.Add(button);
                }
            }

            foreach (Element element in Elements) {
                if (element is EditBox) {
                    ((EditBox)element).unfocus();
                }
            }
            EditResolutionX.focus();
            EditResolutionX.moveCursorToEnd();
        }

        /// <summary>
        /// Writes widget values into M.Opts and then applies the side effects. The change flags are
        /// computed first because they compare old options with new widget values.
        /// </summary>
        public void applyOptions() {
            // Graphics
            bool resetDisplay = M.Opts.FullScreen != CheckFullScreen.IsChecked || M.Opts.VSync != CheckVSync.IsChecked;
            bool resetCursor = M.Opts.UseHardwareCursor != CheckHardwareCursor.IsChecked;

            // UI changes
            bool reloadLanguage = M.Opts.Language.ToLower() != SelectorLanguage.CurrentState.ToLower();

            int resolutionX = 0, resolutionY = 0;
            // Resolution is stored only when both boxes parse. If either fails, both options stay
            // as they were and the change check is skipped.
            if (UtilFormat.tryParseInt(EditResolutionX.Text, out resolutionX) && UtilFormat.tryParseInt(EditResolutionY.Text, out resolutionY)) {
                if (M.Opts.ResolutionX != resolutionX || M.Opts.ResolutionY != resolutionY) {
                    resetDisplay = true;
                }
                M.Opts.ResolutionX = resolutionX;
                M.Opts.ResolutionY = resolutionY;
            }

            M.Opts.FullScreen = CheckFullScreen.IsChecked;
            M.Opts.VSync = CheckVSync.IsChecked;
            M.Opts.UseHardwareCursor = CheckHardwareCursor.IsChecked;
            M.Opts.HideBirds = CheckHideBirds.IsChecked;
            M.Opts.HideCritters = CheckHideCritters.IsChecked;
            M.Opts.HideLeaves = CheckHideLeaves.IsChecked;
            M.Opts.HideClouds = CheckHideClouds.IsChecked;
            M.Opts.StopShakingFloor = CheckStopShakingFloor.IsChecked;
            M.Opts.StopShakingDecoration = CheckStopShakingDecoration.IsChecked;
            M.Opts.TurnOffWhiteItemCircles = CheckTurnOffItemCircle.IsChecked;
            int maximalParticleCount = 0;
            // Each numeric box follows the same rule: unparsable text leaves its option unchanged.
            if (UtilFormat.tryParseInt(EditMaximalParticleCount.Text, out maximalParticleCount)) {
                M.Opts.MaximalParticleCount = maximalParticleCount;
            }

            // Volumes and mute flags are not assigned here. refreshAudio below handles them.
            M.Opts.TurnOffMusicPauses = CheckTurnOffMusicPauses.IsChecked;

            // The achievement is notified before the name is replaced, and only if the name text
            // differs.
            if (M.Game.Player.Name != EditPlayerName.Text) {
                M.Game.Player.Achievements.notifyState(BrushwoodBuddies.lib.managers.game.AchievementManager.AchievementType.Named, 1f);
            }
            M.Game.Player.Name = EditPlayerName.Text;
            // Validation runs after assignment, so the stored name may differ from what was typed.
            M.Game.Player.validatePlayerName();
            M.Opts.Language = SelectorLanguage.CurrentState;
            int heartShownAfterChangeMs = 0;
            if (UtilFormat.tryParseInt(EditHeartChangeDuration.Text, out heartShownAfterChangeMs)) {
                M.Opts.HeartShownAfterChangeMs = heartShownAfterChangeMs;
            }
            int heartShownWhileDiscardingMs = 0;
            if (UtilFormat.tryParseInt(EditHeartDiscardDuration.Text, out heartShownWhileDiscardingMs)) {
                M.Opts.HeartShownWhileDiscardingMs = heartShownWhileDiscardingMs;
            }

            M.Opts.GamepadEnabled = CheckGamepadEnabled.IsChecked;
            M.Opts.GamepadThumbstickZone = SliderGamepadThumbstickZone.Progress;
            M.Opts.GamepadTriggerZone = SliderGamepadTriggerZone.Progress;
            int discardKeyPressTimeWindowMs = 0;
            if (UtilFormat.tryParseInt(EditDiscardingTimeWindow.Text, out discardKeyPressTimeWindowMs)) {
                M.Opts.DiscardKeyPressTimeWindowMs = discardKeyPressTimeWindowMs;
            }
            int discardKeyPressesUntilExecution = 0;
            if (UtilFormat.tryParseInt(EditDiscardingTriggerCount.Text, out discardKeyPressesUntilExecution)) {
                M.Opts.DiscardKeyPressesUntilExecution = discardKeyPressesUntilExecution;
            }
            int mouseWheelWeight = 0;
            if (UtilFormat.tryParseInt(EditMouseWheelWeight.Text, out mouseWheelWeight)) {
                M.Opts.MouseWheelWeight = mouseWheelWeight;
            }

            M.Opts.UserDataFolderPath = EditUserDataFolderPath.Text;
            // Profile and savegame files are pointed at subfolders of the user data path, so a
            // path change takes effect for later file access.
            M.Game.PlayerProfileFile.setPath(M.Opts.getOrCreateUserDataPath("profiles"));
            M.Game.GameStateFile.setPath(M.Opts.getOrCreateUserDataPath("savegames"));

            M.Opts.Steam = CheckSteam.IsChecked;
            M.Opts.LoadMods = CheckLoadMods.IsChecked;
            M.Opts.CheckForUpdatesOnline = CheckUpdates.IsChecked;
            M.Opts.SyncLeaderboardsOnline = CheckSyncLeaderboards.IsChecked;

            // Runs after all assignments and before the display and cursor calls, which read the
            // validated values.
            M.Opts.validateOptions();

            refreshAudio();

            // Language reload, display reset and cursor reset each run only when their flag was
            // set above.
            if (reloadLanguage) {
                M.Gui.resetLanguage();
            }
            if (resetDisplay) {
                M.Screen.setScreen(new Point((int)M.Opts.ResolutionX, (int)M.Opts.ResolutionY), M.Opts.FullScreen);
            }
            if (resetCursor) {
                Game2D.Instance.initializeHardwareCursor(M.Opts.UseHardwareCursor, "cursor", M.Params.HardwareCursorOffset);
            }
            // Called on every close, after the language reset, followed by the main menu pointer
            // and scenario texts.
            M.Game.startGameSession(0);
            M.Gui.MainMenu.CurrentMenuPointer = 4;

            M.Game.Scenarios.refreshScenarioTexts();
        }


        /**
         * Use initial non levelspecific values and those who have changed on slider dragging.
         */
        private void refreshAudio() {
            // Values are written only when they differ from the options, so calling this every
            // visible frame reaches the sound manager only on change. Volumes are clamped to 0–1.
            if (M.Opts.VolumeMusic != SliderMusicVolume.Progress) {
                M.Opts.VolumeMusic = UtilMath.force(SliderMusicVolume.Progress, 0f, 1f);
                M.Sound.setVolumeOfMusic(M.Opts.VolumeMusic);
            }
            if (M.Opts.VolumeSound != SliderSoundEffectsVolume.Progress) {
                M.Opts.VolumeSound = UtilMath.force(SliderSoundEffectsVolume.Progress, 0f, 1f);
                M.Sound.setVolumeOfSounds(M.Opts.VolumeSound);
            }
            if (M.Opts.VolumeAmbient != SliderAmbientVolume.Progress) {
                M.Opts.VolumeAmbient = UtilMath.force(SliderAmbientVolume.Progress, 0f, 1f);
                M.Sound.setVolumeOfAmbient(M.Opts.VolumeAmbient);
            }

            // Mute states follow the same change-only rule as the volumes.
            if (M.Opts.MuteMusic != CheckMuteMusic.IsChecked) {
                M.Opts.MuteMusic = CheckMuteMusic.IsChecked;
                M.Sound.muteMusic(M.Opts.MuteMusic);
            }

            if (M.Opts.MuteSoundEffects != CheckMuteSoundEffects.IsChecked) {
                M.Opts.MuteSoundEffects = CheckMuteSoundEffects.IsChecked;
                M.Sound.muteSounds(M.Opts.MuteSoundEffects);
            }

            if (M.Opts.MuteAmbient != CheckMuteAmbient.IsChecked) {
                M.Opts.MuteAmbient = CheckMuteAmbient.IsChecked;
                M.Sound.muteAmbient(M.Opts.MuteAmbient);
            }
        }

        private void clickResetPlayerProfile(Element sender) {
            // Opens message 3. Its callback receives the chosen action.
            M.Gui.Messages.show(performResetPlayerProfile, 3);
        }

        private void performResetPlayerProfile(int action) {
            // Only action 1 resets the profile. The name box is then refilled from the validated
            // name, because the reset can change it.
            if (action == 1) {
                M.Game.resetPlayerProfile();
                M.Game.Player.validatePlayerName();
                EditPlayerName.Text = M.Game.Player.Name;
            }
        }

        private void clickResetPlayerProfileDataOfMod(Element sender) {
            // Mod buttons carry their mod index in Tag, and it is held here until the confirmation
            // answer arrives.
            LastResetModIndex = sender.Tag;
            M.Gui.Messages.show(performResetPlayerProfileDataOfMod, 4);
        }

        private void performResetPlayerProfileDataOfMod(int action) {
            if (action == 1) {
                int modIndex = LastResetModIndex;
                // The mod is reset only when mods are enabled and the stored index is within the
                // current mod list.
                if (M.Opts.LoadMods && modIndex >= 0 && modIndex < M.Modding.Mods.Count) {
                    M.Game.resetModDataOfPlayerProfile(M.Modding.Mods[modIndex]);
                }
            }
            // The pending index is cleared whatever the answer was.
            LastResetModIndex = -1;
        }

        private void onEditBoxFocus(bool forced) {
            // The forced flag is not used. Every element is unfocused.
            unfocusAll();
        }

        public void unfocusAll() {
            // Elements is null until resetElementList first runs, for example when show() calls
            // this on its first opening.
            if (Elements != null) {
                foreach (Element element in Elements) {
                    element.unfocus();
                }
            }
        }
    }
}
