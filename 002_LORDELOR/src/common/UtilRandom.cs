using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.common
{
    /// <summary>
    /// Utility class for random calculations.
    /// <br>Call initialize() before using any random method; initialize(seed) makes the results reproducible.</br>
    /// </summary>
    public class UtilRandom
    {
        public static Random Generator;
        
        private UtilRandom()
        {
        }
        
        /// <summary>
        /// Initializes the random generator.
        /// </summary>
        public static void initialize()
        {
            Generator = new Random();
        }
        
        public static void initialize(int seed)
        {
            Generator = new Random(seed);
        }
        
        /// <summary>
        /// Returns the index of selected token of the tokens array with the chances generated with the getSampleChances(int[] tokens) method.
        /// </summary>
        /// <param name="tokens">Tokens.</param>
        public static int sample(int[] tokens)
        {
            return sample(getSampleChances(tokens));
        }
        
        /// <summary>
        /// Returns the index of selected token of the tokens array with the chances generated with the getSampleChances(int[] tokens) method.
        /// </summary>
        /// <param name="rng">External rng.</param>
        /// <param name="tokens">Tokens.</param>
        public static int sample(Random rng, int[] tokens)
        {
            return sample(rng, getSampleChances(tokens));
        }
        
        /// <summary>
        /// Calculates the chances given an array of tokens.
        /// </summary>
        /// <param name="tokens">Tokens.</param>
        public static float[] getSampleChances(int[] tokens)
        {
            int tokenCount = 0;
            
            foreach (int token in tokens)
                tokenCount += token;
                
            float[] chances = new float[tokens.Length];
            
            if (tokenCount > 0)
            {
                for (int i = 0; i < chances.Length; i++)
                {
                    chances[i] = (float)tokens[i] / (float)tokenCount;
                }
            }
            
            return chances;
        }
        
        /// <summary>
        /// Returns the index of selected chance by using the chances array given.
        /// </summary>
        /// <param name="chances">Chances.</param>
        public static int sample(float[] chances)
        {
            return sample(Generator, chances, 1f);
        }
        
        /// <summary>
        /// Returns the index of selected chance by using the chances array given with an external random generator.
        /// </summary>
        /// <param name="rng">External rng.</param>
        /// <param name="chances">Chances.</param>
        public static int sample(Random rng, float[] chances)
        {
            return sample(rng, chances, 1f);
        }
        
        /// <summary>
        /// Returns the index of selected chance by using the chances array given with an external random generator and a weight.
        /// <br>Exmaple: A value of 0.5f in weigth will make the sampling ~50% more likely to choose the first chance then the next in the array.</br>
        /// <br>The last chance in the array will then be only ~50% as likely to be chosen as predefined.</br>
        /// </summary>
        /// <param name="rng">External rng.</param>
        /// <param name="chances">Chances.</param>
        /// <param name="weight">Weight.</param>
        public static int sample(Random rng, float[] chances, float weight)
        {
            if (chances.Length <= 1)
                return 0;
                
            float[] fakeBorders = new float[chances.Length - 1];
            fakeBorders[0] = chances[0];
            
            for (int i = 1; i < fakeBorders.Length; i++)
            {
                fakeBorders[i] = fakeBorders[i - 1] + chances[i];
            }
            
            return UtilMath.inWhichInterval(fakeBorders, (float)rng.NextDouble() * weight);
        }
        
        /// <summary>
        /// Returns a sample of the given 2D float array.
        /// </summary>
        /// <param name="chances">Chances.</param>
        /// <param name="index">Index.</param>
        public static int sampleIn2D(float[,] chances, int index)
        {
            return sampleIn2D(chances, index, 1f);
        }
        
        /// <summary>
        /// Returns a sample of the given 2D float array.
        /// </summary>
        /// <param name="chances">Chances.</param>
        /// <param name="index">Index.</param>
        /// <param name="weight">Weight.</param>
        public static int sampleIn2D(float[,] chances, int index, float weight)
        {
            float[] fakeBorders = new float[chances.GetLength(1) - 1];
            fakeBorders[0] = chances[index, 0];
            
            for (int i = 1; i < fakeBorders.Length; i++)
            {
                fakeBorders[i] = fakeBorders[i - 1] + chances[index, i];
            }
            
            return UtilMath.inWhichInterval(fakeBorders, (float)Generator.NextDouble() * weight);
        }
        
        /// <summary>
        /// Returns a sample of a Gaussian distribution.
        /// </summary>
        /// <param name="standardDeviation">Standard Deviation.</param>
        public static float sampleNormal(float standardDeviation)
        {
            return sampleGaussian(0, standardDeviation);
        }
        
        /// <summary>
        /// Returns a sample of a Gaussian distribution.
        /// </summary>
        /// <param name="mean">Mean.</param>
        /// <param name="standardDeviation">Standard deviation.</param>
        public static float sampleGaussian(float mean, float standardDeviation)
        {
            return mean + standardDeviation * (float)(Math.Sqrt(-2 * Math.Log(randomDouble())) * Math.Sin(2 * Math.PI * randomDouble()));
        }
        
        /// <summary>
        /// Returns a sample within a given circle with radius 1 around (0,0).
        /// </summary>
        public static Vector2 sampleInCircle()
        {
            return sampleInCircle(Vector2.Zero, 1.0f);
        }
        
        /// <summary>
        /// Returns a sample within a given circle.
        /// </summary>
        /// <param name="center">Center.</param>
        /// <param name="radius">Radius.</param>
        public static Vector2 sampleInCircle(Vector2 center, float radius)
        {
            float a = (float)Math.Sqrt(randomDouble());
            float c = 2.0f * UtilMath.Pi * randomFloat();
            return center + new Vector2(a * (float)Math.Cos(c), a * (float)Math.Sin(c)) * new Vector2(radius);
        }
        
        /// <summary>
        /// Returns the index of a TilePosition within a given circle.
        /// </summary>
        /// <param name="center">Center.</param>
        /// <param name="radius">Radius.</param>
        /// <param name="tileSize">Tile size.</param>
        public static Point sampleInCircle(Vector2 center, float radius, Vector2 tileSize)
        {
            Vector2 sample = sampleInCircle(center, radius);
            return new Point((int)(Math.Floor(sample.X / tileSize.X)), (int)Math.Floor(sample.Y / tileSize.Y));
        }
        
        /// <summary>
        /// Returns a random boolean (50/50).
        /// </summary>
        public static bool randomBool()
        {
            return randomInt(2) == 1;
        }
        
        /// <summary>
        /// Returns a random int generated by the system.Random class.
        /// </summary>
        public static int randomInt()
        {
            return Generator.Next();
        }
        
        /// <summary>
        /// Returns a random string containing big letters with/without numbers.
        /// </summary>
        /// <param name="length">Length.</param>
        /// <param name="numbersOnly">Numbers only.</param>
        public static string randomCode(int length, bool numbersOnly)
        {
            string pool = (numbersOnly) ? "0123456789" : "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            string code = "";
            
            for (int i = 0; i < length; i++)
            {
                code += pool[randomInt(pool.Length)];
            }
            
            return code;
        }
        
        /// <summary>
        /// Returns a random int between 0 and the value given (exclusive).
        /// </summary>
        /// <param name="exclusiveMax">Exclusive Max.</param>
        public static int randomInt(int exclusiveMax)
        {
            bool negative = (exclusiveMax < 0);
            exclusiveMax = UtilMath.abs(exclusiveMax);
            return (negative ? -1 : 1) * Generator.Next(exclusiveMax);
        }
        
        /// <summary>
        /// Returns a random int between the give values (inclusive).
        /// </summary>
        /// <param name="a">Int.</param>
        /// <param name="b">Int.</param>
        public static int randomInt(int a, int b)
        {
            int min = Math.Min(a, b);
            int max = Math.Max(a, b);
            
            return min + Generator.Next(max - min + 1);
        }
        
        /// <summary>
        /// Returns a random float between 0.0f and 1.0f.
        /// </summary>
        public static float randomFloat()
        {
            return (float)(Generator.NextDouble());
        }
        
        /// <summary>
        /// Returns a random float between 0.0f and max.
        /// </summary>
        public static float randomFloat(float max)
        {
            return max * randomFloat();
        }
        
        /// <summary>
        /// Returns a random float between the given floats inclusive.
        /// </summary>
        /// <param name="a">Float.</param>
        /// <param name="b">Float.</param>
        public static float randomFloat(float a, float b)
        {
            float min = (float)Math.Min(a, b);
            float max = (float)Math.Max(a, b);
            
            return min + (float)(Generator.NextDouble() * (max - min));
        }
        
        /// <summary>
        /// Returns a random double between 0.0 and 1.0.
        /// </summary>
        public static double randomDouble()
        {
            return (float)(Generator.NextDouble());
        }
        
        /// <summary>
        /// Returns a random double between 0.0 and max.
        /// </summary>
        /// <param name="max">Max.</param>
        public static double randomDouble(double max)
        {
            return randomDouble() * max;
        }
        
        /// <summary>
        /// Returns a random double between the given doubles inclusive.
        /// </summary>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        public static double randomDouble(double min, double max)
        {
            return randomDouble(max - min) + min;
        }
        
        /// <summary>
        /// Returns a random sign: 1 or -1 each 50/50.
        /// </summary>
        public static int randomSign()
        {
            return (randomBool()) ? 1 : -1;
        }
        
        /// <summary>
        /// Returns a random RGB color (randomFloat values).
        /// </summary>
        public static Color randomColor()
        {
            return randomColor(1.0f);
        }
        
        /// <summary>
        /// Returns a random RGB color with the given alpha value (randomFloat values).
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        public static Color randomColor(float alpha)
        {
            return new Color((float)Generator.NextDouble(),
                             (float)Generator.NextDouble(),
                             (float)Generator.NextDouble(),
                             alpha);
        }
        
        /// <summary>
        /// Returns a random color that lies between the given color range (min/max color).
        /// </summary>
        /// <param name="a">Color a.</param>
        /// <param name="b">Color b.</param>
        public static Color randomColor(Color a, Color b)
        {
            return new Color(randomInt(a.R, b.R),
                             randomInt(a.G, b.G),
                             randomInt(a.B, b.B),
                             randomInt(a.A, b.A));
        }
        
        /// <summary>
        /// Returns a random normed vector.
        /// </summary>
        public static Vector2 randomDirection()
        {
            Vector2 value = randomVector2(new Vector2(-1, -1), new Vector2(1, 1));
            
            if (value == Vector2.Zero)
            {
                value = new Vector2(1, 0);
            }
            else
            {
                value.Normalize();
            }
            
            return value;
        }
        
        /// <summary>
        /// Returns a random V2 value using randomFloat() for both x and y values.
        /// </summary>
        public static Vector2 randomVector2()
        {
            return new Vector2(randomFloat(), randomFloat());
        }
        
        /// <summary>
        /// Returns a random V2 value using randomFloat(a,b) for both x and y values.
        /// </summary>
        /// <param name="a">Vector2.</param>
        /// <param name="b">Vector2.</param>
        public static Vector2 randomVector2(Vector2 a, Vector2 b)
        {
            return new Vector2(randomFloat(a.X, b.X),
                               randomFloat(a.Y, b.Y));
        }
        
        /// <summary>
        /// Returns the entropy give a list of probabilies.
        /// </summary>
        /// <param name="probabilities">Probabilities.</param>
        public static double calculateEntropy(double[] probabilities)
        {
            double entropy = 0;
            
            foreach (double probability in probabilities)
            {
                if (probability != 0)
                {
                    entropy += probability * Math.Log(probability, 2);
                }
            }
            
            return -entropy;
        }
        
        /// <summary>
        /// Returns a random position within the given rectangle.
        /// </summary>
        /// <param name="rect">Rect.</param>
        public static Vector2 getRandomPositionInRectangle(Rectangle rect)
        {
            return new Vector2(rect.X + (float)(Generator.NextDouble() * rect.Width), rect.Y + (float)(Generator.NextDouble() * rect.Height));
        }
        
        public static bool occurs(float chance)
        {
            return randomFloat() <= chance;
        }
        
        /// <summary>
        /// Returns a random element of the given list.
        /// </summary>
        /// <param name="list">List.</param>
        public static T randomElement<T>(List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            
            return list.ElementAt(randomInt(list.Count));
        }
        
        /// <summary>
        /// Returns a random element of the given array.
        /// </summary>
        /// <param name="array">Array.</param>
        public static T randomElement<T>(T[] array)
        {
            if (array == null || array.Length == 0)
            {
                return default(T);
            }
            
            return array[randomInt(array.Length)];
        }
        
        /// <summary>
        /// Returns a new list containing the objects of the list given but in random ordner.
        /// </summary>
        /// <param name="list">List.</param>
        public static List<T> randomize<T>(List<T> list)
        {
            list = new List<T>(list);
            List<T> newList = new List<T>();
            
            while (list.Count > 0)
            {
                int index = randomInt(list.Count);
                newList.Add(list[index]);
                list.RemoveAt(index);
            }
            
            return newList;
        }
        
        public static T sample<T>(Random rng, List<Token<T>> tokenSet)
        {
            if ((tokenSet == null) || (tokenSet.Count == 0))
                return default(T);
                
            int[] tokens = new int[tokenSet.Count];
            bool haveTokensBeenSet = false;
            
            for (int i = 0; i < tokenSet.Count; i++)
            {
                tokens[i] = tokenSet[i].Tokens;
                if (!haveTokensBeenSet && tokens[i] > 0)
                    haveTokensBeenSet = true;
            }
            
            if (!haveTokensBeenSet)
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    tokens[i] = 1;
                }
            }
            
            return tokenSet[sample(rng, tokens)].Element;
        }
    }
}
