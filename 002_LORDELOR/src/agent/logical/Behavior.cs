/*
 * Tracks whether a graph node should act and whether it should move on, by setting Signal and
 * MakeTransition on each update in one of three modes. With a Timer, both follow the timer's Tick,
 * and a non-negative count can limit how many ticks get through. With only a count, it signals
 * that many updates and then asks for a transition. With neither, it signals and transitions on
 * every update. reset restores the count and the timer so the same Behavior can run again.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.common.graph;
using LORDELOR.common;
using static LORDELOR.common.Delegates;

namespace LORDELOR.agent.logical
{
    public class Behavior : ProbNode
    {
        /// <summary>
        /// Public and writable, so outside code can clear or force it between updates; update
        /// overwrites it on each call.
        /// </summary>
        public bool MakeTransition;
        
        protected bool signal;
        public bool Signal
        {
            get { return signal; }
        }

        private string name;
        public string Name { get { return name; } }

        Agent holder;

        /// <summary>
        /// A negative times turns counting off; the constructors without a count pass -1.
        /// </summary>
        private bool useTimes;
        private int times;
        /// <summary>
        /// Counts down from times and is restored by reset.
        /// </summary>
        private int remainingTimes;
        
        private bool useTimer;
        private Timer timer;

        public Behavior(Object identifier, Agent holder)
        {
            init(identifier, holder, null, -1, null);
        }

        public Behavior(Object identifier, Agent holder, int times)
        {
            init(identifier, holder, null, times, null);
        }

        public Behavior(Object identifier, Agent holder, Timer timer)
        {
            init(identifier, holder, timer, -1, null);
        }

        public Behavior(Object identifier, Agent holder, Timer timer, int times)
        {
            init(identifier, holder, timer, times, null);
        }

        public Behavior(Object identifier, Agent holder, BooleanDelegate condition)
        {
            init(identifier, holder, null, -1, condition);
        }

        public Behavior(Object identifier, Agent holder, int times, BooleanDelegate condition)
        {
            init(identifier, holder, null, times, condition);
        }

        public Behavior(Object identifier, Agent holder, Timer timer, BooleanDelegate condition)
        {
            init(identifier, holder, timer, -1, condition);
        }

        public Behavior(Object identifier, Agent holder, Timer timer, int times, BooleanDelegate condition)
        {
            init(identifier, holder, timer, times, condition);
        }

        /// <summary>
        /// All constructors funnel here, using -1 and null for "not used". identifier.ToString()
        /// throws on a null identifier.
        /// </summary>
        private void init(Object identifier, Agent holder, Timer timer, int times, BooleanDelegate condition)
        {
            useTimer = timer != null;
            useTimes = times >= 0;

            signal = false;
            MakeTransition = false;
            name = identifier.ToString();
            this.holder = holder;
            this.timer = timer;
            this.times = times;
            this.remainingTimes = times;
            this.condition = condition;
        }

        /// <summary>
        /// Clears the signal but leaves MakeTransition untouched, so a pending transition flag
        /// survives a reset until the next update.
        /// </summary>
        public void reset()
        {
            signal = false;
            if (useTimer) { timer.reset(); }
            if (useTimes) { remainingTimes = times; }
        }

        public void update(GameTime gameTime)
        {
            if (useTimer)
            {
                timer.update(gameTime);
                // Each timer tick both signals and requests a transition.
                signal = timer.Tick;
                MakeTransition = signal;

                if (useTimes && signal)
                {
                    // Once the count runs out, further ticks are suppressed and MakeTransition
                    // stays false.
                    if (remainingTimes > 0)
                    {
                        remainingTimes--;
                    }
                    else
                    {
                        signal = false;
                        MakeTransition = false;
                    }
                }
            }
                // If there is no timer but the behavior should run x times
            else if (useTimes)
            {
                // Example with times = 2: updates give signal true (2 to 1), true (1 to 0), then
                // false with MakeTransition true from then on.
                signal = remainingTimes > 0;
                MakeTransition = remainingTimes <= 0;

                if (remainingTimes > 0)
                {
                    remainingTimes--;
                }
            }
            else
            {
                signal = true;
                MakeTransition = true;
            }
        }
    }
}
