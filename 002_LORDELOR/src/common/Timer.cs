using Microsoft.Xna.Framework;
using System;

namespace LORDELOR.common
{
    /// <summary>
    /// Polled timer: update accumulates elapsed milliseconds and sets a tick flag, and reading Tick
    /// consumes that flag.
    /// </summary>
    public class Timer
    {
        public int Interval;

        private bool tick;
        private int counter;

        private int varianceMin;
        private int varianceMax;

        private int currentVariance;

        /// <summary>
        /// The current full interval.
        /// </summary>
        public int CurrentInterval
        {
            get { return Interval + currentVariance; }
        }

        /// <summary>
        /// The time that is left until the interval is reached.
        /// </summary>
        public int RemainingTime
        {
            get { return Math.Max(0, CurrentInterval - counter); }
        }

        /// <summary>
        /// The part that is left until the full interval is reached.
        /// </summary>
        public float RemainingTimePerc
        {
            // A CurrentInterval of 0 gives 0/0 here, which is NaN.
            get { return (float)RemainingTime / CurrentInterval; }
        }

        /// <summary>
        /// Whether the full interval is reached or not, resets to false when called
        /// </summary>
        public Boolean Tick
        {
            // Reading the property clears the flag. Only the first read after a period returns
            // true, so two checks in the same frame see true and then false.
            get { if (tick) { tick = false; return true; } else { return false; } }
        }

        /// <summary>
        /// The minimum of the variance.
        /// </summary>
        public int VarianceMin
        {
            get { return varianceMin; }
        }

        /// <summary>
        /// The maximum of the variance.
        /// </summary>
        public int VarianceMax
        {
            get { return varianceMax; }
        }

        /// <summary>
        /// Indicating a pass of the given interval. The variance will be set to 0.
        /// </summary>
        /// <param name="interval">in ms</param>
        public Timer(int interval)
        {
            init(interval, 0, 0);
        }

        /// <summary>
        /// Indicating a pass of a randomly varied interval between a minimum and maximum of variance.
        /// Variance will be added to the interval.
        /// </summary>
        /// <param name="interval">in ms</param>
        /// <param name="varianceMin">minimum variance in ms</param>
        /// <param name="varianceMax">maximum variance in ms</param>
        public Timer(int interval, int varianceMin, int varianceMax)
        {
            init(interval, varianceMin, varianceMax);
        }

        private void init(int interval, int varianceMin, int varianceMax)
        {
            Interval = interval;
            tick = false;
            counter = 0;

            this.varianceMin = varianceMin;
            this.varianceMax = varianceMax;
            currentVariance = getRandomVariance();
        }

        private int getRandomVariance()
        {
            if (varianceMin == 0 && varianceMax == 0)
            {
                return 0;
            }
            else if (varianceMin == varianceMax)
            {
                return varianceMin;
            }
            else
            {
                int diff = varianceMax - varianceMin;
                // Next(diff + 1) yields 0..diff, so the variance lies in [varianceMin,
                // varianceMax] inclusive. For -100..100, diff is 200 and there are 201 possible
                // values.
                return (UtilRandom.Generator.Next(diff + 1) + varianceMin);
            }
        }

        /// <summary>
        /// Reset the timer to a non-tick state
        /// </summary>
        public void reset()
        {
            // The current variance is kept, so the restarted period has the same length as before.
            tick = false;
            counter = 0;
        }

        /// <summary>
        /// Updates the tick-state and counter.
        /// Should be called at the beginning of Game::Update.
        /// </summary>
        public void update(GameTime gameTime)
        {
            // Elapsed time is truncated to whole milliseconds. At 60 fps, 16.67 ms counts as 16,
            // so a 1000 ms interval ticks after 63 frames instead of 60.
            counter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (counter >= CurrentInterval)
            {
                // Time past the interval is discarded rather than carried over. If several periods
                // pass before Tick is read, only one tick is reported.
                counter = 0;
                tick = true;
                // A new variance is drawn for each period, so consecutive periods can differ in
                // length.
                currentVariance = getRandomVariance();
            }
        }
    }
}
