#region Using Directives

using Microsoft.Xna.Framework;

#endregion

#region Namespace Declarations

#endregion

namespace LORDELOR.managers.input
{
    #region InputTouch

    /// <summary>
    /// Represents touch player input. Active when touch is enabled for this input and the screen was touched.
    /// </summary>
    public class InputTouch : InputModality
    {
        public bool Touch;

        public InputTouch(PlayerInput.UsePressLock usePressLock, bool touch) : base()
        {
            init(usePressLock, touch);
        }

        private void init(PlayerInput.UsePressLock usePressLock, bool touch)
        {
            UsePressLock = usePressLock == PlayerInput.UsePressLock.IsPressLocked;
            Touch = touch;
        }

        public override void check(GameTime gametime, PlayerIndex playerIndex)
        {
            // Determine whether this input is an active (when player input was detected) or passive event (player input wasn't noticed)
            Actives.Clear();

            Active = Touch && TouchHandler.Touched;
            Actives.Add(Active);
        }
    }

    #endregion
}
