#region Using Directives

using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.managers.input.regions;
using LORDELOR.common;

#endregion

namespace LORDELOR.managers.input
{
    public class InputMouse : InputModality
    {
        #region Types
        public enum MouseEvent
        {
            LeftClick,
            RightClick,
            MiddleClick,
            BackClick,
            ForwardClick,

            LeftDoubleClick,
            RightDoubleClick,
            MiddleDoubleClick,

            LeftDragStart,
            LeftDragEnd,
            RightDragStart,
            RightDragEnd,
            MiddleDrag,
            MiddleDragStart,
            MiddleDragEnd,

            Hover,
            HoverEnter,
            HoverLeave,

            MouseWheelUp,
            MouseWheelDown
        }

        #endregion

        #region Fields

        public static int ClickLockTime = 100;
        public static int StartDragTime = 40;

        /// <summary>
        /// Defines a certain area in which player input must be located in order for the player click to count as active
        /// </summary>
        public Region Area;

        public bool AreaRelatesToScreen;

        public MouseEvent[] MouseEvents;

        /// <summary>
        /// Must the mouse click not only be pressed, but also released for having it set active for once? If not a click lock is used for a short amount of time
        /// </summary>
        public bool UseClickLock;

        private int clickLockCounter;
        private bool clickLockWaitForStart;
        private bool clickLockStarted, clickLockFinished;
        private bool successfulDragStart;
        private int holdDownCounter;
        private bool lastDragEndClick;
        private bool wasDragging, wasReleasing;

        public bool WasInArea;
        #endregion

        /// <summary>
        /// Setup the user input for the mouse player. Additionally an input region may be defined in which the mouse cursor must be for the input to count as active. A single mouse event may be passed as parameter.
        /// </summary>
        /// <param name="usePressLock">Is a press lock used?</param>
        /// <param name="area">Area in which the mouse cursor must be </param>
        /// <param name="areaRelatesToScreen"></param>
        /// <param name="areaMouseEvent"></param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Region area, bool areaRelatesToScreen, MouseEvent areaMouseEvent)
        {
            init(usePressLock, areaMouseEvent == MouseEvent.LeftDoubleClick || areaMouseEvent == MouseEvent.RightDoubleClick || areaMouseEvent == MouseEvent.MiddleDoubleClick, area, areaRelatesToScreen, new MouseEvent[] { areaMouseEvent });
        }

        /// <summary>
        /// Setup the user input for the mouse player. Additionally an input region may be defined in which the mouse cursor must be for the input to count as active. Multiple mouse events may be passed as array.
        /// </summary>
        /// <param name="usePressLock">Is a press lock used?</param>
        /// <param name="area">Area in which the mouse cursor must be </param>
        /// <param name="areaRelatesToScreen"></param>
        /// <param name="areaMouseEvents"></param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, Region area, bool areaRelatesToScreen, MouseEvent[] areaMouseEvents)
        {
            init(usePressLock, areaMouseEvents.Contains(MouseEvent.LeftDoubleClick) || areaMouseEvents.Contains(MouseEvent.RightDoubleClick) || areaMouseEvents.Contains(MouseEvent.MiddleDoubleClick), area, areaRelatesToScreen, areaMouseEvents);
        }

        /// <summary>
        /// Setup the user input for the mouse player. There's no area defined in which the mouse cursor must be located to set the input active. Only a single mouse event may be defined.
        /// </summary>
        /// <param name="usePressLock">Is a press lock used?</param>
        /// <param name="mouseEvent">The mouse event descriping the when the input shall become active </param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, MouseEvent mouseEvent)
        {
            init(usePressLock, false, null, true, new MouseEvent[] { mouseEvent });
        }

        /// <summary>
        /// Setup the user input for the mouse player. There's no area defined in which the mouse cursor must be located to set the input active. A multiple mouse events may be defined in an array.
        /// </summary>
        /// <param name="usePressLock">Is a press lock used?</param>
        /// <param name="mouseEvents">The mouse event descriping the when the input shall become active </param>
        public InputMouse(PlayerInput.UsePressLock usePressLock, MouseEvent[] mouseEvents)
        {
            init(usePressLock, false, null, true, mouseEvents);
        }

        public InputMouse(PlayerInput.UsePressLock usePressLock, UtilFlags.LeftOrMidOrRight button)
        {
            MouseEvent[] mouseEvents = new MouseEvent[1];

            if (button == UtilFlags.LeftOrMidOrRight.Left)
            {
                mouseEvents[0] = MouseEvent.LeftClick;
            }
            else if (button == UtilFlags.LeftOrMidOrRight.Right)
            {
                mouseEvents[0] = MouseEvent.RightClick;
            }
            else if (button == UtilFlags.LeftOrMidOrRight.Middle)
            {
                mouseEvents[0] = MouseEvent.MiddleClick;
            }

            init(usePressLock, false, null, false, mouseEvents);
        }

        public InputMouse(PlayerInput.UsePressLock usePressLock, UtilFlags.LeftOrMidOrRight button, bool isDoubleClick)
        {
            MouseEvent[] mouseEvents = new MouseEvent[1];

            if (button == UtilFlags.LeftOrMidOrRight.Left)
            {
                mouseEvents[0] = isDoubleClick ? MouseEvent.LeftDoubleClick : MouseEvent.LeftClick;
            }
            else if (button == UtilFlags.LeftOrMidOrRight.Right)
            {
                mouseEvents[0] = isDoubleClick ? MouseEvent.RightDoubleClick : MouseEvent.RightClick;
            }
            else if (button == UtilFlags.LeftOrMidOrRight.Middle)
            {
                mouseEvents[0] = isDoubleClick ? MouseEvent.MiddleDoubleClick : MouseEvent.MiddleClick;
            }

            init(usePressLock, isDoubleClick, null, false, mouseEvents);
        }

        /// <summary>
        /// Initialize the main components of this input mouse
        /// </summary>
        private void init(PlayerInput.UsePressLock usePressLock, bool useClickLock, Region area, bool areaRelatesToScreen, MouseEvent[] mouseEvents)
        {
            UsePressLock = usePressLock == PlayerInput.UsePressLock.IsPressLocked;
            UseClickLock = useClickLock;
            Area = area;
            AreaRelatesToScreen = areaRelatesToScreen;
            MouseEvents = mouseEvents;
            clickLockCounter = 0;
            clickLockWaitForStart = false;
            clickLockStarted = clickLockFinished = false;
            holdDownCounter = 0;
            lastDragEndClick = false;
            wasDragging = wasReleasing = false;
            successfulDragStart = false;
            WasInArea = false;
        }

        public override void check(GameTime gameTime, PlayerIndex playerIndex)
        {
            // count no elapsed time if no game time is given
            int elapsedMilliSeconds = 0;
            if (gameTime != null)
            {
                elapsedMilliSeconds = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            #region Check inputs and update variables

            Active = false;
            Actives.Clear();

            // reset click lock after one click was counted
            if (clickLockFinished)
            {
                clickLockStarted = clickLockFinished = false;
            }

            // update click lock countdown
            if (clickLockStarted)
            {
                clickLockCounter += elapsedMilliSeconds;

                if (clickLockCounter >= ClickLockTime)
                {
                    clickLockCounter = 0;
                    clickLockFinished = true;
                }
            }

            #region Find activity basis
            bool isMousePressed = (has(MouseEvent.LeftClick) && MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightClick) && MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleClick) && MouseHandler.MouseButtonMiddlePressed) || (has(MouseEvent.BackClick) && MouseHandler.MouseButtonBackPressed) || (has(MouseEvent.ForwardClick) && MouseHandler.MouseButtonForwardPressed);
            bool isMousePressedDouble = (has(MouseEvent.LeftDoubleClick) && MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDoubleClick) && MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDoubleClick) && MouseHandler.MouseButtonMiddlePressed);
            bool isMouseReleased = (has(MouseEvent.LeftClick) && !MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightClick) && !MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleClick) && !MouseHandler.MouseButtonMiddlePressed) || (has(MouseEvent.LeftDoubleClick) && !MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDoubleClick) && !MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDoubleClick) && !MouseHandler.MouseButtonMiddlePressed) || ((has(MouseEvent.BackClick) || has(MouseEvent.ForwardClick)) && !MouseHandler.MouseButtonBackPressed && !MouseHandler.MouseButtonForwardPressed);
            bool isMouseDragStart = (has(MouseEvent.LeftDragStart) && MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDragStart) && MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDragStart) && MouseHandler.MouseButtonMiddlePressed);
            bool isMouseDragStartRelease = (has(MouseEvent.LeftDragStart) && !MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDragStart) && !MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDragStart) && !MouseHandler.MouseButtonMiddlePressed);
            bool isMouseDragEnd = (has(MouseEvent.LeftDragEnd) && MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDragEnd) && MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDragEnd) && MouseHandler.MouseButtonMiddlePressed);
            bool isMouseDragEndRelease = (has(MouseEvent.LeftDragEnd) && !MouseHandler.MouseButtonLeftPressed) || (has(MouseEvent.RightDragEnd) && !MouseHandler.MouseButtonRightPressed) || (has(MouseEvent.MiddleDragEnd) && !MouseHandler.MouseButtonMiddlePressed);
            bool isMouseWheelUp = MouseHandler.MouseWheelDelta >= 1;
            bool isMouseWheelDown = MouseHandler.MouseWheelDelta <= -1;

            bool isDragStart = isMouseDragStart | isMouseDragEnd;
            #endregion

            #region Check which kind of event state has occured and if input is down in global context (not taking our local region into account)
            bool hasChange = false;
            bool wasInArea = false;
            bool isInArea = false;

            // if there's no area of activity defined, then this input is always active (for this frame), as long as a mouse event was defined
            if (Area == null)
            {
                isInArea = true;
            }
            else
            {
                Vector2 position = MouseHandler.MousePosition;

                // if the area relates to the screen, don't do the conversion for global screen space
                if(!AreaRelatesToScreen)
                    position = Manager2D.ScreenManager.screenCoordToMap(position);

                isInArea = Area.IsInRegion(position);

                if (isInArea)
                {
                    Active = has(MouseEvent.Hover) || (has(MouseEvent.HoverEnter) && !WasInArea);
                }
                else
                {
                    Active = has(MouseEvent.HoverLeave) && WasInArea;
                }

                WasInArea = isInArea;
            }
            #endregion

            #region Check if there was a valid mouse event (e.g. click) inside an input region
            if (isInArea)
            {
                // is a change in the input?
                // mouse input only happens when either the mouse wasn't pressed
                // last frame or when we can't have a press lock
                if (wasReleasing || !UsePressLock)
                {
                    hasChange = isMousePressed | isMousePressedDouble;
                }
            }

            // handle dragging inside the area
            if (isInArea)
            {
                // check if a mouse button was hold down and increase a hold-down-counter
                if (isDragStart && holdDownCounter < StartDragTime)
                {
                    holdDownCounter += elapsedMilliSeconds;
                }
                else
                {
                    holdDownCounter = 0;
                    successfulDragStart = false;
                }

                // if the drag start is activated and no successful drag was registered register it as such
                if (!UsePressLock || (UsePressLock && !successfulDragStart))
                {

                    // if player drags mouse or stylus, register it as drag once the start hold-down-counter has finished
                    if (holdDownCounter >= StartDragTime)
                    {
                        if (hasDragStartEvent())
                        {
                            Active = true;
                            successfulDragStart = true;
                        }

                        wasDragging = true;
                    }
                }

                // check if the drag ends
                if (wasDragging && lastDragEndClick && isMouseDragEndRelease && hasDragEndEvent())
                {
                    Active = true;
                    wasDragging = false;
                }

                lastDragEndClick = isMouseDragEnd;
            }
            #endregion

            // start the click lock once the mouse was released after a click
            if (isMouseReleased && clickLockWaitForStart)
            {
                clickLockWaitForStart = false;
                clickLockStarted = true;
            }

            // do we need a click lock?
            #region ClickLock
            if (hasChange)
            {

                if (UseClickLock)
                {
                    if (clickLockStarted && !clickLockFinished && isMousePressedDouble)
                    {
                        Active = true;
                        clickLockWaitForStart = false;
                        clickLockStarted = false;
                        clickLockFinished = false;
                        clickLockCounter = 0;
                    }
                    else if (clickLockFinished)
                    {
                        Active |= isMousePressed || isMousePressedDouble;
                    }
                }
                else
                {
                    Active |= isMousePressed || isMousePressedDouble;
                }
            }

            if ((isMousePressed || isMousePressedDouble) && UseClickLock)
            {
                clickLockWaitForStart = true;
            }
            #endregion

            if (has(MouseEvent.MouseWheelUp) && isMouseWheelUp)
            {
                Active = true;
            }

            if (has(MouseEvent.MouseWheelDown) && isMouseWheelDown)
            {
                Active = true;
            }

            // Disable mouse cursor inputs when input from another source (Joypad/Keyboard) was used in this or the last frame
            if (Manager2D.InputManager.IsGamepadPrimaryUse)
                Active = false;
            
            wasReleasing = isMouseReleased;
            #endregion

            Actives.Add(Active);
        }

        private bool has(MouseEvent mouseEvent)
        {
            return MouseEvents.Contains(mouseEvent);
        }

        private bool hasDragStartEvent()
        {
            return has(MouseEvent.LeftDragStart) || has(MouseEvent.RightDragStart) || has(MouseEvent.MiddleDragStart);
        }

        private bool hasDragEndEvent()
        {
            return has(MouseEvent.LeftDragEnd) || has(MouseEvent.RightDragEnd) || has(MouseEvent.MiddleDragEnd);
        }
    }
}
