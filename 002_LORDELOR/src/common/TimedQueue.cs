/*
 * Releases queued elements one per Interval milliseconds. update adds up frame time while elements
 * wait, Ready turns true once the interval has passed, and the caller then pops one element, which
 * restarts the count.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class TimedQueue<T>
    {
        public List<T> Elements;
        public bool Ready { get { return this.ready && this.Elements.Count > 0; } }
        public int Interval;

        private bool ready;
        private int counter;

        public TimedQueue(int interval) {
            this.Interval = interval;
            this.counter = 0;
            this.Elements = new List<T>();
        }
        public void update(GameTime gameTime) {
            this.ready = false;
            if (this.Elements.Count > 0) {
                if (this.counter >= this.Interval) {
                    this.ready = true;
                } else {
                    // Elapsed milliseconds are truncated each frame, so 16.7 ms adds 16; once the
                    // queue is ready, the counter stops growing.
                    this.counter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
            } else {
                // An empty queue resets the count, so the next element added waits a full
                // interval.
                this.counter = 0;
            }
        }
        public T pop() {
            this.ready = false;
            // First throws on an empty list, so check Ready before calling.
            T element = this.Elements.First();
            this.Elements.RemoveAt(0);
            this.counter = 0;
            return element;
        }
        public void clear() {
            this.ready = false;
            this.counter = 0;
            this.Elements.Clear();
        }
    }
}
