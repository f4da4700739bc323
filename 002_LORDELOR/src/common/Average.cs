/*
 * Tracks a sliding time window of float samples and their mean. The owner calls update with
 * elapsed milliseconds each tick. That call drops the oldest samples once their summed gaps exceed
 * WindowSizeMs, refreshes Avg every RecalcInterval ms and reopens sampling every SampleLength ms.
 * pushSample and pushSampleOffset record at most one sample per opening, so update sets the
 * sampling rate, not the caller. Trend gives the sign of the last computed Avg.
 */
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.common
{
    public class Average
    {
        public float Avg;
        public int WindowSizeMs;
        public int RecalcInterval;
        public int RecalcCounter;
        public int SampleLength;
        public int SampleLengthCounter;
        public bool NextSampleAllowed;
        public List<Sample> Samples;
        /// <summary>
        /// Milliseconds since the last accepted sample; it becomes that sample's Delta and is then
        /// reset to 0.
        /// </summary>
        public int CurrentDelta;
        /// <summary>
        /// Time covered by the kept samples plus CurrentDelta; it shrinks by a sample's Delta when
        /// that sample is dropped.
        /// </summary>
        public int TotalDelta;
        public float LastPushedSample;

        public int Trend {
            get {
                if (this.Avg == 0f) {
                    return 0;
                } else if (this.Avg > 0f) {
                    return 1;
                } else {
                    return -1;
                }
            }
        }

        public Average(int windowSizeMs, int recalcInterval, int sampleLength) {
            this.Samples = new List<Sample>();
            this.WindowSizeMs = windowSizeMs;
            this.RecalcInterval = recalcInterval;
            this.RecalcCounter = recalcInterval;
            this.SampleLength = sampleLength;
            this.SampleLengthCounter = sampleLength;
            this.CurrentDelta = 0;
            this.TotalDelta = 0;
            this.Avg = 0f;
            this.NextSampleAllowed = true;
        }

        public void update(int elapsed) {
            this.CurrentDelta += elapsed;
            this.TotalDelta += elapsed;
            if (this.TotalDelta > this.WindowSizeMs) {
                int lastDelta = 0;
                // Drops samples oldest first until the window fits. With window 1000, deltas 400,
                // 400, 400 and TotalDelta 1250, one sample is removed, leaving 850. The Count
                // check ends the loop when only CurrentDelta remains.
                while (this.TotalDelta > this.WindowSizeMs && this.Samples.Count > 0) {
                    lastDelta = this.Samples.First().Delta;
                    this.Samples.RemoveAt(0);
                    this.TotalDelta -= lastDelta;
                }
            }
            this.RecalcCounter -= elapsed;
            if (this.RecalcCounter <= 0) {
                // Adding the interval keeps the overshoot: 30 ms left with 50 ms elapsed gives
                // -20, then 80. A long tick still triggers only one recalculation.
                this.RecalcCounter += this.RecalcInterval;
                this.recalculateAverage();
            }
            this.SampleLengthCounter -= elapsed;
            if (this.SampleLengthCounter <= 0) {
                this.SampleLengthCounter += this.SampleLength;
                this.NextSampleAllowed = true;
            }
        }
        public void pushSampleOffset(float sample) {
            if (this.NextSampleAllowed) {
                // The first stored sample has no predecessor, so it records 0; later ones record
                // the change since LastPushedSample. Once the window has emptied the list, the
                // next change starts again at 0.
                if (this.Samples.Count > 0) {
                    this.pushSample(sample - this.LastPushedSample);
                } else {
                    this.pushSample(0f);
                }
                this.LastPushedSample = sample;
            }
        }
        public void pushSample(float sample) {
            if (this.NextSampleAllowed) {
                this.Samples.Add(new Sample(this.CurrentDelta, sample));
                this.CurrentDelta = 0;
                this.NextSampleAllowed = false;
            }
        }
        public void recalculateAverage() {
            if (this.Samples.Count > 0) {
                float sum = 0f;
                foreach (Sample sample in this.Samples) {
                    sum += sample.Value;
                }
                this.Avg = sum / this.Samples.Count;
            } else {
                this.Avg = 0f;
            }
        }

        public class Sample
        {
            public int Delta;
            public float Value;

            public Sample(int delta, float value) {
                this.Delta = delta;
                this.Value = value;
            }
            public override string ToString() {
                return UtilFormat.toString(this.Value);
            }
        }
    }
}
