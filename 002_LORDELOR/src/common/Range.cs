/*
 * Holds a float interval with its bounds put in order, whatever order they are given in, and draws
 * random values from it through UtilRandom.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LORDELOR.common
{
    public class Range
    {
        public float Min;
        public float Max;
        public float Length { get { return this.Max - this.Min; } }

        /// <summary>
        /// Leaves Min and Max at 0 for subclasses.
        /// </summary>
        protected Range() {
        }
        public Range(int a, int b) {
            this.init((float)a, (float)b);
        }
        public Range(float a, float b) {
            this.init(a, b);
        }
        private void init(float a, float b) {
            if (a <= b) {
                this.Min = a;
                this.Max = b;
            } else {
                this.Min = b;
                this.Max = a;
            }
        }
        public int sampleInt() {
            // Both bounds are truncated to int first, so 1.9 to 4.2 samples 1 plus randomInt(3).
            return (int)this.Min + UtilRandom.randomInt((int)this.Max - (int)this.Min);
        }
        public float sampleFloat() {
            return this.Min + UtilRandom.randomFloat(this.Max - this.Min);
        }
        public Range clone() {
            return new Range(this.Min, this.Max);
        }
    }
}
