#region Using Directives

using System;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.managers.input.regions;

#endregion

namespace LORDELOR.managers.input
{
    #region PlayerInput

    /// <summary>
    /// An action of a player bound to inputs of several modalities (keyboard, gamepad, mouse, touch). It is active in a frame when one of its modalities is active and nothing blocks it.
    /// </summary>
    public class PlayerInput
    {
        public enum UsePressLock
        {
            IsPressLocked,
            DoesNotUsePressLock
        }

        public string ActionName;

        /// <summary>
        /// Index of the player the input belongs to
        /// </summary>
        public int ButtonOwner;

        public InputKeyboard InputKeyboard;
        public InputGamepad InputGamepad;
        public InputMouse InputMouse;
        public InputTouch InputTouch;

        public InputModificatorDelayedRepetition Modificator;

        /// <summary>
        /// Does the modificator repeat the action while its input is held down?
        /// </summary>
        public bool DoesRepeat;

        private bool isActive;

        /// <summary>
        /// Is the input active this frame? Never while it is blocked or interrupted, also when its owner blocks it after the update.
        /// </summary>
        public bool IsActive
        {
            get { return isActive && !Blocked && !ForceBlocked && !Interrupted; }
            set { isActive = value; }
        }

        /// <summary>
        /// Did the activity change in the last update?
        /// </summary>
        public bool ChangedActivity;

        /// <summary>
        /// Blocked inputs are never active (set by their owner each frame, e.g. when it is invisible or blocked globally)
        /// </summary>
        public bool Blocked;

        /// <summary>
        /// Blocks the input besides Blocked, which its owner overwrites each frame
        /// </summary>
        public bool ForceBlocked;

        /// <summary>
        /// Interrupted inputs are never active (e.g. while a selection is blocked)
        /// </summary>
        public bool Interrupted;

        private InputModality[] modalities;

        /// <param name="actionName">Name of the action, an enum value or a string</param>
        public PlayerInput(object actionName = null, int buttonOwner = 0, InputKeyboard inputKeyboard = null, InputGamepad inputGamepad = null, InputMouse inputMouse = null, InputTouch inputTouch = null, InputModificatorDelayedRepetition modificator = null, bool doesRepeat = false)
        {
            ActionName = Convert.ToString(actionName);
            ButtonOwner = buttonOwner;
            InputKeyboard = inputKeyboard;
            InputGamepad = inputGamepad;
            InputMouse = inputMouse;
            InputTouch = inputTouch;
            Modificator = modificator;
            DoesRepeat = doesRepeat;

            modalities = new InputModality[] { inputKeyboard, inputGamepad, inputMouse, inputTouch }.Where(modality => modality != null).ToArray();
        }

        /// <summary>
        /// Checks every modality and sets the activity of this frame.
        /// </summary>
        public void update(GameTime gameTime)
        {
            bool wasActive = IsActive;
            bool active = false;
            bool held = false;

            foreach (InputModality modality in modalities)
            {
                modality.check(gameTime, (PlayerIndex)ButtonOwner);
                active |= modality.Active;
                held |= modality.IsHeld;
            }

            if (Modificator != null && DoesRepeat)
            {
                if (held)
                {
                    Modificator.check(gameTime);
                    active |= Modificator.Active;
                }
                else
                {
                    Modificator.reset();
                }
            }

            IsActive = active;
            ChangedActivity = IsActive != wasActive;
        }

        /// <summary>
        /// Sets the input inactive for the rest of this frame.
        /// </summary>
        public void interrupt()
        {
            IsActive = false;
        }

        /// <summary>
        /// Sets the input active for the rest of this frame.
        /// </summary>
        public void press()
        {
            IsActive = true;
        }

        /// <summary>
        /// Sets the area the mouse cursor must be in.
        /// </summary>
        public void updateAreaData(Region area)
        {
            if (InputMouse != null)
            {
                InputMouse.Area = area;
            }
        }
    }

    #endregion
}
