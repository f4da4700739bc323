namespace LORDELOR.common {
    /// <summary>
    ///     A collection of a timestamp and a float value to be used in building curves
    /// </summary>
    public class DataFrame {
        /// <summary>
        /// Plain pair with no logic.
        /// </summary>
        public int Timestamp;
        public float Value;

        public DataFrame(int timestamp, float value) {
            Timestamp = timestamp;
            Value = value;
        }
    }
}
