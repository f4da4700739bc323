using System;
using System.Linq;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui.recipescreen
{
    /// <summary>Used to show a single recipe button in the list of all recipes to (dis)cover.</summary>
    public class RecipeButton : LORDELOR.managers.gui.Button
    {
        /// <summary>Returns the recipe screen parent class of this button.</summary>
        public RecipeScreenHandler P { get { return M.Gui.RecipeScreen; } }

        /// <summary>The index position of the recipe in relation to the other recipe buttons.</summary>
        public int PositionIndex;

        /// <summary>The Type id of the item for database requests.</summary>
        public int ItemIndex;

        /// <summary>The user has already discovered this recipe.</summary>
        public bool IsDiscovered;

        /// <summary>Treat this button as an ingredient button? That means that an element of an item will be shown (left region of screen instead of downmost).</summary>
        public bool IsIngredient;

        /// <summary>The position of the scrollbar is needed to navigate to it any time.</summary>
        public float ScrollbarPosition;

        /// <summary>This item is selected through menu request.</summary>
        public bool IsMenuSelected;

        /// <summary>The menu line of that recipe button in menu context. Use for identification only.</summary>
        public int MenuLine;

        /// <summary>The index of this button in the appropriate menu line. Used for identification only.</summary>
        public int MenuOrderIndex;

        /// <summary>Is the cursor/pointer hovering over that button?</summary>
        public bool IsHovered { get { return InputHover.IsActive; } }

        /// <summary>The dynamic scale factor of the icon on a hover.</summary>
        public LORDELOR.common.Dynamic DynHoverScale;

        /// <summary>Creates a new recipe button for the recipe screen.</summary>
        /// <param name="positionIndex">The ordered index of the recipe's appearance.</param>
        /// <param name="itemIndex">The Id of the recipe's item (used for database).</param>
        public RecipeButton(int positionIndex, int itemIndex, bool isIngredient) : base((int)TextureName.Items, Vector2.Zero, new Point(50, 50), 7)
        {
            PositionIndex = positionIndex;
            ItemIndex = itemIndex;
            IsIngredient = isIngredient;

            // ItemIndex must exist in ItemsByType.
            TextureId = M.Game.Items.ItemsByType[ItemIndex].getTextureId();
            Source = M.Game.Items.ItemsByType[ItemIndex].getSource();

            HasEffectHighlight = false;

            DynHoverScale = new LORDELOR.common.Dynamic(Dynamic.Style.EasedInOut,
                                                 new float[] { 1.5f, 1.125f, 1.075f, 1.05f, 0.975f, 1 },
                                                 new float[] { 0.05f, 0.046f, 0.044f, 0.042f, 0.040f });
            // Start at the last keyframe (scale 1), so buttons first appear unzoomed.
            DynHoverScale.setToEnd();

            IsDiscovered = false;

            OnLeftClick = click;

            Point columnRow = LORDELOR.common.Util.breakIndex(positionIndex, M.Params.RecipeIconsPerRow);
            // Row divided by the screen's RowCount, so RowCount must already be set when buttons
            // are built, as resetRecipeButtons does. scrollTo uses this value as the auto-scroll
            // target.
            ScrollbarPosition = ((float)columnRow.Y / (float)P.RowCount);

            IsSelected = false;
            IsMenuSelected = false;
            MenuLine = -1;
            MenuOrderIndex = -1;
        }

        public void setMenuSelection(int menuLine, int menuPointer)
        {
            if (M.Input.IsGamepadPrimaryUse || M.Input.IsKeyboardPrimaryUse)
            {
                // A button whose MenuLine is still -1 is never menu-selected.
                if (MenuLine >= 0 && MenuLine == menuLine)
                {
                    IsMenuSelected = (MenuOrderIndex >= 0 && MenuOrderIndex == menuPointer);
                }
                else
                {
                    IsMenuSelected = false;
                }

                // In gamepad or keyboard mode the menu cursor overrides click selection. In mouse
                // mode this method changes nothing.
                IsSelected = IsMenuSelected;
            }
        }

        /// <summary>Updates the recipe button element including its selection state and position.</summary>
        public override void update(GameTime gameTime)
        {
            // Clicks are ignored until the screen has fully faded in.
            InputClick.ForceBlocked = (M.Gui.RecipeScreen.Alpha < 1);

            if (IsIngredient)
            {
                // A column of n icons, each 50 high, with n-1 gaps, centred on the scrollbar
                // origin. Example: 3 ingredients with gap 10 give height 170 and offsets -85, -25
                // and 35.
                float height = M.Params.IngredientGap * (P.Ingredients.Count - 1) +
                               50                 *  P.Ingredients.Count;
                Position = P.Scrollbar.OriginPosition + new Vector2(0, (PositionIndex) * (M.Params.IngredientGap + 50) - height / 2) + M.Params.IngredientOffset;
            }
            else
            {
                Point columnRow = LORDELOR.common.Util.breakIndex(PositionIndex, M.Params.RecipeIconsPerRow);
                float width    = M.Params.RecipeGap * (M.Params.RecipeIconsPerRow - 1) +
                                 50                 *  M.Params.RecipeIconsPerRow;
                // The +25 is half an icon, so the grid of RecipeIconsPerRow icons is centred on
                // the hook. ScrollOffset moves it vertically.
                Position = P.Hook + new Vector2(columnRow.X, columnRow.Y) * (M.Params.RecipeGap + 50) +
                                     new Vector2(-width / 2 + 25, P.ScrollOffset);
            }

            // Check if button is in range of visibility, else dim them out..
            float targetAlpha = P.Alpha;
            if (!IsIngredient)
            {
                if (Position.Y >= P.Hook.Y + M.Params.RecipesVisibleZone)
                {
                    targetAlpha *= getFadeOut(M.Params.RecipesVisibleZone);
                }
                else if (Position.Y <= P.Hook.Y)
                {
                    targetAlpha *= getFadeOut(0);
                }
            }
            // .. set button alpha.
            Color = Util.setAlpha(Color, targetAlpha);

            DynHoverScale.update(gameTime);

            base.update(gameTime);

            if (IsSelected)
            {
                // A selected button keeps the swapped scale while the cursor is not on it.
                if (!InputHover.IsActive && !DynHoverScale.IsSwapped)
                {
                    DynHoverScale.swap(true, true);
                    DynHoverScale.ProgressFactor = 2;
                }
            }
            else
            {
                // Swap only when hover and the swapped state disagree. If the animation is still
                // running, it is sped up (factor 5) instead of being reversed again.
                if (InputHover.IsActive && !DynHoverScale.IsSwapped ||
                   !InputHover.IsActive &&  DynHoverScale.IsSwapped)
                {
                    if (DynHoverScale.Active)
                    {
                        DynHoverScale.ProgressFactor = 5;
                    }
                    else
                    {
                        DynHoverScale.swap(true, true);
                        DynHoverScale.ProgressFactor = 2;
                    }
                }
            }

            // Set the button's zoom factor.
            Scale = new Vector2(DynHoverScale.Current);

            if (InputClick.IsActive)
            {
                M.Sound.playThemeSoundByItem(ItemIndex);
            }
        }

        private float getFadeOut(float offset)
        {
           // Fraction of RecipesInvisibleZone past the visible band, clamped to 0..1 and inverted.
           // Example: zone 100, button 450 below the hook with offset 400 gives 1 - 0.5 = 0.5.
           return 1 - UtilMath.force((UtilMath.abs(Position.Y - P.Hook.Y) - offset) / M.Params.RecipesInvisibleZone, 0, 1);
        }

        /// <summary>Takes the item's sprite id and draws it to the set position.</summary>
        public override void draw(GameTime gameTime)
        {
            Vector2 bounceAndPop = Scale * new Vector2(EffectPop.Current + (EffectPop.Current - 1) * PopFactor);

            int spriteId = M.Game.Items.ItemsByType[ItemIndex].getTextureId();

            if (IsHovered || IsSelected)
            {
                if (P.IsActive)
                {
                    float alpha = Color.A / 255.0f;
                    // Cubing makes the border fade faster than the icon: alpha 0.5 gives 0.125.
                    alpha = alpha * alpha * alpha;
                    M.Draw.drawBorder9(2, spriteId, Position, Source, Util.setAlpha(Color, alpha), 0, Origin, bounceAndPop, SpriteEffects, Layer);
                }
            }

            // Undiscovered items show only a dark silhouette with an overlay, and never their
            // name.
            if (IsDiscovered)
            {
                base.draw(gameTime);
            }
            else
            {                                          
                M.Draw.drawSilhouette(spriteId, Position, Source, new Color(15, 20, 27, (int)Color.A), Rotation, Origin, bounceAndPop, Layer);
                M.Draw.drawCentered(TextureName.Interface, Position, new Rectangle(258, 523, 50, 50), new Color(255, 255, 255, (int)Color.A), Rotation, bounceAndPop, Layer);
            }

            if (IsDiscovered)
            {
                if (IsSelected || IsHovered)
                {
                    M.Draw.drawTextCentered(FontName.Normal, M.Game.Items.ItemsByType[ItemIndex].Name, Position + new Vector2(0, -30), new Color(255, 255, 255, (int)Color.A), UtilMath.Rotation360 * -0.015f, Vector2.One, SpriteEffects.None, (IsSelected) ? 7 : 8, 2, new Color(15, 20, 27, (int)Color.A));
                }
            }
        }

        private void click(LORDELOR.managers.gui.Element sender)
        {
            // Ingredient buttons jump to that item's own recipe and record history instead of
            // toggling.
            if (IsIngredient)
            {
                // Lookup the recipe of that ingredient if possible and show it.
                M.Gui.RecipeScreen.selectItem(ItemIndex, true, true);
                return;
            }

            // Read before unselectAll, which clears IsSelected on every list button, so clicking
            // the selected button toggles it off.
            bool target = !IsSelected;
            P.unselectAll(true);
            IsSelected = target;
        }

        public override string ToString()
        {
            if (IsSelected)
            {
                return "SELECTED";
            }

            return "";
        }
    }
}
