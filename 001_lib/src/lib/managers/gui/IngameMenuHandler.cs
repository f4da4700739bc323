/*
 * Drives the in-game controls: the craft, discard and recipes buttons, a right-aligned row of top
 * buttons (menu and restart), and the campaign stage name. Board start and end notifications go to
 * the three main buttons, and board start also restarts the stage-name slide. Each update advances
 * the stage-name animations, turns the exit action into a menu click, lays out the top row from
 * the right screen edge and refreshes HasInteraction. The menu and restart buttons open
 * confirmation messages; their callbacks either save and return to the main menu or restart the
 * board.
 */
namespace BrushwoodBuddies.lib.managers.gui {
    using LORDELOR.common;
    using LORDELOR.managers.gui;
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;
    
    public class IngameMenuHandler {
        
        /// <summary>
        /// Recomputed at the end of each update from the craft and discard buttons only; the
        /// recipes and top buttons never set it.
        /// </summary>
        public bool HasInteraction;
        
        public ButtonCraft CraftButton;
        
        public ButtonDiscard DiscardButton;
        
        public ButtonRecipes RecipesButton;
        
        public ButtonTop MenuButton;
        
        public ButtonTop RestartButton;
        
        /// <summary>
        /// List order is layout order: index 0 sits at the right screen edge and each later entry
        /// one TopButtonGap further left, so MenuButton is rightmost and RestartButton is left of
        /// it.
        /// </summary>
        public List<ButtonTop> TopButtons;
        
        public Dynamic StageNameRotation;
        
        public Dynamic StageNameSlide;
        
        public IngameMenuHandler() {
            this.CraftButton = new ButtonCraft();
            this.DiscardButton = new ButtonDiscard();
            this.RecipesButton = new ButtonRecipes();
            this.MenuButton = new ButtonTop(new Rectangle(1201, 0, 150, 150), new Button.ClickMethod(this.clickMenu));
            this.RestartButton = new ButtonTop(new Rectangle(451, 0, 150, 150), new Button.ClickMethod(this.clickRestart));
            this.TopButtons = new List<ButtonTop>(new ButtonTop[] {
                        this.MenuButton,
                        this.RestartButton});
            this.StageNameSlide = new Dynamic(Dynamic.Style.EasedInOut, new float[] {
                        0f,
                        1f}, new float[] {
                        0.00075f});
            this.StageNameRotation = new Dynamic(Dynamic.Style.Smooth, new float[] {
                        -0.0025f,
                        (-0.0075f * UtilMath.Rotation360)}, new float[] {
                        0.0002f});
            // The tilt is started here and is never reset, so it keeps running across boards; the
            // slide is reset in notifyBoardStart instead.
            this.StageNameRotation.activate();
        }
        
        public void notifyBoardStart() {
            this.CraftButton.notifyBoardStart();
            this.DiscardButton.notifyBoardStart();
            this.RecipesButton.notifyBoardStart();
            this.MenuButton.RefreshInputAreas = true;
            this.StageNameSlide.reset(true);
        }
        
        public void notifyBoardEnd() {
            this.CraftButton.notifyBoardEnd();
            this.DiscardButton.notifyBoardEnd();
            this.RecipesButton.notifyBoardEnd();
        }
        
        public void update(GameTime gameTime) {
            this.StageNameSlide.update(gameTime);
            this.StageNameRotation.update(gameTime);
            // The exit action becomes a click on MenuButton, so it takes the same path as pressing
            // that button.
            if (((M.Input.isActive(ActionName.Exit) && M.Gui.IsIngameInteractionAllowed))) {
                this.MenuButton.click();
            }
            this.CraftButton.update(gameTime);
            this.DiscardButton.update(gameTime);
            this.RecipesButton.update(gameTime);
            for (int i = 0; (i < this.TopButtons.Count); i = (i + 1)) {
                // Reapplied every frame: the top buttons are hidden whenever in-game interaction
                // is not allowed or the recipe screen is open.
                this.TopButtons[i].Visible = ((M.Gui.IsIngameInteractionAllowed && !M.Gui.RecipeScreen.IsActive));
            }
            for (int i = 0; (i < this.TopButtons.Count); i = (i + 1)) {
                // Example: with TopButtonGap 100, MenuButton (i = 0) goes to the screen width plus
                // the offset, and RestartButton (i = 1) goes 100 px further left.
                this.TopButtons[i].Position = (new Vector2(((float)(M.Screen.RealScreenSize.X)), 0f) + (new Vector2((-i 
                                * M.Params.TopButtonGap), 0f) + M.Params.TopButtonOffset));
                this.TopButtons[i].update(gameTime);
            }
            this.HasInteraction = (this.CraftButton.HasInteraction || this.DiscardButton.HasInteraction);
        }
        
        public void draw(GameTime gameTime) {
            if ((M.Gui.EndingScreen.IsVisible == false)) {
                this.CraftButton.draw(gameTime);
                this.DiscardButton.draw(gameTime);
                // In the trailer version only the craft and discard buttons and the stage name are
                // drawn.
                if ((M.Params.TrailerVersion == false)) {
                    this.RecipesButton.draw(gameTime);
                    foreach (ButtonTop button in this.TopButtons) {
                        button.draw(gameTime);
                    }
                    if (this.RestartButton.InputHover.IsActive) {
                        this.drawTextLabel(this.RestartButton, 14, false);
                    }
                    else {
                        if (this.MenuButton.InputHover.IsActive) {
                            this.drawTextLabel(this.MenuButton, 15, true);
                        }
                    }
                }
                if ((M.Game.State.ScenarioTypeIndex == (int)game.ScenarioHandler.ScenarioType.Campaign1)) {
                    // #1 gets the board index and #2 gets the campaign name at BoardIndex - 1, so
                    // board 1 uses the first name. The text centre is placed half its width plus
                    // 30 px inside the right edge, so the text ends 30 px from that edge.
                    TextFontDescriptor descriptor = new TextFontDescriptor(0, M.Gui.Localization.get(TextFlag.Labels, 17).Replace("#1", UtilFormat.toString(M.Game.State.BoardIndex)).Replace("#2", M.Gui.Localization.get(TextFlag.CampaignNames, (M.Game.State.BoardIndex - 1))));
                    M.Draw.drawTextCentered(descriptor.Font, descriptor.Text, new Vector2(((M.Screen.RealScreenSize.X - (descriptor.Bounds.X / 2f)) - 30f), (M.Screen.RealScreenSize.Y - 45f)), new Color(1f, 1f, 1f, M.Gui.IngameMenu.CraftButton.FadeIn.Current), this.StageNameRotation.Current, Vector2.One, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 6, 2, Util.setAlpha(new Color(18, 24, 33), M.Gui.IngameMenu.CraftButton.FadeIn.Current));
                    if (this.StageNameSlide.Active) {
                        // The large title moves from y = height + 100 at Current 0 to y = -100 at
                        // Current 1; on a 1080-px screen that is 1180 down to -100. Its layer
                        // drops from 7 to 6 while a message or the recipe screen is active.
                        M.Draw.drawTextCentered(FontName.BigText, descriptor.Text, new Vector2(M.Screen.ScreenCenter.X, ((M.Screen.RealScreenSize.Y + 100f) - (this.StageNameSlide.Current * (M.Screen.RealScreenSize.Y + 200f)))), new Color(1f, 1f, 1f, M.Gui.IngameMenu.CraftButton.FadeIn.Current), (-0.015f * UtilMath.Rotation360), new Vector2(0.75f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, (((M.Gui.Messages.IsActive || M.Gui.RecipeScreen.IsActive)) ? 6 : 7), 0, default(Color));
                    }
                }
            }
        }
        
        /// <summary>
        /// With movedLeft, the label centre is half its width left of the button position plus 20
        /// px, so its right edge ends 20 px right of that position; otherwise the label is centred
        /// on the button. In both cases it sits 50 px lower.
        /// </summary>
        private void drawTextLabel(Button button, int textId, bool movedLeft) {
            TextFontDescriptor descriptor = new TextFontDescriptor(0, M.Gui.Localization.get(TextFlag.Labels, textId));
            M.Draw.drawTextCentered(descriptor.Font, descriptor.Text, (button.Position + new Vector2(((movedLeft) 
                                    ? ((descriptor.Bounds.X / -2f) 
                                    + 20f) : 0f), 50f)), Color.White, (-0.01f * UtilMath.Rotation360), Vector2.One, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 6, 0, default(Color));
        }
        
        /// <summary>
        /// Works as a toggle: a press while any message is shown hides that message instead of
        /// opening the restart confirmation. Either way the recipe screen is closed.
        /// </summary>
        public void clickRestart(Element sender) {
            if (M.Gui.Messages.IsActive) {
                M.Gui.Messages.hide(0);
            }
            else {
                M.Gui.Messages.show(new MessageHandler.MessageEventMethod(this.restartMessageEvent), 0);
            }
            this.click();
        }
        
        /// <summary>
        /// When saving is not allowed, the click does nothing at all, including closing the recipe
        /// screen.
        /// </summary>
        public void clickMenu(Element sender) {
            if (M.Game.isSavingSaveGameAllowed()) {
                if (M.Gui.Messages.IsActive) {
                    M.Gui.Messages.hide(0);
                }
                else {
                    M.Gui.Messages.show(new MessageHandler.MessageEventMethod(this.menuMessageEvent), 1);
                }
                this.click();
            }
        }
        
        private void click() {
            if (M.Gui.RecipeScreen.IsActive) {
                M.Gui.RecipeScreen.hide();
            }
        }

        /// <summary>
        /// Only action 1 proceeds: the game is saved first, then session 0 is started and the main
        /// menu is shown.
        /// </summary>
        public void menuMessageEvent(int action) {
            if ((action == 1)) {
                M.Game.save();
                M.Game.startGameSession(0);
                M.Gui.MainMenu.show();
            }
        }
        
        /// <summary>
        /// Any action other than 1 does nothing here.
        /// </summary>
        public void restartMessageEvent(int action) {
            if ((action == 1)) {
                M.Game.State.restart();
            }
        }
    }
}
