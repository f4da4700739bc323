/*
 * Keeps a static snapshot of the mouse shared by the whole game. update reads the framework's
 * mouse state after first copying the current values into the Last/was fields. From that pair it
 * derives per-update movement and wheel deltas plus edge-triggered Single press flags. Readers
 * such as InputMouse only see the properties, so update has to run once per frame before inputs
 * are checked. A second call within the same frame compares against the first, so the deltas and
 * Single flags then cover only the time between the two calls. initialize resets the tracked
 * values to zero and released.
 */
#region Using Directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers;

#endregion

#region Namespace Declarations

#endregion

namespace LORDELOR.managers.input
{
    #region MouseHandler

    public class MouseHandler
    {
        #region Fields

        public static Vector2 MousePosition;
        public static Vector2 LastMousePosition;
        /// <summary>
        /// Movement since the previous update, in the same pixel units as MousePosition.
        /// </summary>
        private static Vector2 mouseDelta;

        /// <summary>
        /// Holds the framework's cumulative scroll value, not a per-frame amount; the per-frame
        /// amount is mouseWheelDelta.
        /// </summary>
        private static int mouseWheel;
        private static int lastMouseWheel;
        private static int mouseWheelDelta;

        private static bool mouseButtonLeftPressed;
        private static bool wasMouseButtonLeftPressed;

        private static bool mouseButtonRightPressed;
        private static bool wasMouseButtonRightPressed;

        private static bool mouseButtonMiddlePressed;
        private static bool wasMouseButtonMiddlePressed;

        private static bool mouseButtonBackPressed;
        private static bool mouseButtonForwardPressed;

        /// <summary>
        /// Set at the end of every update; true when the cursor moved, the wheel turned, or left,
        /// middle or right is held.
        /// </summary>
        public static bool HadInputThisTick;
        #endregion

        #region Properties

        public static Vector2 MouseDelta
        {
            get
            {
                return mouseDelta;
            }
        }

        public static int MouseWheel
        {
            get
            {
                return mouseWheel;
            }
        }

        public static int MouseWheelDelta
        {
            get
            {
                return mouseWheelDelta;
            }
        }

        /// <summary>
        /// True only on the first update where the button is down: pressed across three updates
        /// gives true, false, false.
        /// </summary>
        public static bool MouseButtonLeftPressedSingle
        {
            get
            {
                return mouseButtonLeftPressed && !wasMouseButtonLeftPressed;
            }
        }

        public static bool MouseButtonLeftPressed
        {
            get
            {
                return mouseButtonLeftPressed;
            }
        }

        public static bool WasMouseButtonLeftPressed
        {
            get
            {
                return wasMouseButtonLeftPressed;
            }
        }

        public static bool MouseButtonRightPressedSingle
        {
            get
            {
                return mouseButtonRightPressed && !wasMouseButtonRightPressed;
            }
        }

        public static bool MouseButtonRightPressed
        {
            get
            {
                return mouseButtonRightPressed;
            }
        }

        public static bool WasMouseButtonRightPressed
        {
            get
            {
                return wasMouseButtonRightPressed;
            }
        }

        public static bool MouseButtonMiddlePressedSingle
        {
            get
            {
                return mouseButtonMiddlePressed && !wasMouseButtonMiddlePressed;
            }
        }

        public static bool MouseButtonMiddlePressed
        {
            get
            {
                return mouseButtonMiddlePressed;
            }
        }

        public static bool WasMouseButtonMiddlePressed
        {
            get
            {
                return wasMouseButtonMiddlePressed;
            }
        }

        /// <summary>
        /// Is the side button for "back" (XButton1) pressed?
        /// </summary>
        public static bool MouseButtonBackPressed
        {
            get
            {
                return mouseButtonBackPressed;
            }
        }

        /// <summary>
        /// Is the side button for "forward" (XButton2) pressed?
        /// </summary>
        public static bool MouseButtonForwardPressed
        {
            get
            {
                return mouseButtonForwardPressed;
            }
        }
        #endregion

        #region Initialize

        
        /// <summary>
        /// Private, so the class is used only through its static members and never instantiated.
        /// </summary>
        private MouseHandler()
        {
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// The back and forward buttons and HadInputThisTick are left as they are here.
        /// </summary>
        public static void initialize()
        {   
            MousePosition = Vector2.Zero;
            LastMousePosition = Vector2.Zero;
            mouseDelta = Vector2.Zero;
            
            mouseWheel = 0;
            lastMouseWheel = 0;
            mouseWheelDelta = 0;

            mouseButtonLeftPressed = false;
            mouseButtonRightPressed = false;
            mouseButtonMiddlePressed = false;

            wasMouseButtonLeftPressed = false;
            wasMouseButtonRightPressed = false;
            wasMouseButtonMiddlePressed = false;
        }

        public static void update()
        {
            // Must come before the new read, otherwise LastMousePosition would equal MousePosition
            // and the delta would always be zero.
            LastMousePosition = MousePosition;

            MousePosition = new Vector2(Mouse.GetState().X, Mouse.GetState().Y);
            mouseDelta = MousePosition - LastMousePosition;

            mouseWheel = Mouse.GetState().ScrollWheelValue;
            // A cumulative value going from 240 to 360 gives +120, which InputMouse counts as
            // wheel up (>= 1). Because lastMouseWheel starts at 0, the first update after
            // initialize reports the whole cumulative value as its delta. Likewise, the first
            // mouseDelta equals the full cursor position.
            mouseWheelDelta = MouseWheel - lastMouseWheel;
            lastMouseWheel = MouseWheel;

            // The previous pressed states are saved before being overwritten, which is what the
            // Single properties compare against.
            wasMouseButtonLeftPressed = mouseButtonLeftPressed;
            wasMouseButtonRightPressed = mouseButtonRightPressed;
            wasMouseButtonMiddlePressed = mouseButtonMiddlePressed;

            mouseButtonLeftPressed = Mouse.GetState().LeftButton == ButtonState.Pressed;
            mouseButtonRightPressed = Mouse.GetState().RightButton == ButtonState.Pressed;
            mouseButtonMiddlePressed = Mouse.GetState().MiddleButton == ButtonState.Pressed;
            mouseButtonBackPressed = Mouse.GetState().XButton1 == ButtonState.Pressed;
            mouseButtonForwardPressed = Mouse.GetState().XButton2 == ButtonState.Pressed;

            // The side buttons are not part of this check, so pressing only back or forward leaves
            // it false.
            HadInputThisTick = MouseDelta != Vector2.Zero || MouseWheelDelta != 0 || MouseButtonLeftPressed || MouseButtonMiddlePressed || MouseButtonRightPressed;
        }

        #endregion
    }

    #endregion
}
