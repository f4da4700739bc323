using System;
using System.Collections.Generic;
using System.Linq;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;

namespace BrushwoodBuddies.lib.managers.gui.recipescreen
{
    /// <summary>Holds the recipe screen handling of the player including referencing visibility flag and draw routines.</summary>
    public class RecipeScreenHandler
    {
        /// <summary>The recipe screen is currently visible?</summary>
        public bool IsVisible;

        /// <summary>The recipe screen is currently in flip mode in and is waiting for a user's request to hide/show.</summary>
        public bool IsActive;

        /// <summary>The current line of the cursor.</summary>
        public int CurrentMenuLine;

        /// <summary>The current menu pointer of the cursor at the top desk (recipe icons).</summary>
        public int CurrentMenuPointer0;

        /// <summary>The current menu pointer of the cursor in the ingredient / recipe line (created by RecipeLine class).</summary>
        public int CurrentMenuPointer1;

        /// <summary>The current fade-in/-out alpha of the whole recipe screen.</summary>
        public float Alpha;

        /// <summary>The dynamic fade effect handler.</summary>
        public Dynamic Fade;

        /// <summary>The origin hook of the recipe screen.</summary>
        public Vector2 Hook;

        /// <summary>Contains all recipe buttons (buttons for the list items).</summary>
        public List<RecipeButton> RecipeButtons;

        /// <summary>Contains the scrollbar.</summary>
        public Slider Scrollbar;

        /// <summary>Flag if is scrolling in automatic mode.</summary>
        public bool IsInScrollMode;

        /// <summary>Target position of scroll destination. Used for smooth transition.</summary>
        public float TargetScrollPosition;

        /// <summary>This flag is checked to prevent loop overwrites of the progress while scrolling back to position.</summary>
        public float ScrollModeLastPosition;

        /// <summary>The current offset (position) of the scrolling content beyond the scene.</summary>
        public float ScrollOffset;

        /// <summary>The row count of the recipes overview as item list to be able to determinate the scrolling depth.</summary>
        public int RowCount;
        
        /// <summary>The ingredients of a recipe are created to this line and represented through it.</summary>
        public RecipeLine Recipe;

        /// <summary>The item index whose ingredients are currently shown.</summary>
        public int ShownIngredientIndex;

        /// <summary>The list of ingredients based on the index.</summary>
        public List<int> Ingredients;

        /// <summary>Cross the X button at the right top corner to show the main menu afterwards.</summary>
        public bool BackToMainMenu;

        /// <summary>Closes the current recipe screen overview.</summary>
        public ButtonCircle CloseButton;
        /// <summary>Goes back one step into the recipe history.</summary>
        public ButtonCircle BackButton;

        /// <summary>
        /// Stack of item ids whose ingredients were on display before the player jumped to another
        /// recipe. selectItem pushes onto it, clickBackButton pops from it, and the back button is
        /// visible only while it is non-empty.
        /// </summary>
        public List<int> LastShownRecipeIds;

        /// <summary>The cursor is on one of the screen's buttons or its scrollbar (a left click elsewhere closes the screen).</summary>
        public bool HasInteraction { get { return IsActive && (CloseButton.HasInteraction || BackButton.HasInteraction || Scrollbar.HasInteraction || RecipeButtons.Any(b => b.HasInteraction) || Recipe.ItemButtons.Any(b => b.HasInteraction)); } }
        
        /// <summary>Creates a new instance of the recipe screen handler's brain box.</summary>
        public RecipeScreenHandler()
        {
            IsActive = false;
            IsVisible = false;

            // Runs from 0 (hidden) to 1 (fully shown). show and hide flip its direction with
            // swapSmart, and update copies Fade.Current into Alpha each frame.
            Fade = new Dynamic(Dynamic.Style.EasedInOut,
                               new float[] { 0, 0.8f, 0.9f, 0.95f, 1 },
                               new float[] { 0.05f, 0.04f, 0.03f, 0.02f });

            RecipeButtons = new List<RecipeButton>();
            Alpha = 0;

            Recipe = new RecipeLine(7, true);
            LastShownRecipeIds = new List<int>();

            // The slider's Progress is used as a 0..1 fraction of the grid height, both for
            // ScrollOffset and for each button's ScrollbarPosition.
            Scrollbar = new Slider(UtilFlags.Axis.Vertical, 400, 2, 0f, 1f, 0.001f, TextureName.Interface, new Rectangle(472, 501, 35, 35), new Rectangle(472, 464, 31, 36), 7);
            Scrollbar.SliderButton.HasEffectHighlight = false;
            Scrollbar.LeftArrow.HasEffectHighlight = false;
            Scrollbar.RightArrow.HasEffectHighlight = false;
            Scrollbar.setProgress(0);
            Scrollbar.SliderButton.ClickSoundId = 0;
            Scrollbar.LeftArrow.ClickSoundId = 0;
            Scrollbar.RightArrow.ClickSoundId = 0;

            Ingredients = new List<int>();
            // -1 means no ingredient view is shown. update compares this value with the selected
            // grid item to decide whether to show, switch or hide the ingredient line.
            ShownIngredientIndex = -1;

            IsInScrollMode = false;
            TargetScrollPosition = 0;

            BackToMainMenu = false;

            CloseButton = new ButtonCircle(new Rectangle(1801, 0, 150, 150), 0.24f, false);
            CloseButton.Layer = 7;
            CloseButton.OnLeftClick = clickCloseButton;
            CloseButton.setDynamicScale(1);

            BackButton = new ButtonCircle(new Rectangle(751, 0, 150, 150), 0.24f, false);
            BackButton.Layer = 7;
            BackButton.OnLeftClick = clickBackButton;
            BackButton.setDynamicScale(1);

            // -1 marks an uninitialised cursor. It is used while the mouse is the primary input,
            // and update sets it to 0 on the first keyboard or gamepad frame.
            CurrentMenuLine = -1;
            CurrentMenuPointer0 = -1;
            CurrentMenuPointer1 = -1;
        }

        public void resetRecipeButtons()
        {
            RecipeButtons.Clear();

            List<int> itemIndexes = M.Game.Items.generateItemIndexList();
            
            // This must be set before the buttons are constructed, because the RecipeButton
            // constructor divides the button's row by P.RowCount to get its ScrollbarPosition.
            RowCount = Util.breakIndex(itemIndexes.Count, M.Params.RecipeIconsPerRow).Y;

            for (int i = 0; i < itemIndexes.Count; i++)
            {
                RecipeButtons.Add(new RecipeButton(i, itemIndexes[i], false));
                RecipeButtons.Last().MenuLine = 0;
                RecipeButtons.Last().MenuOrderIndex = i;
            }
            
            // The old ingredient view and its history refer to buttons that no longer exist, so
            // both are dropped.
            Recipe.hide(false);
            LastShownRecipeIds.Clear();
        }

        /// <summary>
        /// Forgets the shown ingredient view and the history. On the next update,
        /// ShownIngredientIndex == -1 sends control to showIngredientsFor with the current
        /// selection, or with -1, which only clears the list.
        /// </summary>
        public void notifyBoardCreation()
        {
            ShownIngredientIndex = -1;
            LastShownRecipeIds.Clear();
        }

        /// <summary>Updates all recipe buttons.</summary>
        public void update(GameTime gameTime)
        {
            // Set when the grid cursor moves this frame, so that the button loop scrolls to the
            // button that has just been selected.
            bool navigateToSelectedRecipeButton = false;
            // The ItemIndex of the selected grid button while the screen is active. It stays -1
            // otherwise, and -1 hides the ingredient line.
            int  selectedId = -1;

            // ======================================================================
            // = INPUT MENU HANDLING
            if (IsActive)
            {
                // Cursor navigation applies only when the mouse is not the primary input and the
                // grid has buttons. In every other case the cursor is reset to -1.
                if (!M.Input.IsMousePrimaryUse && RecipeButtons.Count > 0)
                {
                    // Init
                    if (CurrentMenuLine == -1) CurrentMenuLine = 0;
                    if (CurrentMenuPointer0 == -1) CurrentMenuPointer0 = 0;

                    if (CurrentMenuLine == 0)
                    {
                        // Any direction moves the grid cursor, except while a message box is
                        // visible.
                        if ((M.Input.isActive(ActionName.MenuRight) ||
                             M.Input.isActive(ActionName.MenuLeft) ||
                             M.Input.isActive(ActionName.MenuDown) ||
                             M.Input.isActive(ActionName.MenuUp)) && !M.Gui.Messages.IsVisible)
                        {
                            // point is the cursor's column and row. next holds the bounds used for
                            // wrapping: the last column index, and the row of the final button.
                            Point point = Util.breakIndex(CurrentMenuPointer0, M.Params.RecipeIconsPerRow);
                            Point next  = new Point(M.Params.RecipeIconsPerRow - 1, Util.breakIndex(RecipeButtons.Count - 1, M.Params.RecipeIconsPerRow).Y);
                            bool horizontal = (M.Input.isActive(ActionName.MenuRight) || M.Input.isActive(ActionName.MenuLeft));

                            if (M.Input.isActive(ActionName.MenuRight))
                            {
                                point = new Point(point.X + 1, point.Y);
                            }
                            else if (M.Input.isActive(ActionName.MenuLeft))
                            {
                                point = new Point(point.X - 1, point.Y);
                            }
                            else if (M.Input.isActive(ActionName.MenuDown))
                            {
                                point = new Point(point.X, point.Y + 1);
                            }
                            else if (M.Input.isActive(ActionName.MenuUp))
                            {
                                point = new Point(point.X, point.Y - 1);
                            }


                            // Stepping left from column 0 wraps to the last column. If that cell
                            // lies beyond the final button in a partly filled last row, the cursor
                            // goes to the last filled cell instead. For example, with 12 buttons
                            // and 5 per row, cellsLastRow = 12 - 10 = 2, which gives column 1.
                            if (point.X < 0)
                            {
                                point = new Point(next.X, point.Y);

                                if (Util.fixIndex(point, M.Params.RecipeIconsPerRow) >= RecipeButtons.Count)
                                {
                                    int cellsLastRow = RecipeButtons.Count - RecipeButtons.Count / M.Params.RecipeIconsPerRow * M.Params.RecipeIconsPerRow;
                                    point = new Point(cellsLastRow - 1, point.Y);
                                }
                            }

                            // Stepping up from the top row wraps to the last row. If that column
                            // has no button there, the cursor drops back one row.
                            if (point.Y < 0)
                            {
                                point = new Point(point.X, next.Y);

                                if (Util.fixIndex(point, M.Params.RecipeIconsPerRow) >= RecipeButtons.Count)
                                {
                                    point = new Point(point.X, point.Y - 1);
                                }
                            }

                            int pFix = Util.fixIndex(point, M.Params.RecipeIconsPerRow);


                            // Stepping right past the last column, or sideways onto an empty cell
                            // of the last row, wraps to column 0.
                            if (point.X > next.X || (horizontal && pFix >= RecipeButtons.Count))
                            {
                                point = new Point(0, point.Y);
                            }

                            // Stepping down past the last row, or vertically onto a missing cell,
                            // wraps to row 0.
                            if (point.Y > next.Y || (!horizontal && pFix >= RecipeButtons.Count))
                            {
                                point = new Point(point.X, 0);
                            }

                            // The clamp keeps the pointer inside 0..Count-1 whatever the wrapping
                            // produced.
                            CurrentMenuPointer0 = UtilMath.force(Util.fixIndex(point, M.Params.RecipeIconsPerRow), 0, RecipeButtons.Count - 1);
                            M.Sound.play(SoundName.Click);
                            navigateToSelectedRecipeButton = true;
                        }
                    }
                    else if (CurrentMenuLine == 1)
                    {
                        // On the ingredient line only left and right are read. The pointer moves
                        // by n within 0..ItemButtons.Count-1 through rotateInt, and it does not
                        // move at all when the line is empty.
                        if (CurrentMenuPointer1 == -1) CurrentMenuPointer1 = 0;

                        int n = 0;
                        if (M.Input.isActive(ActionName.MenuRight) && !M.Gui.Messages.IsVisible)
                        {
                            n = +1;
                        }
                        else if (M.Input.isActive(ActionName.MenuLeft) && !M.Gui.Messages.IsVisible)
                        {
                            n = -1;
                        }

                        if (n != 0 && Recipe.ItemButtons.Count > 0)
                        {
                            M.Sound.play(SoundName.Click);
                            CurrentMenuPointer1 = UtilMath.rotateInt(CurrentMenuPointer1, n, 0, Recipe.ItemButtons.Count - 1);
                        }
                    }

                    // Toggles between the grid and the ingredient line, independent of any
                    // direction input in the same frame.
                    if (M.Input.isActive(ActionName.SwitchRecipePage))
                    {
                        CurrentMenuLine = (CurrentMenuLine == 0) ? 1 : 0;
                    }
                }
                else
                {
                    CurrentMenuPointer0 = -1;
                    CurrentMenuLine = -1;
                }
            }


            // ======================================================================
            // = FADE
            Fade.update(gameTime);
            // Alpha is shared state: RecipeButton fades by it and blocks clicks while it is below
            // 1, and MenuOkay below is accepted only at exactly 1.
            Alpha = Fade.Current;
            Scrollbar.setAlpha(Alpha);
            BackButton.setAllAlpha(Alpha);
            // IsVisible stays true after hide while the fade-out is still running, so draw keeps
            // rendering the screen until it has faded out.
            IsVisible = (IsActive || Fade.Active);


            // ======================================================================
            // = SCROLL BEHAVIOUR
            Hook = UtilFormat.pointToVector2(M.Screen.RealScreenSizeHalf) + M.Params.RecipesOffset;

            // Automatic scroll toward TargetScrollPosition. It stops and snaps to the target once
            // it is within a tenth of one step. It also stops if Progress differs from the value
            // this code stored last frame, which means the player moved the slider.
            if (IsActive && IsInScrollMode)
            {
                float delta = Scrollbar.Progress - TargetScrollPosition;

                // If newly, the user says something against auto scroll or the desired position has been almost reached, stop the auto scrolling..
                if (UtilMath.abs(delta) <= M.Params.ScrollbarAutoScroll * 0.1f || ScrollModeLastPosition != Scrollbar.Progress)
                {
                    IsInScrollMode = false;
                    Scrollbar.setProgress(TargetScrollPosition);
                    TargetScrollPosition = 0;
                }
                else
                {
                    // Slow down the scroller if the destination is close..
                    float slowdown = UtilMath.force(UtilMath.abs(delta / 0.5f), 0, 1);
                    
                    // But speed up the fast forward of the scroller in gamepad/keyboard mode. There is a lot time wasted scrolling all the way down through the recipes.
                    if (!M.Input.IsMousePrimaryUse)
                    {
                        slowdown *= 3;
                    }

                    //.. or just scroll to it.
                    Scrollbar.modifyProgress(M.Params.ScrollbarAutoScroll * UtilMath.sign(-delta) * slowdown);
                    // Stored so that the next frame can detect a scrollbar change that did not
                    // come from this code.
                    ScrollModeLastPosition = Scrollbar.Progress;
                }
            }

            // Places the scrollbar 50 px to the right of the grid's right edge (half of the grid
            // width, made of 50 px icons and gaps) and 160 px below Hook.
            Scrollbar.Position = Hook + new Vector2(50, 160)
                                      + new Vector2((M.Params.RecipeGap * (M.Params.RecipeIconsPerRow - 1) +
                                                     50 * M.Params.RecipeIconsPerRow) / 2, 0);

            if (IsActive)
            {
                // The wheel delta is divided by the negated MouseWheelWeight, so the wheel sign is
                // inverted before it is applied to Progress.
                if (MouseHandler.MouseWheelDelta != 0)
                {
                    Scrollbar.modifyProgress(MouseHandler.MouseWheelDelta / -M.Opts.MouseWheelWeight);
                }
                else
                {
                    // The up and down keys scroll by 0.1 only in mouse mode. In keyboard or
                    // gamepad mode the same actions move the grid cursor instead.
                    if (M.Input.IsMousePrimaryUse)
                    {
                        if (M.Input.isActive(ActionName.MenuUp))
                        {
                            Scrollbar.modifyProgress(-0.1f);
                            M.Sound.play(SoundName.Click);
                        }
                        else if (M.Input.isActive(ActionName.MenuDown))
                        {
                            Scrollbar.modifyProgress(+0.1f);
                            M.Sound.play(SoundName.Click);
                        }
                    }
                }
            }

            Scrollbar.update(gameTime);

            // Maps Progress to a pixel offset over the whole grid height of RowCount * 50 +
            // (RowCount - 1) * RecipeGap. For example, 4 rows with a 10 px gap give 230 px, so a
            // progress of 0.5 gives -115. RecipeButton adds this offset to its Y position.
            ScrollOffset = -Scrollbar.Progress * (RowCount * 50 + (RowCount - 1) * M.Params.RecipeGap);
            

            // ======================================================================
            // = BUTTONS
            foreach (RecipeButton button in RecipeButtons)
            {
                // Important: Set this before the following instructions.
                if (CurrentMenuLine == 0)
                    button.setMenuSelection(CurrentMenuLine, CurrentMenuPointer0);

                // In keyboard or gamepad mode, setMenuSelection has just made the cursor's button
                // the selected one, so a cursor move scrolls that button into view.
                if (button.IsSelected && navigateToSelectedRecipeButton)
                {
                    scrollTo(button.ItemIndex);
                }

                button.update(gameTime);

                // Retrieve selected item index for ingredients overview afterwards.
                if (IsActive && button.IsSelected)
                {
                    selectedId = button.ItemIndex;
                }
            }


            // Set menu IsMenuSelected property?
            if (Recipe.ItemButtons != null  && Recipe.ItemButtons.Count > 0)
            {
                foreach (ButtonItem button in Recipe.ItemButtons)
                {
                    // Ingredient buttons compare the current line and the line-1 pointer to mark
                    // their own menu selection.
                    button.setMenuSelection(CurrentMenuLine, CurrentMenuPointer1);
                }
            }

            
            // ======================================================================
            // = INGREDIENTS INTEGRATION
            // Update the ingredients overview... because they interfere...
            if (ShownIngredientIndex != -1 && selectedId == -1)
            {
                // The selection was cleared, so the ingredient line is hidden.
                hideIngredients();
            }
            else if (ShownIngredientIndex == -1 || selectedId != -1 && selectedId != ShownIngredientIndex)
            {
                showIngredientsFor(selectedId);
            }

            // ======================================================================
            // =  UPDATE THE CLOSE BUTTON
            CloseButton.Color = Util.setAlpha(CloseButton.Color, Alpha);
            CloseButton.Position = new Vector2(M.Screen.RealScreenSize.X, 0) + M.Params.TopButtonOffset;
            CloseButton.update(gameTime);

            // ======================================================================
            // = INGREDIENTS LINE
            Recipe.Position = new Vector2(M.Screen.RealScreenSizeHalf.X, Scrollbar.Position.Y + Scrollbar.Length + getRecipeListOffsetY());
            Recipe.update(gameTime);

            // In the first campaign from board index 5 on, any mouse click on an ingredient button
            // sets ClickedIngredientOnce.
            if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1 && M.Game.State.Board.BoardIndex >= 5)
            {
                foreach (ButtonItem button in Recipe.ItemButtons)
                {
                    if (button.InputClick.IsActive)
                    {
                        M.Game.State.ClickedIngredientOnce = true;
                    }
                }
            }

            // ======================================================================
            // = BACK BUTTON
            BackButton.Color = Util.setAlpha(BackButton.Color, Alpha);
            // Placed 65 px above the ingredient line, and shown only while there is history to go
            // back to.
            BackButton.Position = new Vector2(M.Screen.RealScreenSizeHalf.X, Recipe.Position.Y - 65);
            BackButton.Visible = LastShownRecipeIds.Count > 0;
            BackButton.update(gameTime);

            // ======================================================================
            // =  FINAL MENU FLOW
            if (IsActive)
            {
                // On the ingredient line, RecipeBrowseBack steps back through the history. With no
                // history left, it returns the cursor to the grid.
                if (M.Input.isActive(ActionName.RecipeBrowseBack) && CurrentMenuLine == 1)
                {
                    // List back only ingredients in the lower menu line..
                    if (LastShownRecipeIds.Count > 0)
                    {
                        BackButton.click();
                        CurrentMenuPointer1 = 0;
                    }
                    else
                    {
                        CurrentMenuLine = 0;
                        CurrentMenuPointer1 = 0;
                        M.Sound.play(SoundName.Click);
                    }
                }
                else if (M.Input.isActive(ActionName.MenuOkay) && Alpha == 1)
                {
                    // Confirming on the grid moves the cursor to the first ingredient button and
                    // plays the chosen item's theme sound.
                    if (CurrentMenuLine == 0)
                    {
                        // Inside this branch the line is always 0, so this always sets it to 1.
                        CurrentMenuLine = (CurrentMenuLine == 0) ? 1 : 0;
                        CurrentMenuPointer1 = 0;

                        if (CurrentMenuPointer0 >= 0 && CurrentMenuPointer0 < RecipeButtons.Count)
                        {
                            M.Sound.playThemeSoundByItem(RecipeButtons[CurrentMenuPointer0].ItemIndex);
                        }
                    }
                    else if (CurrentMenuLine == 1)
                    {
                        if (Recipe.ItemButtons != null && Recipe.ItemButtons.Count > 0)
                        {
                            for (int i = 0; i < Recipe.ItemButtons.Count; i++)
                            {
                                ButtonItem button = Recipe.ItemButtons[i];
                                if (button.IsMenuSelected)
                                {
                                    // First, check if the last button (which isn't allowed to be clicked ever, it's the back button) is selected..
                                    if (i < Recipe.ItemButtons.Count - 1)
                                    {
                                        // Last but not least, execute a button's behaviour on OKAY BUTTON
                                        int clickId = button.ClickSoundId;
                                        // The button's click sound id is set to -1 for the
                                        // duration of click() and then restored, and the item's
                                        // theme sound is played instead.
                                        button.ClickSoundId = -1;
                                        button.click();
                                        button.ClickSoundId = clickId;
                                        M.Sound.playThemeSoundByItem(button.ItemID);
                                        M.Game.State.ClickedIngredientOnce = true;
                                        // Opening an ingredient changes the line's contents, so
                                        // the cursor goes back to its first button.
                                        CurrentMenuPointer1 = 0;
                                    }
                                    else
                                    {

                                        // Confirming on the last button goes back one step in the
                                        // history and keeps the cursor on the last button. With no
                                        // history, it returns the cursor to the grid.
                                        if (LastShownRecipeIds.Count > 0)
                                        {
                                            BackButton.click();
                                            CurrentMenuPointer1 = Recipe.ItemButtons.Count - 1;
                                        }
                                        else
                                        {
                                            CurrentMenuLine = 0;
                                            M.Sound.playThemeSoundByItem(button.ItemID);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
                else if (M.Input.isActive(ActionName.MenuBack))
                {
                    // MenuBack on the ingredient line returns to the grid and discards the
                    // history. On the grid it acts like clicking the close button.
                    if (CurrentMenuLine == 1)
                    {
                        CurrentMenuLine = 0;
                        M.Sound.play(SoundName.Click);
                        LastShownRecipeIds.Clear();
                    }
                    else
                    {
                        CloseButton.click();
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates linearly between the minimum and maximum offsets by ResolutionTrimFactorY.
        /// For example, min 100, max 200 and a factor of 0.25 give 125.
        /// </summary>
        private float getRecipeListOffsetY()
        {
            return M.Params.RecipeListOffsetMin + (M.Params.RecipeListOffsetMax - M.Params.RecipeListOffsetMin) * M.Screen.ResolutionTrimFactorY;
        }

        /// <summary>
        /// A negative index only clears the list and leaves ShownIngredientIndex and the ingredient
        /// line unchanged. Otherwise the item's ingredients are loaded and handed to the ingredient
        /// line together with the item itself.
        /// </summary>
        private void showIngredientsFor(int itemIndex)
        {
            Ingredients.Clear();
            if (itemIndex >= 0)
            {
                ShownIngredientIndex = itemIndex;
                Ingredients.AddRange(M.Game.Recipes.getIngredients(itemIndex));

                for (int i = 0; i < Ingredients.Count; i++)
                {
                    RecipeButton button = new RecipeButton(i, Ingredients.ElementAt(i), true);
                    button.IsDiscovered = M.Game.Player.isItemDiscovered(button.ItemIndex);
                }

                Recipe.show(Ingredients, new List<int>() { ShownIngredientIndex }, false);
            }
        }

        private void hideIngredients()
        {
            Ingredients.Clear();
            ShownIngredientIndex = -1;
            Recipe.hide(false);
        }

        /// <summary>Draws all recipe buttons and the recipes screen itself.</summary>
        public void draw(GameTime gameTime)
        {
            // Drawn back to front: a 90% translucent backdrop on layer 6 scaled by the fade, then
            // the scrollbar, the grid, the ingredient line, the close button and the back button.
            if (IsVisible)
            {
                // Fill screen
                M.Draw.draw(TextureName.WhitePixel, Vector2.Zero, null, Util.setAlpha(new Color(35, 25, 47), Fade.Current * 0.9f), 0, Vector2.Zero, UtilFormat.pointToVector2(M.Screen.RealScreenSize), 6);
                Scrollbar.draw(gameTime);

                foreach (RecipeButton button in RecipeButtons)
                {
                    button.draw(gameTime);
                }

                Recipe.draw(gameTime);
                CloseButton.draw(gameTime);

                BackButton.draw(gameTime);
            }
        }

        /// <summary>
        /// Opens only when the screen is not already active and isAllowed passes. The selected item
        /// is captured first because resetRecipeButtons discards the buttons. The selection is then
        /// reapplied and every button's discovery flag is refreshed.
        /// </summary>
        public void show(bool allowScrollToLastDiscoveredItem, bool deleteHistory)
        {
            // Don't open if still open or an opened book was not finished yet.. or it's the start
            if (!IsActive && isAllowed())
            {
                M.Game.State.Board.unselectAllTiles();
                IsActive = true;
                IsVisible = true;
                Fade.swapSmart(false);

                // Get the current selection
                int  itemSelectId = -1;
                foreach (RecipeButton button in RecipeButtons)
                {
                    if (button.IsSelected)
                    {
                        itemSelectId = button.ItemIndex;
                        break;
                    }
                }

                resetRecipeButtons();
                
                // Update the recipe buttons discovery attributes and selection attribute for the look..

                foreach (RecipeButton button in RecipeButtons)
                {
                    button.IsDiscovered = M.Game.Player.isItemDiscovered(button.ItemIndex);

                    if (button.ItemIndex == itemSelectId)
                    {
                        button.IsSelected = true;
                        
                        if (!M.Input.IsMousePrimaryUse)
                        {
                            // In keyboard or gamepad mode the cursor follows the restored
                            // selection.
                            CurrentMenuPointer0 = button.PositionIndex;
                        }
                    }
                }

                // Optionally jumps to the item last reported as discovered by the in-game recipes
                // button. That index is reset to -1 on every successful open, whether or not the
                // jump was made.
                if (allowScrollToLastDiscoveredItem && M.Gui.IngameMenu.RecipesButton.LastDiscoveredItemIndex != -1)
                {
                    selectItem(M.Gui.IngameMenu.RecipesButton.LastDiscoveredItemIndex, deleteHistory, true);
                }
                M.Gui.IngameMenu.RecipesButton.LastDiscoveredItemIndex = -1;
            }
        }

        /// <summary>
        /// Modded scenarios need recipes to be available and either the original or the modded
        /// recipes to be shown. Otherwise the screen is blocked only for scenario type 1 on boards
        /// 1 to 4, unless BackToMainMenu is set. For example, type 1 on board 3 returns false.
        /// </summary>
        public bool isAllowed()
        {
            if (M.Game.State.Scenario.IsModded)
            {
                return M.Game.State.Scenario.AreRecipesAvailable && (M.Game.State.Scenario.AreOriginalRecipesShown || M.Game.State.Scenario.AreModdedRecipesShown);
            }
            return (BackToMainMenu || (M.Game.State.ScenarioTypeIndex != 1 || M.Game.State.BoardIndex < 1 || M.Game.State.BoardIndex > 4)); 
        }

        /// <summary>
        /// If the screen is already active, show(false, ...) does nothing, but the item is still
        /// selected and scrolled to.
        /// </summary>
        public void show(int itemTypeIndex, bool deleteHistory, bool addToHistory)
        {
            unselectAll(deleteHistory);
            show(false, deleteHistory);
            selectItem(itemTypeIndex, deleteHistory, addToHistory);
        }

        /// <summary>Dynamically hides the recipe screen's flag and content.</summary>
        public void hide()
        {
            // Does nothing when the screen is already inactive. Otherwise it starts the fade-out,
            // opens the main menu once if BackToMainMenu was set, and raises the
            // ClosedRecipesScreen event.
            if (IsActive)
            {
                IsActive = false;
                Fade.swapSmart(true);

                if (BackToMainMenu)
                {
                    BackToMainMenu = false;
                    M.Gui.MainMenu.show();
                }

                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.ClosedRecipesScreen);
            }
        }

        /// <summary>
        /// Selects every grid button with the given item id and starts an automatic scroll to it.
        /// </summary>
        public void selectItem(int itemTypeIndex, bool deleteHistory, bool addToHistory)
        {
            unselectAll(deleteHistory);
            foreach (RecipeButton button in RecipeButtons)
            {
                if (button.ItemIndex == itemTypeIndex)
                {
                    button.IsSelected = true;

                    if (!M.Input.IsMousePrimaryUse)
                    {
                        CurrentMenuPointer0 = button.PositionIndex;
                    }
                }
            }
            scrollTo(itemTypeIndex);

            // The id pushed is the recipe still on display. The ingredient line only switches to
            // the new item during the next update, so ShownIngredientIndex still holds the
            // previous one here. Nothing is pushed when no view is shown, when the line has at
            // most one button, or when the id equals the top of the stack.
            if (addToHistory && ShownIngredientIndex >= 0 && Recipe.ItemButtons.Count > 1)
            {
                if (LastShownRecipeIds.Count == 0 || LastShownRecipeIds.Last() != ShownIngredientIndex)
                {
                    LastShownRecipeIds.Add(ShownIngredientIndex);
                }
            }
        }

        public void unselectAll(bool deleteHistory)
        {
            foreach (RecipeButton button in RecipeButtons)
            {
                button.IsSelected = false;
            }

            if (deleteHistory)
            {
                LastShownRecipeIds.Clear();
            }
        }

        /// <summary>Scrolls to position of the requested recipe id.</summary>
        public void scrollTo(int itemTypeIndex)
        {
            // -1 marks an id with no button, and in that case no scroll starts. If several buttons
            // match, the last one wins.
            float scrollPosition = -1;

            // Look up the scrollbar position of the requested item's button.
            foreach (RecipeButton button in RecipeButtons)
            {
                if (button.ItemIndex == itemTypeIndex)
                {
                     // ScrollbarPosition is the button's row divided by RowCount. For example, row
                     // 3 of 10 rows gives 0.3.
                     scrollPosition = button.ScrollbarPosition;
                }
            }

            // Start automatic scrolling..
            if (scrollPosition >= 0)
            {
                IsInScrollMode = true;
                TargetScrollPosition = scrollPosition;
                // Seeding this with the current progress keeps the first auto-scroll frame from
                // reading as a change made by the player.
                ScrollModeLastPosition = Scrollbar.Progress;
            }
        }

        // =========================================================================
        // = BUTTON
        // =========================================================================
        void clickCloseButton(Element sender)
        {
            hide();
        }

        /// <summary>
        /// Reselects the most recent history entry without clearing or extending the history, then
        /// pops that entry.
        /// </summary>
        void clickBackButton(Element sender)
        {
            if (LastShownRecipeIds.Count > 0)
            {
                selectItem(LastShownRecipeIds.Last(), false, false);
                
                LastShownRecipeIds.RemoveAt(LastShownRecipeIds.Count - 1);
            }
        }
    }
}
