using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.common
{
    /// <summary>
    /// General purpose utility collection for mathematical calculations.
    /// </summary>
    public static class UtilMath
    {
        /// <summary>
        /// Returns the smaller of two numbers.
        /// </summary>
        /// <param name="a">Number int.</param>
        /// <param name="b">Number int.</param>
        public static int min(int a, int b)
        {
            return Math.Min(a, b);
        }
        
        /// <summary>
        /// Returns the smaller of two numbers.
        /// </summary>
        /// <param name="a">Number float.</param>
        /// <param name="b">Number float.</param>
        public static float min(float a, float b)
        {
            return (float)Math.Min(a, b);
        }
        
        /// <summary>
        /// Returns the smaller of two numbers.
        /// </summary>
        /// <param name="a">Number double.</param>
        /// <param name="b">Number double.</param>
        public static double min(double a, double b)
        {
            return (double)Math.Min(a, b);
        }
        
        /// <summary>
        /// Returns the smallest number within the IEnumerable.
        /// </summary>
        /// <param name="values">Values.</param>
        public static int min(int[] values)
        {
            int min = values[0];
            
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] < min)
                {
                    min = values[i];
                }
            }
            
            return min;
        }
        
        /// <summary>
        /// Returns a new Point containing the (Smaller X,Smaller Y) of (a.X,b.X)(a.Y,b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static Point min(Point a, Point b)
        {
            return new Point(min(a.X, b.X), min(a.Y, b.Y));
        }
        
        /// <summary>
        /// Returns the pair within the IEnumerable with the smallest A value.
        /// </summary>
        /// <param name="pairs">Pairs.</param>
        public static Pair<int, object> min(Pair<int, object>[] pairs)
        {
            Pair<int, object> min = pairs[0];
            
            for (int i = 1; i < pairs.Length; i++)
            {
                if (pairs[i].A < min.A)
                {
                    min = pairs[i];
                }
            }
            
            return min;
        }
        
        /// <summary>
        /// Returns the smallest of the three numbers.
        /// </summary>
        /// <param name="a">Number int.</param>
        /// <param name="b">Number int.</param>
        /// <param name="c">Number int.</param>
        public static int min(int a, int b, int c)
        {
            return min(a, min(b, c));
        }
        
        /// <summary>
        /// Returns the smallest of the three numbers.
        /// </summary>
        /// <param name="a">Number float.</param>
        /// <param name="b">Number float.</param>
        /// <param name="c">Number float.</param>
        public static float min(float a, float b, float c)
        {
            return min(a, min(b, c));
        }
        
        /// <summary>
        /// Returns the smallest of the three numbers.
        /// </summary>
        /// <param name="a">Number double.</param>
        /// <param name="b">Number double.</param>
        /// <param name="c">Number double.</param>
        public static double min(double a, double b, double c)
        {
            return min(a, min(b, c));
        }
        
        /// <summary>
        /// Returns the larger of two numbers.
        /// </summary>
        /// <param name="a">Number int.</param>
        /// <param name="b">Number int.</param>
        public static int max(int a, int b)
        {
            return Math.Max(a, b);
        }
        
        /// <summary>
        /// Returns the larger of two numbers.
        /// </summary>
        /// <param name="a">Number long.</param>
        /// <param name="b">Number long.</param>
        public static long max(long a, long b)
        {
            return Math.Max(a, b);
        }
        
        /// <summary>
        /// Returns the larger of two numbers.
        /// </summary>
        /// <param name="a">Number float.</param>
        /// <param name="b">Number float.</param>
        public static float max(this float a, float b)
        {
            return (float)Math.Max(a, b);
        }
        
        /// <summary>
        /// Returns the larger of two numbers.
        /// </summary>
        /// <param name="a">Number double.</param>
        /// <param name="b">Number double.</param>
        public static double max(double a, double b)
        {
            return (double)Math.Max(a, b);
        }
        
        /// <summary>
        /// Returns the largest number within the IEnumerable.
        /// </summary>
        /// <param name="values">Values.</param>
        public static int max(int[] values)
        {
            int max = values[0];
            
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] > max)
                {
                    max = values[i];
                }
            }
            
            return max;
        }
        
        /// <summary>
        /// Returns a new Point containing the (Larger X,Larger Y) of (a.X,b.X)(a.Y.b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static Point max(Point a, Point b)
        {
            return new Point(max(a.X, b.X), max(a.Y, b.Y));
        }
        
        /// <summary>
        /// Returns the pair within the IEnumerable with the largest A value.
        /// </summary>
        /// <param name="pairs">Pairs.</param>
        public static Pair<int, object> max(Pair<int, object>[] pairs)
        {
            Pair<int, object> max = pairs[0];
            
            for (int i = 1; i < pairs.Length; i++)
            {
                if (pairs[i].A > max.A)
                {
                    max = pairs[i];
                }
            }
            
            return max;
        }
        
        /// <summary>
        /// Returns the largest of the three numbers.
        /// </summary>
        /// <param name="a">Number int.</param>
        /// <param name="b">Number int.</param>
        /// <param name="c">Number int.</param>
        public static int max(int a, int b, int c)
        {
            return max(a, max(b, c));
        }
        
        /// <summary>
        /// Returns the absolute value of an int number.
        /// </summary>
        /// <param name="value">Value int.</param>
        public static int abs(int value)
        {
            return Math.Abs(value);
        }
        
        /// <summary>
        /// Returns the absolute value of a float number.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static float abs(this float value)
        {
            return (float)Math.Abs(value);
        }
        
        /// <summary>
        /// Returns the absolute value of a double number.
        /// </summary>
        /// <param name="value">Value double.</param>
        public static double abs(double value)
        {
            return (double)Math.Abs(value);
        }
        
        /// <summary>
        /// Returns an an array of the absolute values of the number values
        /// </summary>
        /// <param name="values">Value int[].</param>
        public static int[] abs(int[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = abs(values[i]);
            }
            
            return values;
        }
        
        /// <summary>
        /// Returns an an array of the absolute values of the number values
        /// </summary>
        /// <param name="values">Value float[].</param>
        public static float[] abs(float[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = abs(values[i]);
            }
            
            return values;
        }
        
        /// <summary>
        /// Returns an an array of the absolute values of the number values
        /// </summary>
        /// <param name="values">Value double[].</param>
        public static double[] abs(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = abs(values[i]);
            }
            
            return values;
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static float avg(List<int> values)
        {
            return avg(values.ToArray());
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static float avg(int[] values)
        {
            float temp = 0;
            
            foreach (int i in values)
            {
                temp += (float)i;
            }
            
            return (temp / (float)values.Length);
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static float avg(List<float> values)
        {
            return avg(values.ToArray());
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static float avg(float[] values)
        {
            float temp = 0;
            
            foreach (float i in values)
            {
                temp += (float)i;
            }
            
            return (temp / (float)values.Length);
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static double avg(List<double> values)
        {
            return avg(values.ToArray());
        }
        
        /// <summary>
        /// Returns the average over all the values.
        /// </summary>
        /// <param name="values">Values.</param>
        public static double avg(double[] values)
        {
            double temp = 0;
            
            foreach (double i in values)
            {
                temp += (double)i;
            }
            
            return (temp / (double)values.Length);
        }
        
        /// <summary>
        /// Returns an int value set to the result of mathematical rounding.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static int round(float value)
        {
            return (int)Math.Round(value);
        }
        
        /// <summary>
        /// Returns a float value set to the result of mathematical rounding.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static float roundToFloat(float value)
        {
            return (float)Math.Round(value);
        }
        
        public static int round(double value)
        {
            return (int)Math.Round(value);
        }
        
        public static double roundToDouble(double value)
        {
            return Math.Round(value);
        }
        
        /// <summary>
        /// Returns values rounded mathematical.
        /// </summary>
        /// <param name="vector">Vector.</param>
        public static Vector2 round(this Vector2 vector)
        {
            return new Vector2((float)Math.Round(vector.X),
                               (float)Math.Round(vector.Y));
        }
        
        /// <summary>
        /// Returns a float value set to the largest integer value of the floor / existing integer number before the passed float value.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static float floor(float value)
        {
            return (float)Math.Floor(value);
        }
        
        /// <summary>
        /// Returns a double value set to the largest integer value of the floor / existing integer number before the passed double value.
        /// </summary>
        /// <param name="value">Value double.</param>
        public static double floor(double value)
        {
            return (double)Math.Floor(value);
        }
        
        /// <summary>
        /// Returns a Vector2 with X/Y parts set to the largest integer value of the floor / existing integer number before the passed vector values.
        /// </summary>
        /// <param name="vector">Vector.</param>
        public static Vector2 floor(Vector2 vector)
        {
            return new Vector2((float)Math.Floor(vector.X),
                               (float)Math.Floor(vector.Y));
        }
        
        /// <summary>
        /// Returns a float value set to the smallest integer value of the ceiling or existing integer number after the passed float value.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static float ceiling(float value)
        {
            return (float)Math.Ceiling(value);
        }
        
        /// <summary>
        /// Returns a double value set to the smallest integer value of the ceiling or existing integer number after the passed double value.
        /// </summary>
        /// <param name="value">Value double.</param>
        public static double ceiling(double value)
        {
            return (double)Math.Ceiling(value);
        }
        
        /// <summary>
        /// Returns a Vector2 with X/Y parts set to the the smallest integer value of the ceiling or existing integer number after the passed vector values.
        /// </summary>
        /// <param name="vector">Vector.</param>
        public static Vector2 ceiling(Vector2 vector)
        {
            return new Vector2((float)Math.Ceiling(vector.X),
                               (float)Math.Ceiling(vector.Y));
        }
        
        /// <summary>
        /// Returns the rounded int value or sets it to min or max if rounded result is greater/smaller.
        /// </summary>
        /// <param name="value">Value float.</param>
        /// <param name="min">Min int.</param>
        /// <param name="max">Max int.</param>
        public static int roundAndForce(float value, int min, int max)
        {
            return force(round(value), min, max);
        }
        
        /// <summary>
        /// Returns -1 if the int value is below zero, 1 for bigger and 0 for zero.
        /// </summary>
        /// <param name="value">Value int.</param>
        public static int sign(int value)
        {
            return Math.Sign(value);
        }
        
        /// <summary>
        /// Returns -1 if the float value is below zero, 1 for bigger and 0 for zero.
        /// </summary>
        /// <param name="value">Value float.</param>
        public static float sign(float value)
        {
            return (float)Math.Sign(value);
        }
        
        /// <summary>
        /// Returns -1 if the double value is below zero, 1 for bigger and 0 for zero.
        /// </summary>
        /// <param name="value">Value double.</param>
        public static double sign(double value)
        {
            return (double)Math.Sign(value);
        }
        
        /// <summary>
        /// Returns the forces the int value to be in a given range by setting it to the smallest / bigger border value.
        /// </summary>
        /// <param name="value">Value int.</param>
        /// <param name="min">Min int.</param>
        /// <param name="max">Max int.</param>
        public static int force(this int value, int min, int max)
        {
            if (max < min) // should never happen, but to be sure we cannot return a value that is not within the bounds, i do this anyway!
                max = min; // enlarge max to min so that the method will always return min (see code below)
                
            if (value >= min && value <= max)
                return value;
            else
            {
                if (value < min)
                    return min;
                    
                return max;
            }
        }
        
        /// <summary>
        /// Returns the forces the float value to be in a given range by setting it to the smallest / bigger border value.
        /// </summary>
        /// <param name="value">Value float.</param>
        /// <param name="min">Min float.</param>
        /// <param name="max">Max float.</param>
        public static float force(this float value, float min, float max)
        {
            if (max < min) // should never happen, but to be sure we cannot return a value that is not within the bounds, i do this anyway!
                max = min; // enlarge max to min so that the method will always return min (see code below)
                
            if (value >= min && value <= max)
                return value;
            else
            {
                if (value < min)
                    return min;
                    
                return max;
            }
        }
        
        /// <summary>
        /// Returns the forces the double value to be in a given range by setting it to the smallest / bigger border value.
        /// </summary>
        /// <param name="value">Value double.</param>
        /// <param name="min">Min double.</param>
        /// <param name="max">Max double.</param>
        public static double force(double value, double min, double max)
        {
            if (max < min) // should never happen, but to be sure we cannot return a value that is not within the bounds, i do this anyway!
                max = min; // enlarge max to min so that the method will always return min (see code below)
                
            if (value >= min && value <= max)
                return value;
            else
            {
                if (value < min)
                    return min;
                    
                return max;
            }
        }
        
        /// <summary>
        ///  Returns the forces the Vector2 value to be in a given range by setting it to the smallest / bigger border value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="mins">Mins.</param>
        /// <param name="maxs">Max.</param>
        public static Vector2 forceVector2(Vector2 value, Vector2 mins, Vector2 maxs)
        {
            return new Vector2(force(value.X, mins.X, maxs.X),
                               force(value.Y, mins.Y, maxs.Y));
        }
        
        /// <summary>
        /// Returns the forces the Pont value to be in a given range by setting it to the smallest / bigger border value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="mins">Mins.</param>
        /// <param name="maxs">Max.</param>
        public static Point forcePoint(Point value, Point mins, Point maxs)
        {
            return new Point(force(value.X, mins.X, maxs.X),
                             force(value.Y, mins.Y, maxs.Y));
        }
        
        /// <summary>
        /// Returns the given value if it is above the bottom min, otherwise set to the min value
        /// </summary>
        /// <param name="value">Value int.</param>
        /// <param name="min">Min int.</param>
        public static int forceBottom(this int value, int min)
        {
            if (value < min)
                return min;
            else
                return value;
        }
        
        /// <summary>
        /// Returns the given value if it is above the bottom min, otherwise set to the min value.
        /// </summary>
        /// <param name="value">Value float.</param>
        /// <param name="min">Min float.</param>
        public static float forceBottom(float value, float min)
        {
            if (value >= min)
                return value;
            else
                return min;
        }
        
        /// <summary>
        /// Returns the given value if it is below the bottom max, otherwise set to the max value.
        /// </summary>
        /// <param name="value">Value int</param>
        /// <param name="max">Max int.</param>
        public static int forceTop(int value, int max)
        {
            if (value > max)
                return max;
            else
                return value;
        }
        
        /// <summary>
        /// Returns the given value if it is below the bottom max, otherwise set to the max value.
        /// </summary>
        /// <param name="value">Value float</param>
        /// <param name="max">Max float.</param>
        public static float forceTop(float value, float max)
        {
            if (value <= max)
                return value;
            else
                return max;
        }
        
        /// <summary>
        /// Returns if the value is in the range between min and max
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        public static bool isInRange(int value, int min, int max)
        {
            return value >= min && value <= max;
        }
        
        /// <summary>
        /// Returns if the value is in the range between min and max
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        public static bool isInRange(float value, float min, float max)
        {
            return value >= min && value <= max;
        }
        
        /// <summary>
        /// Returns if the value is in the range between min and max
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        public static bool isInRange(double value, double min, double max)
        {
            return value >= min && value <= max;
        }
        
        /// <summary>
        /// Returns a new Point containing the (X,Y) of (a.X+b.X,a.Y+b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static Point add(this Point a, Point b)
        {
            return new Point(a.X+b.X, a.Y+b.Y);
        }
        
        /// <summary>
        /// Returns a new Point containing the (X,Y) of (a.X-b.X,a.Y-b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static Point sub(Point a, Point b)
        {
            return new Point(a.X-b.X, a.Y-b.Y);
        }
        
        /// <summary>
        /// Returns a new Point containing the (X,Y) of (a.X*b.X,a.Y*b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static Point mult(Point a, Point b)
        {
            return new Point(a.X*b.X, a.Y*b.Y);
        }
        
        /// <summary>
        ///  Returns a new Point containing the (X,Y) of (a.X*b.X,a.Y*b.Y)
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Vector2 b.</param>
        public static Point mult(Point a, Vector2 b)
        {
            return new Point((int)Math.Round(a.X*b.X), (int)Math.Round(a.Y*b.Y));
        }
        
        /// <summary>
        ///  Returns a new Vector2 containing the (X,Y) of (a.X*b.X,a.Y*b.Y)
        /// </summary>
        /// <param name="a">Vector2 a.</param>
        /// <param name="b">Point b.</param>
        public static Vector2 mult(Vector2 a, Point b)
        {
            return new Vector2(a.X*b.X, a.Y*b.Y);
        }
        
        /// <summary>
        /// Returns a new Color containing the (X,Y,Z,W) of (a.X*b.X,a.Y*b.Y,a.Z*b.Z,a.W*b.W)
        /// </summary>
        /// <param name="a">Color a.</param>
        /// <param name="b">Color b.</param>
        public static Color mult(Color a, Color b)
        {
            Vector4 a4 = a.ToVector4();
            Vector4 b4 = b.ToVector4();
            return new Color(a4.X * b4.X, a4.Y * b4.Y, a4.Z * b4.Z, a4.W * b4.W);
        }
        
        /// <summary>
        /// Returns the Sum of all values in the in array.
        /// </summary>
        /// <param name="array">Array.</param>
        public static int sumOver(int[] array)
        {
            int sum = 0;
            
            foreach (int value in array)
                sum += value;
                
            return sum;
        }
        
        /// <summary>
        /// Returns the Sum of all values in the in array.
        /// </summary>
        /// <param name="array">Array.</param>
        public static float sumOver(float[] array)
        {
            float sum = 0;
            
            foreach (float value in array)
                sum += value;
                
            return sum;
        }
        
        /// <summary>
        /// Returns the Sum of all values in the in array.
        /// </summary>
        /// <param name="array">Array.</param>
        public static double sumOver(double[] array)
        {
            double sum = 0;
            
            foreach (double value in array)
                sum += value;
                
            return sum;
        }
        
        /// <summary>
        /// Returns the Vector2 containing the half (X,Y) values of the given prameter
        /// </summary>
        /// <param name="value">Value.</param>
        public static Vector2 half(Rectangle value)
        {
            return new Vector2(value.Width / 2f, value.Height / 2f);
        }
        
        /// <summary>
        /// Returns the Vector2 containing the half (X,Y) values of the given prameter
        /// </summary>
        /// <param name="value">Value.</param>
        public static Vector2 half(Vector2 value)
        {
            return new Vector2(value.X / 2f, value.Y / 2f);
        }
        
        /// <summary>
        /// Returns the Point Point the half (X,Y) values of the given prameter
        /// </summary>
        /// <param name="value">Value.</param>
        public static Point half(Point value)
        {
            return new Point(value.X / 2, value.Y / 2);
        }
        
        /// <summary>
        /// Returns the Center of the given Rectangle
        /// </summary>
        /// <param name="value">Value.</param>
        public static Vector2 getCenter(Rectangle value)
        {
            return new Vector2(value.X + value.Width / 2f, value.Y + value.Height / 2f);
        }
        
        /// <summary>
        /// Calculates a value that lies between a and b depending on the lamda (0..1);
        /// </summary>
        /// <param name="a">Interval Start Value.</param>
        /// <param name="b">Interval End Value.</param>
        /// <param name="lambda">Lambda.</param>
        public static int interpolateInt(int a, int b, float lambda)
        {
            return (int)(round(interpolateFloat(a, b, lambda)));
        }
        
        /// <summary>
        /// Calculates a value that lies between a and b depending on the lamda (0..1);
        /// </summary>
        /// <param name="a">Interval Start Value.</param>
        /// <param name="b">Interval End Value.</param>
        /// <param name="lambda">Lambda.</param>
        public static float interpolateFloat(float a, float b, float lambda)
        {
            if (a <= b)
                return a + (b - a) * lambda;
            else
                return b + (a - b) * lambda;
        }
        
        /// <summary>
        /// Calculates a new color value that lies between min and max depending on the lamda (0..1);
        /// </summary>
        /// <param name="lambda">Lambda.</param>
        /// <param name="min">Min Color.</param>
        /// <param name="max">Max Color.</param>
        public static Color interpolateColor(float lambda, Color min, Color max)
        {
            return new Color(
                interpolateInt(min.R, max.R, (max.R < min.R) ? 1.0f - lambda : lambda),
                interpolateInt(min.G, max.G, (max.G < min.G) ? 1.0f - lambda : lambda),
                interpolateInt(min.B, max.B, (max.B < min.B) ? 1.0f - lambda : lambda));
        }
        
        /// <summary>
        /// Calculates a new position value that lies between start and end depending on the lamda (0..1);
        /// </summary>
        /// <returns>The position on line.</returns>
        /// <param name="line">Line.</param>
        /// <param name="lambda">Lambda.</param>
        public static Vector2 interpolateOnLine(Line line, float lambda)
        {
            return interpolateOnLine(new Vector2(line.P1.X, line.P1.Y), new Vector2(line.P2.X, line.P2.Y), lambda);
        }
        
        /// <summary>
        /// Calculates a new position value that lies between start and end depending on the lamda (0..1);
        /// </summary>
        /// <returns>The on line.</returns>
        /// <param name="lineStart">Line start.</param>
        /// <param name="lineEnd">Line end.</param>
        /// <param name="lambda">Lambda.</param>
        public static Vector2 interpolateOnLine(Vector2 lineStart, Vector2 lineEnd, float lambda)
        {
            return new Vector2(lineStart.X + lambda * (lineEnd.X - lineStart.X), lineStart.Y + lambda * (lineEnd.Y - lineStart.Y));
        }
        
        /// <summary>
        /// Calculates the distance between 2 points.
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">B.</param>
        public static float distance(Point a, Point b)
        {
            return new Vector2((float)(a.X - b.X), (float)(a.Y - b.Y)).Length();
        }
        
        /// <summary>
        /// Calculates x modulo y.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="divY">The divisor.</param>
        public static int modulo(int x, int divY)
        {
            return x - x / divY * divY;
        }
        
        /// <summary>
        /// Calculates round int values min and max so that if the next int added is out of range, it is adjusted to fit backat the other end of the range. 
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="offset">Offset.</param>
        /// <param name="min">Min.</param>
        /// <param name="max">Max.</param>
        public static int rotateInt(int value, int offset, int min, int max)
        {
            if (max < min)
                return min;
                
            int amount = max - min + 1;
            offset = offset % amount;
            int result = value + offset;
            
            if (result < min)
                result += amount;
            else if (result > max)
                result -= amount;
                
            return result;
        }
        
        /// <summary>
        /// Returns the index of the interval in which the given value is located.
        /// </summary>
        /// <param name="intervalBorders">Ascendent Interval Borders (interval0|interval1|...).</param>
        /// <param name="value">Value.</param>
        public static int inWhichInterval(float[] intervalBorders, float value)
        {
            int result = 0;
            float intervalBorder = 0;
            
            for (int i = 0; i < intervalBorders.Length; i++)
            {
                intervalBorder = intervalBorders[i];
                
                if (value >= intervalBorder)
                    result = i + 1;
                else
                    break;
            }
            
            return System.Math.Min(result, intervalBorders.Length);
        }
        
        /// <summary>
        /// Returns the index of the interval in which the given value is located.
        /// </summary>
        /// <param name="intervalBorders">Ascendent Interval Borders (interval0|interval1|...).</param>
        /// <param name="value">Value.</param>
        public static int inWhichInterval(int[] intervalBorders, int value)
        {
            float[] test = new float[intervalBorders.Length];
            
            for (int i = 0; i < test.Length; i++)
            {
                test[i] = (float)intervalBorders[i];
            }
            
            return inWhichInterval(test, (float)value);
        }
        
        /// <summary>
        /// Returns a list with the split count values if all added result in the value.
        /// </summary>
        /// <param name="inclusiveMax">Total amount.</param>
        /// <param name="count">Split Intervals.</param>
        public static List<int> split(int inclusiveMax, int count)
        {
            List<int> list = new List<int>();
            List<int> randoms = new List<int>();
            
            for (int i = 0; i < count - 1; i++)
            {
                randoms.Add(UtilRandom.randomInt(inclusiveMax + 1));
            }
            
            randoms.Sort();
            int sumRest = 0;
            
            for (int i = 0; i < randoms.Count; i++)
            {
                int rest = randoms.ElementAt(i) - sumRest;
                list.Add(rest);
                sumRest = randoms.ElementAt(i);
            }
            
            list.Add(inclusiveMax - sumRest);
            
            return list;
        }
        
        /// <summary>
        /// Rotates the vector2 around the x and y axis and returns the new translated rotated vector
        /// </summary>
        /// <param name="v">Vector2.</param>
        /// <param name="angle">Angle.</param>
        public static Vector2 rotateVector2(Vector2 v, float angle)
        {
            return new Vector2((float)Math.Cos(angle) * v.X - (float)Math.Sin(angle) * v.Y,
                               (float)Math.Sin(angle) * v.X + (float)Math.Cos(angle) * v.Y);
        }
        
        /// <summary>
        /// Linear interpolate with x0, x1
        /// </summary>
        /// <returns>The interpolation.</returns>
        /// <param name="x0">The x-coordinate of the first point.</param>
        /// <param name="x1">The x-coordinate of the second point.</param>
        /// <param name="y0">The y-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the second point.</param>
        /// <param name="x2">The x-coordinate of the interpolated point.</param>
        public static float lerp(float x0, float x1, float y0, float y1, float x2)
        {
            return (y0 * (x2 - x1)) / (x0 - x1) + (y1 * (x2 - x0)) / (x1 - x0);
        }
        
        /// <summary>
        /// Converts a float degree value to a float radian value
        /// </summary>
        /// <param name="degree">Degree.</param>
        public static float toRadians(float degree)
        {
            return MathHelper.ToRadians(degree);
        }
        
        /// <summary>
        /// Returns if an int number is even or not.
        /// </summary>
        /// <param name="i">The int value </param>
        public static bool isEven(int i)
        {
            return (!isOdd(i));
        }
        
        /// <summary>
        /// Returns if an int number is odd or not.
        /// </summary>
        /// <param name="i">The int value </param>
        public static bool isOdd(int i)
        {
            return ((i / 2f - i / 2) != 0);
        }
        
        /// <summary>
        ///  Calculates the distance between two Points.
        /// </summary>
        /// <param name="a">Point a.</param>
        /// <param name="b">Point b.</param>
        public static float getDistance(Point a, Point b)
        {
            return new Vector2((float)(a.X - b.X), (float)(a.Y - b.Y)).Length();
        }
        
        #region Fields
        
        public static float Pi = (float)Math.PI;
        public static float Rotation90 = Pi * 0.5f;
        public static float Rotation180 = Pi;
        public static float Rotation270 = Pi * 1.5f;
        public static float Rotation360 = Pi * 2;

        #endregion
    }
}
