using System.Collections.Generic;

namespace LORDELOR.common {
    /// <summary>
    ///     A storage class for an expandable collection of boolean flags, including a check if at least one flag is set.
    /// </summary>
    public class BoolFlagHandler {
        /// <summary>
        /// Indices returned by registerFlag stay valid because flags are only appended and never
        /// removed.
        /// </summary>
        public List<bool> Flags;

        public bool IsTrue {
            get {
                // An empty collection reports false.
                foreach (bool flag in Flags) {
                    if (flag) {
                        return true;
                    }
                }
                return false;
            }
        }

        public BoolFlagHandler() {
            Flags = new List<bool>();
        }

        /// <summary>
        ///     Registers a flag and returns the index of the flag number in the collection.
        /// </summary>
        /// <returns>The index of the registered flag</returns>
        public int registerFlag() {
            Flags.Add(false);
            return Flags.Count - 1;
        }

        /// <summary>
        ///     Sets a flag in the bool collection
        /// </summary>
        /// <param name="index">The index of the flag you want to set</param>
        /// <param name="value">The new flag value</param>
        public void set(int index, bool value) {
            // Together with the Insert below, this replaces the value in place. An out-of-range
            // index throws in RemoveAt before the list changes.
            Flags.RemoveAt(index);
            Flags.Insert(index, value);
        }
    }
}
