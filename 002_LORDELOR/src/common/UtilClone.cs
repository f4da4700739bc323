/*
 * Extension helpers that return copies: field by field for the XNA structs, element by element for
 * arrays and lists. The list copy is shallow, so reference-type elements are shared.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LORDELOR.common
{
    public static class UtilClone
    {
        /// <summary>
        /// Vector2, Point, Rectangle and Color are value types, so these give the same result as a
        /// plain assignment.
        /// </summary>
        public static Vector2 clone(this Vector2 value) {
            return new Vector2(value.X, value.Y);
        }
        public static Point clone(this Point value) {
            return new Point(value.X, value.Y);
        }
        public static Rectangle clone(this Rectangle value) {
            return new Rectangle(value.X, value.Y, value.Width, value.Height);
        }
        public static Color clone(this Color value) {
            return new Color((int)value.R, (int)value.G, (int)value.B, (int)value.A);
        }
        /// <summary>
        /// Not an extension method; it is called as UtilClone.clone(array). A null array throws at
        /// Length.
        /// </summary>
        public static int[] clone(int[] array) {
            int[] value = new int[array.Length];
            for (int i = 0; i < value.Length; i++) {
                value[i] = array[i];
            }
            return value;
        }
        public static float[] clone(float[] array) {
            float[] value = new float[array.Length];
            for (int i = 0; i < value.Length; i++) {
                value[i] = array[i];
            }
            return value;
        }
        public static List<T> clone<T>(this List<T> list) {
            // A null list yields null rather than an exception.
            if (list == null) {
                return null;
            } else {
                List<T> value = new List<T>();
                foreach (T element in list) {
                    value.Add(element);
                }
                return value;
            }
        }
    }
}
