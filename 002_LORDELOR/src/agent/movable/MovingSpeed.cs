/*
 * Turns a speed in pixels per second into a whole number of pixels per update. The fractional
 * remainder is carried in counter from one update to the next, and each step is capped at
 * maxMovePerTick.
 */
using System;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.movable
{
    public class MovingSpeed
    {
        private int currentStep;
        private static int maxMovePerTick = 2;

        private double pixelPerMillisecond;

        private double counter;

        public int CurrentStep
        {
            get { return currentStep; }
        }

        public double PixelPerSecond
        {
            get { return pixelPerMillisecond * 1000; }
        }

        public double PixelPerMillisecond
        {
            get { return pixelPerMillisecond; }
        }

        public MovingSpeed(double pixelPerSecond)
        {
            currentStep = 0;
            counter = 0;
            changeMovingSpeed(pixelPerSecond);
        }

        public void update(GameTime gameTime)
        {
            currentStep = 0;

            // Elapsed time is truncated to whole milliseconds before scaling: at 90 px/s (0.09
            // px/ms) a 16.7 ms frame adds 16 × 0.09 = 1.44.
            counter += (int)gameTime.ElapsedGameTime.TotalMilliseconds * pixelPerMillisecond;

            if (counter >= 1)
            {
                // Continuing the example, 1.44 gives a step of 1 and leaves 0.44 in counter for
                // the next update.
                int add = (int)Math.Floor(counter);
                if (add > maxMovePerTick)
                {
                    add = maxMovePerTick;
                }

                currentStep += add;
                // Only the capped amount is subtracted, so when speed exceeds the cap, the excess
                // builds up in counter and is never dropped.
                counter -= add;
            }
        }

        public void changeMovingSpeed(double pixelPerSecond)
        {
            pixelPerMillisecond = pixelPerSecond / 1000;
        }
    }
}
