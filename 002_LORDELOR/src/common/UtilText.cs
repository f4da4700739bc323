using System;
using System.Collections.Generic;
using System.Globalization;
using LORDELOR;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xna = Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    public class UtilText
    {
        /// <summary>
        /// Only static helpers; the private constructor prevents instances.
        /// </summary>
        private UtilText()
        {
        }
        
        /// <summary>
        /// Enumerates the content using the given common separator between the content but using the specific last seperator to combine the last two parts
        /// </summary>
        /// <param name="contents">Contents.</param>
        /// <param name="commonSeparator">Common separator.</param>
        /// <param name="lastSeparator">Last seperator.</param>
        public static string enumerate(List<string> contents, string commonSeparator, string lastSeparator)
        {
            return enumerate(contents.ToArray(), commonSeparator, lastSeparator);
        }
        
        /// <summary>
        /// Enumerates the content using the given common seperator between the content but using the specific last seperator to combine the last two parts
        /// </summary>
        /// <param name="contents">Contents.</param>
        /// <param name="commonSeparator">Common separator.</param>
        /// <param name="lastSeparator">Last seperator.</param>
        public static string enumerate(string[] contents, string commonSeparator, string lastSeparator)
        {
            // An empty array throws IndexOutOfRangeException here; callers must pass at least one
            // entry.
            string enumeration = contents[0];
            
            // A single entry is returned as is, with no separator.
            if (contents.Length > 1)
            {
                // Starts at 1 and stops before the last entry so that only the final pair gets the
                // last separator. Example: {"a","b","c"} with ", " and " and " gives "a, b and c".
                for (int i = 1; i < contents.Length - 1; i++)
                {
                    enumeration = enumeration + commonSeparator + contents[i];
                }
                
                enumeration = enumeration + lastSeparator + contents[contents.Length - 1];
            }
            
            return enumeration;
        }
        
        /// <summary>
        /// Returns a string with all letters being upper case
        /// </summary>
        /// <param name="text">Text.</param>
        public static string toUpper(string text)
        {
            // Invariant culture keeps casing the same on every machine, so a user's locale, such
            // as Turkish with its dotted and dotless i, cannot change the result.
            return text.ToUpper(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Returns the string with its first letter being upper case
        /// </summary>
        /// <param name="text">Text.</param>
        public static string toUpperFirstLetter(string text)
        {
            // An empty string throws ArgumentOutOfRangeException because Substring(0, 1) needs at
            // least one character.
            return toUpper(text.Substring(0, 1)) + text.Substring(1);
        }
        
        /// <summary>
        /// Returns a string with the first letter of each part being upper case, the parts split by -.
        /// <br>Example: toUpperLetters("main-menu") give the string "Main-Menu"</br>
        /// </summary>
        /// <param name="text">Text.</param>
        public static string toUpperLetters(string text)
        {
            string[] words = text.Split('-');
            string value = "";
            
            for (int i = 0; i < words.Length; i++)
            {
                // The hyphen is added only between parts, so the number of parts is kept. An empty
                // part, as in "a--b", reaches toUpperFirstLetter and throws.
                value += toUpperFirstLetter(words[i]) + ((i < words.Length - 1) ? "-" : "");
            }
            
            return value;
        }
        
        /// <summary>
        /// Returns a string with all letters being lower case
        /// </summary>
        /// <param name="text">Text.</param>
        public static string toLower(string text)
        {
            // Invariant culture for the same reason as toUpper.
            return text.ToLower(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Calculates the size in pixels for the given text and font.
        /// </summary>
        /// <param name="fontId">Font identifier.</param>
        /// <param name="text">Text.</param>
        public static Vector2 measure(int fontId, string text)
        {
            return measure(Manager2D.DrawManager.Fonts.get(fontId), text);
        }
        
        /// <summary>
        /// Calculates the size in pixels for the given text and font.
        /// </summary>
        /// <param name="font">Font.</param>
        /// <param name="text">Text.</param>
        public static Vector2 measure(SpriteFont font, string text)
        {
            Vector2 result = Vector2.Zero;
            
            try
            {
                // MeasureString throws ArgumentException for characters the font cannot draw, such
                // as a character missing from a font that has no default character.
                result = font.MeasureString(text);
            }
            catch (ArgumentException ex)
            {
                // The offending text is added to the crash log info before the log is written. The
                // measure then falls back to Vector2.Zero, so callers get a zero size instead of
                // an exception.
                Manager2D.DebugManager.AdditionalCrashLogInfo += "Error measuring bounds of '" + text + "'";
                Manager2D.DebugManager.writeCrashLog(ex);
            }
            
            return result;
        }
        
        /// <summary>
        /// Replaces all # flags with the content in the list
        /// </summary>
        /// <returns>The replaced. Replaced # as empty strings will not be counted</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaces">Replaces.</param>
        public static string replaceFlags(string text, List<string> replaces)
        {
            return replaceFlags(text, replaces.ToArray(), false);
        }
        
        /// <summary>
        /// Replaces all # flags with the content in the list
        /// </summary>
        /// <returns>The replaced. Replaced # as empty strings will not be counted</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaces">Replaces.</param>
        /// <param name="forceNumbering">force numbering.</param>
        public static string replaceFlags(string text, List<string> replaces, bool forceNumbering)
        {
            return replaceFlags(text, replaces.ToArray(), forceNumbering);
        }
        
        /// <summary>
        /// Replaces all # flags with the content in the array. If there are more than one # it will replace the first one with the first entry of the array
        /// without adding the digit and the second one with the second entry and so on
        /// </summary>
        /// <returns>The replaced. Replaced # as empty strings will not be counted.</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaces">Replaces.</param>
        public static string replaceFlags(string text, string[] replaces)
        {
            return replaceFlags(text, replaces, false);
        }
        
        /// <summary>
        /// Replaces all # flags with the content in the array. If there are more than one # it will replace the first one with the first entry of the array
        /// without adding the digit and the second one with the second entry and so on
        /// </summary>
        /// <returns>The replaced. Replaced # as empty strings will not be counted</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaces">Replaces.</param>
        /// <param name="forceNumbering">force numbering.</param>
        public static string replaceFlags(string text, string[] replaces, bool forceNumbering)
        {
            if (replaces != null)
            {
                // With a single entry and no forced numbering, every '#' is replaced, so a
                // numbered flag such as "#1" keeps its digit after the entry.
                if (replaces.Length == 1 && !forceNumbering)
                {
                    return text.Replace("#", replaces[0]);
                }
                else
                {
                    // Each entry is paired with the flag made of '#' and its 1-based index, and
                    // they are replaced in ascending order. An empty array leaves the text
                    // unchanged.
                    for (int i = 1; i <= replaces.Length; i++) { text = text.Replace("#" + UtilFormat.toString(i), replaces[i - 1]); }
                    
                    return text;
                }
            }
            else
            {
                // A null array is not an error; the text is returned untouched.
                return text;
            }
        }
        
        /// <summary>
        /// Returns a path string
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="endsWithSeparator">Ends with separator.</param>
        public static string buildPath(string name, bool endsWithSeparator)
        {
            return buildPath(new string[] { name }, endsWithSeparator);
        }
        
        /// <summary>
        /// Returns a path string
        /// </summary>
        /// <param name="name1">Name1.</param>
        /// <param name="name2">Name2.</param>
        /// <param name="endsWithSeparator">Ends with separator.</param>
        public static string buildPath(string name1, string name2, bool endsWithSeparator)
        {
            return buildPath(new string[] { name1, name2 }, endsWithSeparator);
        }
        
        /// <summary>
        /// Returns a path string
        /// </summary>
        /// <param name="name1">Name1.</param>
        /// <param name="name2">Name2.</param>
        /// <param name="name3">Name3.</param>
        /// <param name="endsWithSeparator">Ends with separator.</param>
        public static string buildPath(string name1, string name2, string name3, bool endsWithSeparator)
        {
            return buildPath(new string[] { name1, name2, name3 }, endsWithSeparator);
        }
        
        /// <summary>
        /// Returns a path string
        /// </summary>
        /// <param name="names">Names.</param>
        /// <param name="endsWithSeparator">Ends with separator.</param>
        public static string buildPath(string[] names, bool endsWithSeparator)
        {
            // Paths are always relative to the working directory. Example: {"a","b"} with a
            // trailing separator gives "./a/b/" where the separator is '/'. An empty array gives
            // "." or "./".
            string result = ".";
            
            foreach (string name in names)
                result += System.IO.Path.DirectorySeparatorChar + name;
                
            if (endsWithSeparator)
                result += System.IO.Path.DirectorySeparatorChar;
                
            return result;
        }
    }
}
