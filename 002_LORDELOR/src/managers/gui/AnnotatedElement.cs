/*
 * Wraps an Element with a hover tooltip. Each update rebuilds the box of a mouse hover input from
 * the element's position and size, then shows or hides the tooltip TextBlock when that input's
 * activity changes. It then keeps the tooltip offset from the cursor and pulled back onscreen. The
 * tooltip starts hidden, and draw renders it after the base element only while DrawTooltip is set.
 * The copy constructor clones the tooltip and builds a fresh hover input, so a copy never shares
 * hover state with its source.
 */
#region Using Directives

using Microsoft.Xna.Framework;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

#endregion

namespace LORDELOR.managers.gui
{
    public class AnnotatedElement : Element
    {
        #region Callbacks
        public delegate void TooltipShowMethod(Element sender);
        #endregion

        public PlayerInput InputHover;
        public bool InputOriginRelated;
        public TextBlock Tooltip;
        public TooltipShowMethod OnTooltipShow;
        public bool DrawTooltip;
        /// <summary>
        /// Passed to InputManager.isBlockedGlobally each update; the constructor starts it at -1.
        /// </summary>
        public int GlobalBlockIndex;

        public AnnotatedElement(Vector2 position, Point size, TextParser parserReference, object tooltipFontId, int tooltipLayer, TextBackground3x3 tooltipBackground, int tooltipWidth, float tooltipFadeFactor) :
            base(position, size)
        {
            InputHover = createHoverInput();

            InputOriginRelated = true;

            // tooltipFontId is unboxed with (int), so it must hold a boxed int or the constructor
            // throws InvalidCastException.
            Tooltip = new TextBlock(parserReference, Color.White, tooltipBackground, (int)tooltipFontId, tooltipLayer);
            Tooltip.UseFixedSizeX = true;
            // Only the width is fixed; the zero height lets the text block size its height from
            // its content.
            Tooltip.FixedSize = new Vector2(tooltipWidth, 0f);
            Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
            Tooltip.hide();

            DrawTooltip = true;

            GlobalBlockIndex = -1;
        }

        public AnnotatedElement(AnnotatedElement other) :
            base(other)
        {
            InputHover = createHoverInput();

            InputOriginRelated = other.InputOriginRelated;

            Tooltip = other.Tooltip.clone();
            DrawTooltip = other.DrawTooltip;

            GlobalBlockIndex = other.GlobalBlockIndex;
        }

        private static PlayerInput createHoverInput()
        {
            // The zero-size RegionBox is only a placeholder, since handleHover replaces the area
            // every update; the Hover event keeps the input active on every frame the cursor is
            // inside, and areaRelatesToScreen = true tests the raw cursor position without map
            // conversion.
            return new PlayerInput("annotated_element_hover", 0, null, null, new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, new RegionBox(0,0,0,0), true, InputMouse.MouseEvent.Hover), null, null, true);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            handleHover(gameTime);

            // Because the position (of the hover text) may have been changed when the hovertext got bigger, it is important to dynamically recalculate, where the hover text has to be in order to stay onscreen no matter what
            Tooltip.setPosition(Manager2D.ScreenManager.forceOnScreen(Manager2D.GuiManager.CursorPosition + new Vector2(30f, 30f), Tooltip.UsedSize, new Point(50, 50)));
        }

        private void handleHover(GameTime gameTime)
        {
            InputHover.Blocked = Manager2D.InputManager.isBlockedGlobally(GlobalBlockIndex);

            // Update center position of mouse hover completely
            InputHover.updateAreaData(new RegionBox((int)Position.X + (InputOriginRelated ? -Size.X / 2 : 0), (int)Position.Y + (InputOriginRelated ? -Size.Y / 2 : 0), Size.X, Size.Y));

            // With InputOriginRelated, Position is treated as the element's center: Position
            // (100,100) and Size (40,20) give a box from (80,90) to (120,110); without it the box
            // starts at (100,100).
            InputHover.update(gameTime);

            // Show and hide run only when the active state flips, not on every frame the cursor
            // stays inside.
            if (InputHover.ChangedActivity)
            {
                if (InputHover.IsActive)
                {
                    // The callback runs before show, so anything it changes on the tooltip is
                    // already in place when it appears.
                    if (OnTooltipShow != null)
                        OnTooltipShow(this);

                    Tooltip.show();
                }
                else
                {
                    Tooltip.hide();
                }
            }

            // This unclamped spot is temporary; update replaces it with a clamped one after
            // Tooltip.update may have resized the block.
            Tooltip.setPosition(Manager2D.GuiManager.CursorPosition + new Vector2(30f, 30f));

            Tooltip.update(gameTime);
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            // Draw the hover text
            if(DrawTooltip)
                Tooltip.draw(gameTime);
        }
    }
}
