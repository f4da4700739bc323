#region Using Directives

using System.Collections.Generic;
using Microsoft.Xna.Framework;

#endregion

namespace LORDELOR.managers.input
{
    #region InputModality

    /// <summary>
    /// Base of every modality (keyboard, gamepad, mouse, touch) a player input may be given by. Checked once each update, it tells whether the input is active this frame.
    /// </summary>
    public abstract class InputModality
    {
        /// <summary>
        /// Is the input active this frame?
        /// </summary>
        public bool Active;

        /// <summary>
        /// The activity of each part of this modality (e.g. each key) this frame
        /// </summary>
        public List<bool> Actives;

        /// <summary>
        /// Does the input only count as active in the frame it is pressed, not while it is held down?
        /// </summary>
        public bool UsePressLock;

        protected InputModality()
        {
            Actives = new List<bool>();
        }

        /// <summary>
        /// Is the input held down this frame, whether the press lock lets it count as active or not?
        /// </summary>
        public virtual bool IsHeld
        {
            get
            {
                return Active;
            }
        }

        public abstract void check(GameTime gameTime, PlayerIndex playerIndex);
    }

    #endregion
}
