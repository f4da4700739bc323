using System;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    /// <summary>
    /// A value that moves through a sequence of target values (stations) as time passes,
    /// eased within each step and ending or repeating by its style.
    /// Speeds are a change of value per tick (a 60th of a second) or, given as integers, milliseconds per step.
    /// </summary>
    public class Dynamic
    {
        /// <summary>
        /// How the value moves between two stations and what happens at the last one.
        /// </summary>
        public enum Style
        {
            // once, linear
            Single, LINEAR, Constant, Reset, Swap, Height, Bounce,
            // once there and back again, linear
            ReverseSingle,
            // once, eased
            Cosine, EasedInOut, Breath, UP_DOWN_UP_DOWN_UP_DOWN, In, Relaxing, Sigmoid, SIGMOID_REVERSED,
            // repeated from the start
            Repeated, Hover, Flip, Oscilla, Cosinusoidal, SMOOTH_SWAPPABLE,
            // back and forth for ever, eased
            Bump, Breathe, Bell, SinusoidalStay, Smooth, DOWN_UP_DOWN_UP_DOWN_UP
        }

        private const float TickMs = 1000f / 60f;
        private const float SigmoidSteepness = 10f;

        private Style style;
        private float[] targets;
        private float[] speeds; // change of value per tick for each step
        private float position; // 0 .. targets.Length - 1 in playing order
        private bool backwards; // on the way back (back and forth styles)
        private bool ended;
        private float current;

        public bool Active;

        /// <summary>
        /// Multiplies the speed of every step.
        /// </summary>
        public float ProgressFactor = 1f;

        /// <summary>
        /// Whether the targets are played from the last to the first.
        /// </summary>
        public bool IsSwapped { get; private set; }

        /// <summary>
        /// Whether the last update changed the current value.
        /// </summary>
        public bool CurrentChanged { get; private set; }

        public bool IsEnded { get { return ended; } }

        public float Current
        {
            get { return current; }
            set { current = value; }
        }

        /// <summary>
        /// The value the dynamic ends on.
        /// </summary>
        public float End
        {
            get { return targets[IsSwapped ? 0 : targets.Length - 1]; }
        }

        public int StationCount { get { return targets.Length; } }

        /// <summary>
        /// The station last reached, counted in playing order.
        /// </summary>
        public int CurrentStation { get { return backwards ? (int)Math.Ceiling(position) : (int)position; } }

        public Dynamic(Style style, float[] targets, float[] progressPerTicks)
        {
            init(style, targets, progressPerTicks);
        }

        public Dynamic(Style style, float[] targets, float progressPerTick)
        {
            init(style, targets, filled(targets.Length - 1, progressPerTick));
        }

        /// <param name="duration">in ms per step</param>
        public Dynamic(Style style, float[] targets, int duration)
            : this(style, targets, filled(targets.Length - 1, duration))
        {
        }

        /// <param name="durations">in ms for each step</param>
        public Dynamic(Style style, float[] targets, int[] durations)
        {
            var speeds = new float[durations.Length];
            for (int i = 0; i < speeds.Length; i++)
            {
                speeds[i] = durations[i] > 0 ? Math.Abs(targets[i + 1] - targets[i]) * TickMs / durations[i] : float.PositiveInfinity;
            }
            init(style, targets, speeds);
        }

        public Dynamic(Style style, float start, float progressPerTick, float end)
        {
            init(style, new float[] { start, end }, new float[] { progressPerTick });
        }

        private static T[] filled<T>(int count, T value)
        {
            var array = new T[Math.Max(0, count)];
            Array.Fill(array, value);
            return array;
        }

        private void init(Style style, float[] targets, float[] speeds)
        {
            this.style = style;
            if (style == Style.ReverseSingle)
            {
                // there and back again: the sequence followed by itself reversed
                int n = targets.Length;
                var t = new float[2 * n - 1];
                var s = new float[2 * (n - 1)];
                for (int i = 0; i < n; i++) { t[i] = targets[i]; t[2 * n - 2 - i] = targets[i]; }
                for (int i = 0; i < n - 1; i++) { s[i] = speeds[i]; s[2 * n - 3 - i] = speeds[i]; }
                targets = t;
                speeds = s;
            }
            this.targets = targets;
            this.speeds = speeds;
            reset(false);
        }

        public Dynamic clone()
        {
            return (Dynamic)MemberwiseClone();
        }

        public void activate()
        {
            Active = true;
        }

        /// <summary>
        /// Goes back to the first target, playing unless told otherwise.
        /// </summary>
        public void reset(bool activate = true)
        {
            position = 0;
            backwards = false;
            ended = false;
            Active = activate;
            current = valueAt(0);
        }

        /// <summary>
        /// Starts over in the given direction.
        /// </summary>
        public void restart(bool activate, bool forward)
        {
            IsSwapped = !forward;
            reset(activate);
        }

        /// <summary>
        /// Plays the targets in the other direction: from its start, or from the current value.
        /// </summary>
        public void swap(bool activate, bool fromCurrent = false)
        {
            IsSwapped = !IsSwapped;
            if (fromCurrent)
            {
                position = targets.Length - 1 - position;
                backwards = false;
                ended = false;
                Active = activate;
            }
            else
            {
                reset(activate);
            }
        }

        /// <summary>
        /// Heads for the given direction from the current value, and plays.
        /// </summary>
        public void swapSmart(bool swapped = false)
        {
            if (IsSwapped != swapped)
            {
                swap(true, true);
            }
            else
            {
                Active = true;
            }
        }

        public void setToEnd()
        {
            position = targets.Length - 1;
            backwards = false;
            ended = true;
            Active = false;
            current = End;
        }

        public void update(GameTime gameTime)
        {
            float last = current;
            if (Active)
            {
                advance((float)gameTime.ElapsedGameTime.TotalMilliseconds / TickMs * ProgressFactor);
            }
            CurrentChanged = current != last;
        }

        /// <summary>
        /// Moves on by the given number of ticks at once.
        /// </summary>
        public void updateSeveralTimes(int times)
        {
            for (int i = 0; i < times && Active; i++)
            {
                advance(ProgressFactor);
            }
        }

        private void advance(float ticks)
        {
            int last = targets.Length - 1;
            // the guard ends a repetition whose steps take no time
            for (int guard = 0; ticks > 0 && Active && guard <= 4 * targets.Length; guard++)
            {
                if (last <= 0)
                {
                    finish();
                    break;
                }
                int step = Math.Clamp(backwards ? (int)Math.Ceiling(position) - 1 : (int)position, 0, last - 1);
                float distance = Math.Abs(valueAt(step + 1) - valueAt(step));
                float rate = distance > 0 ? speedAt(step) / distance : float.PositiveInfinity;
                float left = backwards ? position - step : step + 1 - position;
                if (left > ticks * rate)
                {
                    position += (backwards ? -ticks : ticks) * rate;
                    break;
                }
                ticks -= rate > 0 ? left / rate : 0;
                position = backwards ? step : step + 1;
                if (!backwards && position >= last)
                {
                    switch (loop())
                    {
                        case 0: finish(); break;
                        case 1: position = 0; break;
                        default: backwards = true; break;
                    }
                }
                else if (backwards && position <= 0)
                {
                    backwards = false;
                }
            }
            current = interpolate();
        }

        private void finish()
        {
            ended = true;
            Active = false;
        }

        /// <summary>
        /// 0: ends, 1: starts over, 2: goes back and forth.
        /// </summary>
        private int loop()
        {
            if (style >= Style.Bump) return 2;
            if (style >= Style.Repeated) return 1;
            return 0;
        }

        private float valueAt(int station)
        {
            return targets[IsSwapped ? targets.Length - 1 - station : station];
        }

        private float speedAt(int step)
        {
            return speeds[IsSwapped ? speeds.Length - 1 - step : step];
        }

        private float interpolate()
        {
            // in the order of the targets, so that swapping keeps the value
            float at = IsSwapped ? targets.Length - 1 - position : position;
            int step = Math.Min((int)at, targets.Length - 2);
            if (step < 0) return targets[0];
            return targets[step] + (targets[step + 1] - targets[step]) * ease(at - step);
        }

        private float ease(float t)
        {
            switch (style)
            {
                case Style.Single: case Style.LINEAR: case Style.Constant: case Style.Reset: case Style.Swap:
                case Style.Height: case Style.Bounce: case Style.ReverseSingle: case Style.Repeated: case Style.Hover:
                    return t;
                case Style.In:
                    return t * t;
                case Style.Relaxing:
                    return 1 - (1 - t) * (1 - t);
                case Style.Sigmoid:
                    return (logistic(SigmoidSteepness * (t - 0.5f)) - logistic(-SigmoidSteepness / 2)) / (1 - 2 * logistic(-SigmoidSteepness / 2));
                case Style.SIGMOID_REVERSED:
                    // the inverse of the sigmoid: fast at both ends, slow in the middle
                    float y = t * (1 - 2 * logistic(-SigmoidSteepness / 2)) + logistic(-SigmoidSteepness / 2);
                    return 0.5f + (float)Math.Log(y / (1 - y)) / SigmoidSteepness;
                default:
                    return 0.5f - 0.5f * (float)Math.Cos(Math.PI * t);
            }
        }

        private static float logistic(float x)
        {
            return 1f / (1f + (float)Math.Exp(-x));
        }
    }
}
