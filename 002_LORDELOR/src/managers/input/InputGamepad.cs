#region Using Directives

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

#endregion

namespace LORDELOR.managers.input
{
    #region InputGamepad

    /// <summary>
    /// Represents gamepad player input. Active when one of its buttons is down or a thumbstick points into one of its angle ranges (with a press lock: only in the frame this begins).
    /// </summary>
    public class InputGamepad : InputModality
    {
        public Buttons[] InputButtons;

        /// <summary>
        /// Angle ranges (from X to Y in degrees; 0 is up, 90 is right, -90 is left, 180 and -180 are down) of the left and the right thumbstick
        /// </summary>
        public Point[] LeftStickRanges, RightStickRanges;

        private bool isDown;

        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons button) : this(usePressLock, new Buttons[] { button }, null, null)
        {
        }

        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons[] buttons) : this(usePressLock, buttons, null, null)
        {
        }

        public InputGamepad(PlayerInput.UsePressLock usePressLock, Buttons[] buttons, Point[] leftStickRanges, Point[] rightStickRanges)
        {
            UsePressLock = usePressLock == PlayerInput.UsePressLock.IsPressLocked;
            InputButtons = buttons;
            LeftStickRanges = leftStickRanges;
            RightStickRanges = rightStickRanges;
        }

        public override bool IsHeld
        {
            get
            {
                return isDown;
            }
        }

        public override void check(GameTime gameTime, PlayerIndex playerIndex)
        {
            bool wasDown = isDown;
            isDown = false;

            if (Manager2D.Opts.GamepadEnabled)
            {
                GamePadState state = GamePad.GetState(playerIndex);
                isDown = InputButtons.Any(state.IsButtonDown) || isInRange(state.ThumbSticks.Left, LeftStickRanges) || isInRange(state.ThumbSticks.Right, RightStickRanges);
            }

            Active = isDown && (!UsePressLock || !wasDown);

            Actives.Clear();
            Actives.Add(Active);
        }

        private static bool isInRange(Vector2 stick, Point[] ranges)
        {
            if (ranges == null || stick.Length() < Manager2D.Opts.GamepadThumbstickZone)
            {
                return false;
            }

            float angle = MathHelper.ToDegrees((float)Math.Atan2(stick.X, stick.Y));
            return ranges.Any(range => angle >= range.X && angle <= range.Y);
        }
    }

    #endregion
}
