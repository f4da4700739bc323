/*
 * Runs the main menu: a centred row of six circular buttons plus a delete-campaign button, the
 * sub-menus they open (campaign and score board selection, options, credits), achievements and an
 * animated logo. When the mouse is not the primary input, update first moves the keyboard or
 * gamepad selection through CurrentMenuLine and CurrentMenuPointer. It then advances all
 * animations, lays out the buttons and sub-menus, and on MenuOkay clicks the selected button.
 * Every button routes to click, which dispatches on the button's Tag and closes the sub-menus that
 * were not chosen. show and hide flip IsActive, run the fades in opposite directions and switch
 * the game mode and cloud layers.
 */
namespace BrushwoodBuddies.lib.managers.gui {
    using LORDELOR.common;
    using LORDELOR.managers.gui;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    
    public class MainMenuHandler {
        
        /// <summary>
        /// Set by show and cleared by hide. IsVisible stays true after hide while Fade is still
        /// active, so the fade-out is drawn.
        /// </summary>
        public bool IsActive;
        
        public bool IsVisible;
        
        public Dynamic Fade;
        
        public Dynamic Bounce;
        
        public ButtonCircle CampaignButton;
        
        public ButtonCircle ScoreAttackButton;
        
        public ButtonCircle RecipesButton;

        public ButtonCircle OptionsButton;

        public ButtonCircle CreditsButton;
        
        public ButtonCircle ExitButton;
        
        public List<ButtonCircle> Buttons;
        
        /// <summary>
        /// Row width: n times the width of Buttons[0] plus n - 1 gaps. It is computed once in the
        /// constructor, so later button size changes are not reflected.
        /// </summary>
        public float TotalWidth;
        
        public Dynamic FadeCredits;

        public Dynamic BounceCredits;
        
        public bool AreCreditsShown;
        
        /// <summary>
        /// Alpha multiplier for the buttons and the background band, recomputed each update from
        /// Fade and any visible message.
        /// </summary>
        public float ExternalAlpha;
        
        public Dynamic FadeLogo;

        public Dynamic PopLogo;

        public Dynamic SlideLogo;

        public Dynamic RotationLogo;

        /// <summary>
        /// -1 means no keyboard or gamepad selection, 0 is the button row, and 1 is the second line
        /// used for achievements and open sub-menus. It is set back to -1 whenever the mouse is the
        /// primary input or the menu is inactive.
        /// </summary>
        public int CurrentMenuLine;

        public int CurrentMenuPointer;

        public ButtonCircle CampaignDeleteButton;

        public List<ButtonCircle> SpecialButtons;

        public AchievementGuiManager Achievements;

        public CampaignBoardSelectionManager CampaignBoardSelection;

        public ScoreBoardSelectionManager ScoreBoardSelection;

        public OptionsManager Options;

        public bool IsSubMenuShown {
            get {
                return (((this.AreCreditsShown 
                                || (this.CampaignBoardSelection.IsActive || this.ScoreBoardSelection.IsActive)) || this.Options.IsActive));
            }
        }
        
        public MainMenuHandler() {
            this.IsActive = false;
            this.IsVisible = false;
            this.CurrentMenuLine = -1;
            this.CurrentMenuPointer = -1;
            this.AreCreditsShown = false;
            this.ExternalAlpha = 1f;
            this.Fade = new Dynamic(Dynamic.Style.EasedInOut, new float[] {
                        0f,
                        0.8f,
                        0.9f,
                        0.95f,
                        1f}, new float[] {
                        0.05f,
                        0.04f,
                        0.03f,
                        0.02f});
            // The clones share Fade's curve, so the credits and the logo fade at the same pace as
            // the menu.
            this.FadeCredits = this.Fade.clone();
            this.FadeLogo = this.Fade.clone();
            this.Bounce = new Dynamic(Dynamic.Style.EasedInOut, new float[] {
                        0f,
                        0.9f,
                        0.95f,
                        1.025f,
                        0.99f,
                        1f}, new float[] {
                        0.05f,
                        0.01f,
                        0.005f,
                        0.001f,
                        0.0005f});
            this.BounceCredits = new Dynamic(Dynamic.Style.EasedInOut, new float[] {
                        0f,
                        0.9f,
                        0.95f,
                        1.2f,
                        0.9f,
                        1f}, new float[] {
                        0.05f,
                        0.045f,
                        0.04f,
                        0.035f,
                        0.03f});
            this.PopLogo = new Dynamic(Dynamic.Style.Smooth, new float[] {
                        1f,
                        1.01f,
                        0.99f}, new float[] {
                        0.0001f,
                        0.0001f});
            // The logo pulse, slide and sway start here and advance in every update, whether or
            // not the menu is shown.
            this.PopLogo.activate();
            this.SlideLogo = new Dynamic(Dynamic.Style.Smooth, new float[] {
                        0f,
                        1f}, new float[] {
                        0.002f});
            this.SlideLogo.activate();
            this.RotationLogo = new Dynamic(Dynamic.Style.Flip, new float[] {
                        0f,
                        (0.005f * UtilMath.Rotation360),
                        (-0.005f * UtilMath.Rotation360),
                        0f}, new float[] {
                        0.0005f,
                        0.0005f,
                        0.0005f});
            this.RotationLogo.activate();
            this.CampaignButton = this.createButton(0, 1, 0.28f);
            this.ScoreAttackButton = this.createButton(1, 1, 0.28f);
            this.RecipesButton = this.createButton(2, 1, 0.28f);
            this.OptionsButton = this.createButton(3, 1, 0.28f);
            this.CreditsButton = this.createButton(4, 1, 0.28f);
            this.ExitButton = this.createButton(12, 0, 0.28f);
            this.CampaignDeleteButton = this.createButton(5, 1, 0.18f);
            this.Buttons = new List<ButtonCircle>(new ButtonCircle[] {
                        this.CampaignButton,
                        this.ScoreAttackButton,
                        this.RecipesButton,
                        this.OptionsButton,
                        this.CreditsButton,
                        this.ExitButton});
            // Tag is the position in Buttons: Campaign 0, ScoreAttack 1, Recipes 2, Options 3,
            // Credits 4, Exit 5. click switches on these values, and update uses them for x
            // placement.
            for (int i = 0; (i < this.Buttons.Count); i = (i + 1)) {
                this.Buttons[i].Tag = i;
            }
            this.SpecialButtons = new List<ButtonCircle>(new ButtonCircle[] {
                        this.CampaignDeleteButton});
            // MenuOrderIndex 0 puts the delete button before the row, whose buttons take 1 to 6.
            this.CampaignDeleteButton.MenuOrderIndex = 0;
            for (int i = 0; (i < this.Buttons.Count); i = (i + 1)) {
                this.Buttons[i].MenuLine = 0;
                this.Buttons[i].MenuOrderIndex = (i + 1);
            }
            for (int i = 0; (i < this.SpecialButtons.Count); i = (i + 1)) {
                this.SpecialButtons[i].MenuLine = 0;
                // Special buttons continue the Tag numbering after the last row button: with Exit
                // at 5, the delete button gets 5 + 1 + 0 = 6, which matches case 6 in click.
                this.SpecialButtons[i].Tag = (this.Buttons[(this.Buttons.Count - 1)].Tag + (1 + i));
            }
            // Example: with Size.X 40 and MainMenuGap 20, six buttons give 5 * 20 + 6 * 40 = 340.
            this.TotalWidth = ((M.Params.MainMenuGap * (this.Buttons.Count - 1)) 
                        + (this.Buttons[0].Size.X * this.Buttons.Count));
            this.Achievements = new AchievementGuiManager();
            this.CampaignBoardSelection = new CampaignBoardSelectionManager();
            this.ScoreBoardSelection = new ScoreBoardSelectionManager();
            this.Options = new OptionsManager();
        }

        /// <summary>
        /// Takes a 149-px square from the 150-px grid cell at column sourceIndexX and row
        /// sourceIndexY, with a 1-px inset. It then routes the click to click and puts the button
        /// in global block 1.
        /// </summary>
        private ButtonCircle createButton(int sourceIndexX, int sourceIndexY, float scale) {
            ButtonCircle button =
                    new ButtonCircle(new Rectangle(sourceIndexX * 150 + 1, sourceIndexY * 150 + 1, 149, 149), scale, false);
            button.OnLeftClick = this.click;
            button.setDynamicScale(1f);
            button.ClickSoundId = 0;
            button.GlobalBlockIndex = 1;
            return button;
        }

        private ButtonCircle createAdditionalButton(int sourceIndexX, int sourceIndexY, float scale) {
            ButtonCircle button = 
                new ButtonCircle(new Rectangle(sourceIndexX * 150 + 1, sourceIndexY * 150, 150, 150), scale, false);
            button.OnLeftClick = this.click;
            button.setDynamicScale(1f);
            button.ClickSoundId = 0;
            button.GlobalBlockIndex = 1;
            return button;
        }

        public void update(GameTime gameTime) {
            // Navigation runs only when the mouse is not the primary input and the menu is active;
            // otherwise the else branch clears the line.
            if (!M.Input.IsMousePrimaryUse && IsActive) {
                if (CurrentMenuLine == -1) {
                    CurrentMenuLine = 0;
                }
                if (Options.IsActive) {
                    CurrentMenuLine = 1;
                }
                if (CurrentMenuPointer == -1) {
                    CurrentMenuPointer = IsSubMenuShown || CurrentMenuLine != 0 || !CampaignDeleteButton.Visible ? 0 : 1;
                }
                if (CurrentMenuLine == 0) {
                    int inc = 0;
                    if (M.Input.isActive(ActionName.MenuRight) && !M.Gui.Messages.IsVisible) {
                        inc = 1;
                    } else {
                        if (M.Input.isActive(ActionName.MenuLeft) && !M.Gui.Messages.IsVisible) {
                            inc = -1;
                        }
                    }
                    if (inc != 0) {
                        M.Sound.play(SoundName.Click);
                        // Wraps over 0 to Buttons.Count + SpecialButtons.Count - 1, which is 0..6
                        // here, so moving right from Exit (6) returns to the delete slot (0). Left
                        // and right are ignored while a message is visible.
                        CurrentMenuPointer = UtilMath.rotateInt(CurrentMenuPointer, inc, 0, Buttons.Count + SpecialButtons.Count - 1);
                    }
                    // Skips the hidden delete slot. A left step from Campaign wraps to 0 and is
                    // redirected to Exit (6); a right step from Exit, or no step at all, lands on
                    // Campaign (1).
                    if (CurrentMenuPointer == 0 && !CampaignDeleteButton.Visible) {
                        CurrentMenuPointer = inc == -1 ? Buttons.Count + SpecialButtons.Count - 1 : 1;
                    }
                } else {
                    if (CurrentMenuLine == 1 && !IsSubMenuShown) {
                        CurrentMenuPointer = UtilMath.force(Achievements.CurrentMenuPointer + (CampaignDeleteButton.Visible ? 0 : 1), 0,
                            Buttons.Count + SpecialButtons.Count - 1);
                    }
                }
                // Up or down flips between the two lines, but only when options do not hold focus
                // and either no sub-menu is open or a board selection is open. Down is ignored
                // while score board selection is open. Switching lines closes both board
                // selections.
                if (!Options.IsMenuFocused && (!IsSubMenuShown || CampaignBoardSelection.IsActive || ScoreBoardSelection.IsActive) && ((M.Input.isActive(ActionName.MenuDown)
                            && !ScoreBoardSelection.IsActive) || M.Input.isActive(ActionName.MenuUp))) {
                    CurrentMenuLine = CurrentMenuLine != 0 ? 0 : 1;
                    M.Sound.play(SoundName.Click);
                    if (CampaignBoardSelection.IsActive) {
                        CampaignBoardSelection.hide();
                    }
                    if (ScoreBoardSelection.IsActive) {
                        ScoreBoardSelection.hide();
                    }
                }
            } else {
                CurrentMenuLine = -1;
            }
            this.Fade.update(gameTime);
            this.FadeCredits.update(gameTime);
            this.Bounce.update(gameTime);
            this.BounceCredits.update(gameTime);
            this.FadeLogo.update(gameTime);
            this.PopLogo.update(gameTime);
            this.SlideLogo.update(gameTime);
            this.RotationLogo.update(gameTime);
            // Stays true while Fade is still animating after hide, so the fade-out is drawn.
            this.IsVisible = ((this.IsActive || this.Fade.Active));
            // While a message is shown, the menu fades inversely to the message's Yes button: a
            // Yes alpha of 255 gives 0 and 128 gives about 0.5. The result is then scaled by Fade.
            this.ExternalAlpha = ((((M.Gui.Messages.IsVisible ? (1f - (M.Gui.Messages.YesButton.Color.A / 255f)) : 1f)) 
                        * this.Fade.Current));
            for (int i = 0; (i < this.Buttons.Count); i = (i + 1)) {
                this.Buttons[i].setAllAlpha(this.ExternalAlpha);
                // Centres the row: the x offset is (-TotalWidth + Size.X) / 2 + Tag * (Size.X +
                // gap). With Size.X 40, gap 20 and TotalWidth 340, Campaign (Tag 0) sits at -150
                // and Exit (Tag 5) at -150 + 5 * 60 = 150, symmetric around the screen centre.
                this.Buttons[i].Position = (M.Screen.ScreenCenter + new Vector2((((-this.TotalWidth + this.Buttons[i].Size.X) / 2f) 
                                + (this.Buttons[i].Tag * (this.Buttons[i].Size.X + M.Params.MainMenuGap))), 0f));
                this.Buttons[i].setMenuSelection(CurrentMenuLine, CurrentMenuPointer);
                this.Buttons[i].update(gameTime);
            }
            // Placed relative to Campaign, so this must run after the row loop has set the
            // positions.
            CampaignDeleteButton.Position = CampaignButton.Position + M.Params.MainMenuDeleteCampaignOffset;
            for (int i = 0; (i < this.SpecialButtons.Count); i = (i + 1)) {
                this.SpecialButtons[i].setAllAlpha(this.ExternalAlpha);
                this.SpecialButtons[i].setMenuSelection(CurrentMenuLine, CurrentMenuPointer);
                this.SpecialButtons[i].update(gameTime);
            }
            // Achievements are centred horizontally, 100 px below the button row.
            Achievements.Position = new Vector2(M.Screen.ScreenCenter.X, Buttons[0].Position.Y + 100);
            Achievements.update(gameTime);
            // Used to centre both board selections: (items + 2) * 60 - 18, so 5 items give 402,
            // and half of it is subtracted from the screen centre.
            float menuWidth = (M.Params.BoardSelectionItemsShown + 2) * 60 - 18;
            CampaignBoardSelection.Position = new Vector2(M.Screen.ScreenCenter.X
                        - (menuWidth) / 2, Buttons[0].Position.Y) + M.Params.BoardSelectionOffset;
            CampaignBoardSelection.update(gameTime);
            ScoreBoardSelection.Position = new Vector2(M.Screen.ScreenCenter.X
                        - (menuWidth) / 2, Buttons[0].Position.Y) + M.Params.BoardSelectionOffset;
            ScoreBoardSelection.update(gameTime);
            Options.Position = Buttons[0].Position + M.Params.BoardSelectionOffset;
            Options.update(gameTime);
            if (IsActive && CurrentMenuLine == 0 && M.Input.isActive(ActionName.MenuOkay)) {
                foreach (ButtonCircle button in Buttons) {
                    if (button.IsMenuSelected) {
                        button.click();
                    }
                }
                foreach (ButtonCircle button in SpecialButtons) {
                    if (button.IsMenuSelected) {
                        button.click();
                    }
                }
            }
        }
        
        public void draw(GameTime gameTime) {
            if (IsVisible) {
                // Full-screen dimming at up to 0.75 of Fade, then a vertically centred band of
                // MainMenuBackgroundHeight that also fades with ExternalAlpha.
                M.Draw.draw(TextureName.WhitePixel, Vector2.Zero, null, Util.setAlpha(new Color(18, 24, 33), Fade.Current * 0.75f),
                    0f, Vector2.Zero, UtilFormat.pointToVector2(M.Screen.RealScreenSize), 6);
                M.Draw.draw(TextureName.WhitePixel, new Vector2(0, M.Screen.Center.Y - M.Params.MainMenuBackgroundHeight / 2f), null,
                    Util.setAlpha(new Color(18, 24, 33), Fade.Current * 0.75f * ExternalAlpha), 0f, Vector2.Zero, new Vector2(M.Screen.RealScreenSize.X,
                    M.Params.MainMenuBackgroundHeight), 6);
                foreach (ButtonCircle button in this.Buttons) {
                    button.draw(gameTime);
                }
                foreach (ButtonCircle button in this.SpecialButtons) {
                    button.draw(gameTime);
                }
                CampaignBoardSelection.draw(gameTime);
                ScoreBoardSelection.draw(gameTime);
                Achievements.draw(gameTime);
                Options.draw(gameTime);
                // Credits keep drawing while FadeCredits is above 0, so the fade after hideCredits
                // is visible. The version number is drawn with them.
                if ((this.AreCreditsShown || this.FadeCredits.Current > 0f)) {
                    M.Draw.drawCentered(TextureName.Interface, M.Screen.ScreenCenter + M.Params.CreditsOffset + new Vector2(0,
                        this.BounceCredits.Current * M.Params.CreditsMaxSlide), new Rectangle(0, 1137, 900, 293),
                        Util.setAlpha(Color.White, FadeCredits.Current), 0f, Vector2.One, 6);
                    M.Draw.drawText(FontName.SmallNumbers, M.Params.Version.ToString(), new Vector2(5, 5), Util.setAlpha(Color.White,
                        FadeCredits.Current), 6);
                }
                M.Draw.drawCentered(TextureName.Interface, M.Screen.ScreenCenter + getMainMenuLogoOffset() + new Vector2(0,
                    SlideLogo.Current * M.Params.MainMenuLogoOvertimeMaxSlide), new Rectangle(0, 774, 600, 351),
                    Util.setAlpha(Color.White, FadeLogo.Current), RotationLogo.Current, new Vector2(PopLogo.Current * getMainMenuLogoScale()),
                    6);
                if (M.Game.Version.IsNewerAvailable) {
                    M.Draw.drawText(FontName.Normal, M.Gui.Localization.get(TextFlag.Labels, 12)
                        .Replace("#", M.Game.Version.Newest.ToString()), new Vector2(20,
                        M.Screen.RealScreenSize.Y - 20), Color.White, 6);
                }
                int hoveredButton = -1;
                if (M.Input.IsMousePrimaryUse) {
                    for (int i = 0; i < Buttons.Count; i++) {
                        if (Buttons[i].InputHover.IsActive) {
                            hoveredButton = i;
                            break;
                        }
                    }
                } else {
                    if (CurrentMenuLine == 0) {
                        hoveredButton = CurrentMenuPointer - 1;
                    }
                }
                if (hoveredButton >= 0 && hoveredButton < Buttons.Count) {
                    M.Draw.drawTextCentered(FontName.Normal, M.Gui.Localization.get(TextFlag.MainMenu, hoveredButton), Buttons[hoveredButton]
                            .Position + new Vector2(0f, -41f), Color.White, -0.01f * UtilMath.Rotation360, Vector2.One, SpriteEffects.None, 6, 0, default(Color));
                }
            }
        }

        private Vector2 getMainMenuLogoOffset() {
            // Linear interpolation between the min and max offsets by ResolutionTrimFactor; a
            // factor of 0.5 gives the midpoint. The scale below works the same way.
            return M.Params.MainMenuLogoOffsetMin + ((M.Params.MainMenuLogoOffsetMax - M.Params.MainMenuLogoOffsetMin)
                        * new Vector2(M.Screen.ResolutionTrimFactor));
        }

        private float getMainMenuLogoScale() {
            return M.Params.MainMenuLogoScaleMin + (M.Params.MainMenuLogoScaleMax - M.Params.MainMenuLogoScaleMin)
                        * M.Screen.ResolutionTrimFactor;
        }
        
        /// <summary>
        /// Calls while the menu is already active do nothing.
        /// </summary>
        public void show() {
            if ((this.IsActive == false)) {
                M.Gui.EndingScreen.hide();
                this.IsActive = true;
                this.IsVisible = true;
                this.Fade.swapSmart(false);
                this.Bounce.swapSmart(false);
                this.FadeLogo.swapSmart(false);
                foreach (ButtonCircle button in this.Buttons) {
                    // Hover scale is forced back to its unswapped end, so no button still looks
                    // hovered from before.
                    if(button.DynHoverScale.IsSwapped) {
                        button.DynHoverScale.swap(false);
                    }
                    button.DynHoverScale.setToEnd();
                }
                // Clouds move to layer 7 while the menu is shown; hide(true) returns them to layer
                // 2.
                foreach (BrushwoodBuddies.lib.agent.movingdecoration.AgentMovingDecoration deco in M.Map.MovingDecorations.Decos) {
                    if (deco.DecorationType == BrushwoodBuddies.lib.managers.map.MovingDecorationManager.MovingDecorationType.Clouds) {
                        deco.Vis.Layer = 7;
                    }
                }
                M.Game.Mode = GameStateManagerImpl.GameMode.MainMenu;
                // The delete button appears only when a saved game file for Campaign1 exists.
                CampaignDeleteButton.Visible = M.Game.GameStateFile.exists(M.Game.Scenarios.Scenarios[(int)game.ScenarioHandler.ScenarioType.Campaign1].Identifier);
                M.Sound.stopMusic();
                M.Game.Player.Leaderboards.refreshMedalAchievement();
                // The discovered-item count feeds both the Explorer achievement and a Steam stat.
                // setStat is called regardless, but the upload happens only when Steam is active.
                int item_number = M.Game.Player.getContainer(M.Params.DefaultDiscoveredItemsContainerIdentifier).DiscoveredItems.Count;
                M.Game.Player.Achievements.notifyState(BrushwoodBuddies.lib.managers.game.AchievementManager.AchievementType.Explorer, item_number);
                M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.TotalItemsUnlocked.ToString(), item_number);
                M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.TimePlayed.ToString(), M.Game.Player.TimeOverall);
                M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.TimePlayedIngame.ToString(), M.Game.Player.TimeIngame);
                if (M.Steam.IsActive) {
                    M.Steam.uploadStatChanges();
                }
            }
        }
        
        /// <summary>
        /// hide(false) keeps the MainMenu game mode and the cloud layers, as used when the recipe
        /// screen opens from the menu; only hide(true) switches to Playing.
        /// </summary>
        public void hide(bool startPlaying) {
            if (this.IsActive) {
                this.IsActive = false;
                this.Fade.swapSmart(true);
                this.Bounce.swapSmart(true);
                this.FadeLogo.swapSmart(true);
                if (startPlaying) {
                    foreach (BrushwoodBuddies.lib.agent.movingdecoration.AgentMovingDecoration deco in M.Map.MovingDecorations.Decos) {
                        if (deco.DecorationType == BrushwoodBuddies.lib.managers.map.MovingDecorationManager.MovingDecorationType.Clouds) {
                            deco.Vis.Layer = 2;
                        }
                    }
                    M.Game.Mode = GameStateManagerImpl.GameMode.Playing;
                }
            }
        }
        
        public void click(Element sender) {
            // Options close for every button except Options itself, before the switch, so case 3
            // toggles them instead of reopening them.
            if (sender.Tag != 3) {
                Options.hide();
            }
            switch (sender.Tag) {
                case 0:
                    CampaignBoardSelection.toggle();
                    if (CampaignBoardSelection.IsActive && !M.Input.IsMousePrimaryUse) {
                        CurrentMenuLine = 1;
                    }
                    break;
                case 1:
                    if (!M.Params.IsDemo) {
                        ScoreBoardSelection.toggle();
                        if (ScoreBoardSelection.IsActive && !M.Input.IsMousePrimaryUse) {
                            CurrentMenuLine = 1;
                        }
                    } else {
                        // In the demo, a message is shown instead of the score board selection.
                        M.Gui.Messages.show(new MessageHandler.MessageEventMethod(demoMessage), 6);
                    }
                    break;
                case 2:
                    this.toggleRecipesScreen();
                    break;
                case 3:
                    Options.toggle();
                    if (Options.IsActive && !M.Input.IsMousePrimaryUse) {
                        // Opening options also resets the pointer to 0.
                        CurrentMenuLine = 1;
                        CurrentMenuPointer = 0;
                    }
                    break;
                case 4:
                    if (this.AreCreditsShown) {
                        this.hideCredits();
                    } else {
                        this.showCredits();
                    }
                    break;
                case 5:
                    LORDELOR.Game2D.DoExit = true;
                    break;
                case 6:
                    // Deletion waits for confirmation in deleteCampaign.
                    M.Gui.Messages.show(new MessageHandler.MessageEventMethod(deleteCampaign), 2);
                    break;
            }
            // After dispatch, the board selections and credits not belonging to the clicked button
            // are closed, so at most the chosen one stays open.
            if (sender.Tag != 0) {
                CampaignBoardSelection.hide();
            }
            if (sender.Tag != 1) {
                this.ScoreBoardSelection.hide();
            }
            if (sender.Tag != 4) {
                this.hideCredits();
            }
        }
        
        public void demoMessage(int action) {
        }
        
        /// <summary>
        /// When opened from the active main menu, the menu is hidden without starting play and
        /// BackToMainMenu is set before the recipe screen is shown. Otherwise the screen is shown
        /// with show(true, true).
        /// </summary>
        public void toggleRecipesScreen() {
            if (M.Gui.RecipeScreen.IsActive) {
                M.Gui.RecipeScreen.hide();
            }
            else {
                if (this.IsActive) {
                    this.hide(false);
                    M.Gui.RecipeScreen.BackToMainMenu = true;
                    M.Gui.RecipeScreen.show(false, true);
                }
                else {
                    M.Gui.RecipeScreen.show(true, true);
                }
            }
        }
        
        public void showCredits() {
            // The guard keeps the credit fades from being swapped twice; hideCredits uses the same
            // pattern.
            if ((this.AreCreditsShown == false)) {
                this.AreCreditsShown = true;
                this.FadeCredits.swapSmart(false);
                this.BounceCredits.swapSmart(false);
            }
        }
        
        public void hideCredits() {
            if (this.AreCreditsShown) {
                this.AreCreditsShown = false;
                this.FadeCredits.swapSmart(true);
                this.BounceCredits.swapSmart(true);
            }
        }

        public void deleteCampaign(int action) {
            if (action == 1) {
                M.Game.GameStateFile.delete(M.Game.Scenarios.Scenarios[(int)game.ScenarioHandler.ScenarioType.Campaign1].Identifier);
                CampaignDeleteButton.Visible = false;
                CampaignBoardSelection.hide();
                CurrentMenuLine = 0;
                CurrentMenuPointer = 0;
            }
        }
    }
}
