#region Using Directives

using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

#endregion

namespace LORDELOR.managers.input
{
    #region InputKeyboard

    /// <summary>
    /// Represents keyboard player input. Active when one of its keys is down (with a press lock: was pressed this frame).
    /// </summary>
    public class InputKeyboard : InputModality
    {
        public Keys[] InputKeys;

        public InputKeyboard(PlayerInput.UsePressLock usePressLock, Keys key) : this(usePressLock, new Keys[] { key })
        {
        }

        public InputKeyboard(PlayerInput.UsePressLock usePressLock, Keys[] keys)
        {
            UsePressLock = usePressLock == PlayerInput.UsePressLock.IsPressLocked;
            InputKeys = keys;
        }

        public override bool IsHeld
        {
            get
            {
                return InputKeys.Any(KeyboardHandler.isActive);
            }
        }

        public override void check(GameTime gameTime, PlayerIndex playerIndex)
        {
            Actives.Clear();

            foreach (Keys key in InputKeys)
            {
                Actives.Add(UsePressLock ? KeyboardHandler.isStarted(key) : KeyboardHandler.isActive(key));
            }

            Active = Actives.Contains(true);
        }
    }

    #endregion
}
