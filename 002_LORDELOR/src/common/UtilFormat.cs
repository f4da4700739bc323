using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public static class UtilFormat
    {
        /// <summary> Extracts the line representations of a given rectangle object. </summary>
        public static Line[] rectangleToLines(Rectangle rect)
        {
            return new Line[] {
                new Line(rect.X, rect.Y, rect.X + rect.Width, rect.Y),
                new Line(rect.X + rect.Width, rect.Y, rect.X + rect.Width, rect.Y + rect.Height),
                new Line(rect.X + rect.Width, rect.Y + rect.Height, rect.X, rect.Y + rect.Height),
                new Line(rect.X, rect.Y + rect.Height, rect.X, rect.Y)
            };
        }

        /// <summary> Creates a Vector2 for a given Point object. </summary>
        public static Vector2 pointToVector2(this Point point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static Point vector2ToPoint(this Vector2 vector)
        {
            return new Point((int)Math.Round(vector.X), (int)Math.Round(vector.Y));
        }

        /// <summary> Extracts the line representation of a given vector. </summary>
        public static Line vector2ToLine(Vector2 vector)
        {
            return new Line(Vector2.Zero, vector);
        }

        /// <summary> Extracts the vector representation of a given line. </summary>
        public static Vector2 lineToVector2(Line line)
        {
            return new Vector2((line.P2.X - line.P1.X), line.P2.Y - line.P1.Y);
        }

        /// <summary> Converts a given list of point to a list of vectors. </summary>
        public static List<Vector2> pointsToVectors(List<Point> points)
        {
            var vectors = new List<Vector2>();
            foreach (var point in points)
            {
                vectors.Add(new Vector2(point.X, point.Y));
            }

            return vectors;
        }

        /// <summary> Converts a given list of vectors to a list of points. </summary>
        public static List<Point> vectorsToPoints(List<Vector2> vectors)
        {
            var points = new List<Point>();
            foreach (var vector in vectors)
            {
                points.Add(new Point((int)vector.X, (int)vector.Y));
            }

            return points;
        }

        /// <summary> Parses a given hex code / hex value to a color object. </summary>
        public static Color hexToColor(string code)
        {
            return hexToColor(code, 1);
        }

        /// <summary> Parses a given hex code / hex value to a color object. </summary>
        public static Color hexToColor(string code, float alpha)
        {
            if (code.StartsWith("#"))
                code = code.Substring(1);

            if (code.Length == 6)
            {
                int[] parsedHex = new int[6];
                for (int i = 0; i < parsedHex.Length; i++)
                {
                    parsedHex[i] = parseHex(code[i]);
                }

                int r = parsedHex[0] * 16 + parsedHex[1];
                int g = parsedHex[2] * 16 + parsedHex[3];
                int b = parsedHex[4] * 16 + parsedHex[5];
                return new Color(r, g, b, UtilMath.round(alpha * 255));
            }
            else
            {
                return new Color(1, 1, 1, alpha);
            }
        }

        public static int parseHex(char code)
        {
            string str = UtilText.toLower(code.ToString());
            int result = 0;

            if (tryParseInt(str, out result))
                return result;

            if (str == "a")
                return 10;
            if (str == "b")
                return 11;
            if (str == "c")
                return 12;
            if (str == "d")
                return 13;
            if (str == "e")
                return 14;
            if (str == "f")
                return 15;

            return result;
        }

        public static int parseInt(char c)
        {
            return parseInt(c.ToString());
        }

        public static int parseInt(string str)
        {
            return Int32.Parse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static float parseFloat(string str)
        {
            return float.Parse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double parseDouble(string str)
        {
            return double.Parse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static int parseIntReadable(string str)
        {
            return Int32.Parse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf);
        }

        public static float parseFloatReadable(string str)
        {
            return float.Parse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf);
        }

        public static double parseDoubleReadable(string str)
        {
            return double.Parse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf);
        }

        public static bool parseBool(char c)
        {
            return parseBool(c.ToString());
        }

        public static bool parseBool(string str)
        {
            if (str == "1")
                return true;

            if (str == "0")
                return false;

            if (str == "true" || str == "True")
                return true;

            return false;
        }

        public static bool tryParseInt(string str, out int result)
        {
            return Int32.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
        }

        public static bool tryParseFloat(string str, out float result)
        {
            return float.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
        }

        public static bool tryParseDouble(string str, out double result)
        {
            return double.TryParse(str, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
        }

        public static bool tryParseIntReadable(string str, out int result)
        {
            return Int32.TryParse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf, out result);
        }

        public static bool tryParseFloatReadable(string str, out float result)
        {
            return float.TryParse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf, out result);
        }

        public static bool tryParseDoubleReadable(string str, out double result)
        {
            return double.TryParse(str, System.Globalization.NumberStyles.Any, Game2D.CultureInf, out result);
        }

        public static string toString(this int value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string toString(this float value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string toString(this double value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string toString(Point value)
        {
            return "(" + toString(value.X) + ";" + toString(value.Y) + ")";
        }

        /// <summary> Converts a given int into a readable string. </summary>
        public static string formatInt(bool leadingPlus, int value)
        {
            return (leadingPlus && value >= 0 ? "+" : "") + toString(value);
        }

        /// <summary> Converts a given float into a readable string. </summary>
        public static string formatFloat(float value, int decimalPlaces)
        {
            return formatDouble(value, decimalPlaces);
        }

        /// <summary> Converts a given double into a readable string. </summary>
        public static string formatDouble(double value, int decimalPlaces)
        {
            double pot = Math.Pow(10, decimalPlaces);

            return ((Math.Round(value * pot) / pot).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary> Converts a given float percentage value into a readable string. 
        /// Expects a normalized float as common for color values or probabilities. </summary>
        public static string formatPercentage(float value)
        {
            return formatPercentage(false, value, 0);
        }

        /// <summary> Converts a given float percentage value into a readable string. 
        /// Expects a normalized float as common for color values or probabilities. </summary>
        public static string formatPercentage(bool leadingPlus, float value, int decimalPlaces)
        {
            return formatPercentage(leadingPlus, (double)value, decimalPlaces);
        }

        /// <summary> Converts a given double percentage value into a readable string. 
        /// Expects a normalized double as common for color values or probabilities. </summary>
        public static string formatPercentage(bool leadingPlus, double value, int decimalPlaces)
        {
            int pot = (int)Math.Pow(10, decimalPlaces);

            return (leadingPlus && value > 0 ? "+" : "") + (Math.Round(value * 100 * pot) / pot).ToString(System.Globalization.CultureInfo.InvariantCulture) + "%";
        }

        /// <summary> Converts a given Color value into a readable string. </summary>
        public static string colorToHCodeString(Color color)
        {
            return color.R + "," + color.G + "," + color.B;
        }

        /// <summary> Converts a given time in milliseconds into a units-readable string, e.g. 1 h, 20 min and 10 sec instead of 4810 sec. </summary>
        public static string formatTimeSeconds(int milliseconds, List<string> timeFlags)
        {
            int totalSeconds = milliseconds / 1000;
            int totalMinutes = totalSeconds / 60;
            int totalHours = totalMinutes / 60;

            int seconds = totalSeconds - ((totalSeconds / 60) * 60);
            int minutes = totalMinutes - ((totalMinutes / 60) * 60);
            int hours = totalHours;

            if (hours == 0 && minutes == 0)
                return parseTimeValue(timeFlags[0], timeFlags[1], "#s", seconds);
            else if (hours == 0)
            {
                if (seconds == 0)
                    return parseTimeValue(timeFlags[2], timeFlags[3], "#m", minutes);
                else
                    return UtilText.enumerate(new List<string> { parseTimeValue(timeFlags[2], timeFlags[3], "#m", minutes), parseTimeValue(timeFlags[0], timeFlags[1], "#s", seconds) }, ", ", " and ");
            }
            else if (minutes == 0 && seconds == 0)
                return parseTimeValue(timeFlags[4], timeFlags[5], "#h", hours);
            else if (minutes == 0)
                return UtilText.enumerate(new List<string> { parseTimeValue(timeFlags[4], timeFlags[5], "#h", hours), parseTimeValue(timeFlags[0], timeFlags[1], "#s", seconds) }, ", ", " and ");
            else if (seconds == 0)
                return UtilText.enumerate(new List<string> { parseTimeValue(timeFlags[4], timeFlags[5], "#h", hours), parseTimeValue(timeFlags[2], timeFlags[3], "#m", minutes) }, ", ", " and ");
            else
                return UtilText.enumerate(new List<string> { parseTimeValue(timeFlags[4], timeFlags[5], "#h", hours), parseTimeValue(timeFlags[2], timeFlags[3], "#m", minutes), parseTimeValue(timeFlags[0], timeFlags[1], "#s", seconds) }, ", ", " and ");
        }

        private static string parseTimeValue(string flagSingular, string flagPlural, string replacer, int value)
        {
            return ((value == 1 ? flagSingular : flagPlural).Replace(replacer, toString(value)));
        }

        /// <summary> Converts a given time in milliseconds into a clock-style string, e.g. 01:20:10. </summary>
        public static string formatTime(int milliseconds)
        {
            return formatTime((long)milliseconds);
        }

        /// <summary> Converts a given time in milliseconds into a clock-style string, e.g. 01:20:10. </summary>
        public static string formatTime(long milliseconds)
        {
            long sec = milliseconds / 1000;
            long min = sec / 60;
            long hou = min / 60;
            long day = hou / 24;

            sec -= min * 60;
            min -= hou * 60;
            hou -= day * 24;

            string secformat = (sec < 10 ? "0" : "") + toString(sec);
            string minformat = (min < 10 ? "0" : "") + toString(min);
            string houformat = (hou < 10 ? "0" : "") + toString(hou);

            string dayformat = toString(day);

            if (min == 0 && hou == 0 && day == 0)
                return secformat;
            else if (hou == 0 && day == 0)
                return minformat + ":" + secformat;
            else if (day == 0)
                return houformat + ":" + minformat + ":" + secformat;
            else
                return dayformat + ":" + houformat + ":" + minformat + ":" + secformat;
        }


        public static string generateColorCode(Color color, string inner)
        {
            return "[color="
                + toString(color.R) + ","
                + toString(color.G) + ","
                + toString(color.B) + "]"
                + inner + "[/]";
        }
    }
}
