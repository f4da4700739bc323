#region Using Directives

using Microsoft.Xna.Framework;

#endregion

namespace LORDELOR.managers.input
{
    #region InputModificatorDelayedRepetition

    /// <summary>
    /// Repeats an input that is held down: checked each frame it is held, it becomes active once the delay after the press has passed (the second tap), then again after each interval.
    /// </summary>
    public class InputModificatorDelayedRepetition
    {
        public enum PresetType
        {
            /// <summary>
            /// Steady repetition of a held input (e.g. slider arrows)
            /// </summary>
            Input,

            /// <summary>
            /// Repetition of a menu step, beginning shortly after the press
            /// </summary>
            AfterSecondTap
        }

        /// <summary>
        /// Milliseconds from the press to the first repetition
        /// </summary>
        public int Delay;

        /// <summary>
        /// Milliseconds between two repetitions
        /// </summary>
        public int Interval;

        public bool Active;

        private bool started;
        private int counter;

        public InputModificatorDelayedRepetition(PresetType preset)
            : this(preset == PresetType.Input ? 500 : 300, preset == PresetType.Input ? 50 : 100)
        {
        }

        public InputModificatorDelayedRepetition(int delay, int interval)
        {
            Delay = delay;
            Interval = interval;
            reset();
        }

        /// <summary>
        /// Call in each frame the input is held down.
        /// </summary>
        public void check(GameTime gameTime)
        {
            if (!started)
            {
                started = true;
                counter = Delay;
                Active = false;
                return;
            }

            counter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            Active = counter <= 0;

            if (Active)
            {
                counter += Interval;
            }
        }

        /// <summary>
        /// Call when the input was released.
        /// </summary>
        public void reset()
        {
            started = false;
            Active = false;
        }

        public InputModificatorDelayedRepetition clone()
        {
            return new InputModificatorDelayedRepetition(Delay, Interval);
        }
    }

    #endregion
}
