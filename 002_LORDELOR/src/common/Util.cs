using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LORDELOR.common
{
    public static class Util
    {
        public static readonly DateTime TimestampStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts a two-dimensional index (column, row) into a one-dimensional index
        /// given the length of a single row.
        /// </summary>
        /// <param name="index">the index to be transformed</param>
        /// <param name="rowLength">the length of a single row</param>
        public static int fixIndex(Point index, int rowLength)
        {
            return fixIndex(index.X, index.Y, rowLength);
        }

        /// <summary>
        /// Converts a two-dimensional index (column, row) into a one-dimensional index
        /// given the length of a single row.
        /// </summary>
        /// <param name="indexX">the x index to be transformed</param>
        /// <param name="indexY">the y index to be transformed</param>
        /// <param name="rowLength">the length of a single row</param>
        public static int fixIndex(int indexX, int indexY, int rowLength)
        {
            return indexX + (indexY * rowLength);
        }

        /// <summary>
        /// Breaks a given index into its position on the rows and columns given the length of a single row.
        /// </summary>
        public static Point breakIndex(int index, int rowLength)
        {
            return new Point(index - ((index / rowLength) * rowLength), index / rowLength);
        }

        public static T[] extendArray<T>(T[] array, int extensionCount, T defaultValue)
        {
            var oldLength = array.Length;
            var newArray = new T[oldLength + extensionCount];

            for (int i = 0; i < oldLength; i++)
            {
                newArray[i] = array[i];
            }

            for (int i = oldLength; i < newArray.Length; i++)
            {
                newArray[i] = defaultValue;
            }

            return newArray;
        }

        /// <summary>
        /// Sums up all values of the given array.
        /// </summary>
        public static int getSum(int[] array)
        {
            var sum = 0;

            foreach (var value in array)
            {
                sum += value;
            }

            return sum;
        }

        /// <summary>
        /// Adjusts the alpha value of the given color.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="alpha">0..255</param>
        public static Color setAlpha(this Color color, int alpha)
        {
            return setAlpha(color, alpha / 255.0f);
        }

        /// <summary>
        /// Adjusts the alpha value of the given color.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="alpha">0.0f..1.0f</param>
        public static Color setAlpha(this Color color, float alpha)
        {
            Vector3 colorValues = color.ToVector3();
            return new Color(colorValues.X, colorValues.Y, colorValues.Z, alpha);
        }

        /// <summary>
        /// Mixes to colors on their channels.
        /// On the r, g and b channel.
        /// Of both colors first take the maximum value of each channel,
        /// then take the minimum of each channel,
        /// then substract the minimum of each channel from the maximum of each channel,
        /// then multiply the result with the percentage weight given and
        /// finally add it to the minimum value of each channel.
        /// Thus the average value of each channel of both colors with a regular average weight of 50% will be taken into account.
        /// </summary>
        /// <param name="a">First color</param>
        /// <param name="b">Second color</param>
        public static Color mixColors(Color a, Color b)
        {
            return mixColors(a, b, 0.5f);
        }

        /// <summary>
        /// Mixes to colors on their channels.
        /// On the r, g and b channel.
        /// Of both colors first take the maximum value of each channel,
        /// then take the minimum of each channel,
        /// then substract the minimum of each channel from the maximum of each channel,
        /// then multiply the result with the percentage weight given and
        /// finally add it to the minimum value of each channel.
        /// Thus the average value of each channel of both colors with a regular average weight of 50% will be taken into account.
        /// </summary>
        /// <param name="weight">0..1 => 0%..100%</param>
        public static Color mixColors(Color a, Color b, float weight)
        {
            if (a == b)
            {
                return a;
            }

            float maxR = UtilMath.max(a.R, b.R) / 255.0f;
            float maxG = UtilMath.max(a.G, b.G) / 255.0f;
            float maxB = UtilMath.max(a.B, b.B) / 255.0f;

            float minR = UtilMath.min(a.R, b.R) / 255.0f;
            float minG = UtilMath.min(a.G, b.G) / 255.0f;
            float minB = UtilMath.min(a.B, b.B) / 255.0f;

            float r = minR + ((maxR - minR) * weight);
            float g = minG + ((maxG - minG) * weight);
            float bb = minB + ((maxB - minB) * weight);

            return new Color(r, g, bb);
        }

        public static Color interpolateColors(Color a, Color b, float factor)
        {
            Vector4 colA = a.ToVector4();
            Vector4 colB = b.ToVector4();

            return new Color(colA.X * factor + colB.X * (1 - factor),
                            colA.Y * factor + colB.Y * (1 - factor),
                            colA.Z * factor + colB.Z * (1 - factor),
                            colA.W * factor + colB.W * (1 - factor));
        }

        /// <returns>Gets the elapsed time in whole milliseconds.</returns>
        public static int elapsed(GameTime gameTime)
        {
            return (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Returns a hashed string that consists of the given string appended by a key string in the provided MD5 format.
        /// </summary>
        public static string hashString(string value, string key)
        {
            value += key;
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            var array = Encoding.ASCII.GetBytes(value);
            var hashedValue = md5.ComputeHash(array);

            return BitConverter.ToString(hashedValue);
        }

        public static bool checkFileHash(string dataFile, string hashFile, string key)
        {
            if (File.Exists(hashFile))
            {
                //read out hash file
                string prehashedValue = File.ReadAllText(hashFile);

                //read out data file
                MD5CryptoServiceProvider md5_2 = new MD5CryptoServiceProvider();
                FileStream fileStream = new FileStream(dataFile, FileMode.Open, FileAccess.Read);
                var hashedValue2 = BitConverter.ToString(md5_2.ComputeHash(fileStream)).ToString();
                fileStream.Close();
                string posthashedValue = Util.hashString(hashedValue2, key);

                //compare
                if (prehashedValue == posthashedValue)
                {
                    return true;
                }
            }

            return false;
        }

        public static int[] floatToIntArray(float[] array)
        {
            int[] newArray = new int[array.Length];

            for (int i = 0; i < newArray.Length; i++)
            {
                newArray[i] = (int)array[i];
            }

            return newArray;
        }

        /// <summary>
        /// Gets the current local time in ticks.
        /// </summary>
        public static long getTimestamp()
        {
            return DateTime.Now.Ticks;
        }

        /// <summary>
        /// Creates a string of a color by providing the r, g and b channel, converted to their byte value and separated with a comma.
        /// </summary>
        public static string getColorString(Color color)
        {
            return UtilFormat.toString(color.R) + "," + UtilFormat.toString(color.G) + "," + UtilFormat.toString(color.B);
        }

        /// <summary>
        /// Calculates the weight value by the given gameTime and weight per second.
        /// </summary>
        /// <param name="gameTime">elapsed time since last update in ms</param>
        /// <param name="perSec">weight per second in value/s</param>
        public static float weightByGameTime(GameTime gameTime, float perSec)
        {
            return weightByGameTime((int)gameTime.ElapsedGameTime.TotalMilliseconds, perSec);
        }

        /// <summary>
        /// Calculates the weight value by the given gameTime and weight per second.
        /// </summary>
        /// <param name="ms">elapsed time since last update in ms</param>
        /// <param name="perSec">weight per second in value/s</param>
        public static float weightByGameTime(int ms, float perSec)
        {
            return ((float)perSec / 1000) * ms;
        }

        /// <summary>
        /// Whether a value appears more than once, found by comparing the neighbours of the sorted values.
        /// </summary>
        /// <param name="isSorted">whether the values are sorted already, else a sorted copy is checked</param>
        public static bool hasSortedDuplicates(System.Collections.Generic.List<int> values, bool isSorted)
        {
            var sorted = isSorted ? values : values.OrderBy(v => v).ToList();
            for (int i = 1; i < sorted.Count; i++)
            {
                if (sorted[i] == sorted[i - 1]) return true;
            }
            return false;
        }
    }
}
