#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

#endregion

namespace LORDELOR.managers.input
{
    #region KeyboardHandler

    /// <summary>
    /// Reads the keyboard once each update: which keys are down or were pressed this frame, held keys repeating after a delay, and the characters typed for text entry.
    /// </summary>
    public class KeyboardHandler
    {
        #region Types

        public enum LetterSetType
        {
            Lowercase,
            Uppercase,
            /// <summary>
            /// The digits (the number-only edit boxes allow this set alone)
            /// </summary>
            Alphanumeric,
            Path
        }

        public enum KeySetType
        {
            EditboxActive
        }

        #endregion

        #region Fields

        /// <summary>
        /// The characters of each letter set, indexed by LetterSetType
        /// </summary>
        public static readonly string[] LetterSets = new string[] { "abcdefghijklmnopqrstuvwxyz", "ABCDEFGHIJKLMNOPQRSTUVWXYZ", "0123456789", "0123456789 :\\/._-" };

        /// <summary>
        /// The keys of each key set, indexed by KeySetType
        /// </summary>
        public static readonly Keys[][] KeySets = new Keys[][] { new Keys[] { Keys.Back, Keys.Delete, Keys.Home, Keys.End, Keys.Left, Keys.Right } };

        public static bool HadInputThisTick;

        private static KeyboardState state;
        private static KeyboardState lastState;

        /// <summary>
        /// Registered keys repeat while held down (see isActiveSmart)
        /// </summary>
        private static Dictionary<Keys, InputModificatorDelayedRepetition> repetitions;

        private static bool isTextInputListening;
        private static StringBuilder textInput;

        #endregion

        #region Initialize

        private KeyboardHandler()
        {
        }

        #endregion

        #region Static Methods

        public static void initialize()
        {
            state = lastState = new KeyboardState();
            repetitions = new Dictionary<Keys, InputModificatorDelayedRepetition>();
            registerKeys(KeySets[(int)KeySetType.EditboxActive]);
            isTextInputListening = false;
            textInput = new StringBuilder();
            HadInputThisTick = false;
        }

        public static void update(GameTime gameTime)
        {
            lastState = state;
            state = Keyboard.GetState();
            HadInputThisTick = state.GetPressedKeyCount() > 0;

            foreach (KeyValuePair<Keys, InputModificatorDelayedRepetition> repetition in repetitions)
            {
                if (isActive(repetition.Key))
                {
                    repetition.Value.check(gameTime);
                }
                else
                {
                    repetition.Value.reset();
                }
            }

            if (isTextInputListening)
            {
                bool shift = isActive(Keys.LeftShift) || isActive(Keys.RightShift);
                foreach (Keys key in state.GetPressedKeys().Where(isStarted))
                {
                    char? character = toCharacter(key, shift, shift != state.CapsLock);
                    if (character != null)
                    {
                        textInput.Append(character.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Lets the given keys repeat while held down.
        /// </summary>
        public static void registerKeys(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                if (!repetitions.ContainsKey(key))
                {
                    repetitions.Add(key, new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.Input));
                }
            }
        }

        /// <summary>
        /// Is the key down?
        /// </summary>
        public static bool isActive(Keys key)
        {
            return state.IsKeyDown(key);
        }

        /// <summary>
        /// Was the key pressed this frame?
        /// </summary>
        public static bool isStarted(Keys key)
        {
            return state.IsKeyDown(key) && lastState.IsKeyUp(key);
        }

        /// <summary>
        /// Was the key pressed this frame, or does a registered key repeat while held down?
        /// </summary>
        public static bool isActiveSmart(Keys key)
        {
            InputModificatorDelayedRepetition repetition;
            return isStarted(key) || (repetitions.TryGetValue(key, out repetition) && repetition.Active);
        }

        /// <summary>
        /// Begins collecting the typed characters.
        /// </summary>
        public static void startTextInputListening()
        {
            isTextInputListening = true;
        }

        /// <summary>
        /// Stops collecting the typed characters and drops those not taken.
        /// </summary>
        public static void endTextInputListening()
        {
            isTextInputListening = false;
            textInput.Clear();
        }

        /// <summary>
        /// Takes the characters typed since the last call.
        /// </summary>
        public static string popTextInput()
        {
            string text = textInput.ToString();
            textInput.Clear();
            return text;
        }

        private static char? toCharacter(Keys key, bool shift, bool upper)
        {
            if (key >= Keys.A && key <= Keys.Z)
            {
                return upper ? (char)key : char.ToLower((char)key);
            }
            if (key >= Keys.D0 && key <= Keys.D9 && !shift)
            {
                return (char)key;
            }
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
            {
                return (char)('0' + (key - Keys.NumPad0));
            }

            switch (key)
            {
                case Keys.Space: return ' ';
                case Keys.OemPeriod: case Keys.Decimal: return '.';
                case Keys.OemComma: return ',';
                case Keys.OemMinus: return shift ? '_' : '-';
                case Keys.Subtract: return '-';
                case Keys.OemQuestion: case Keys.Divide: return '/';
                case Keys.OemPipe: case Keys.OemBackslash: return '\\';
                case Keys.OemSemicolon: return shift ? ':' : ';';
            }
            return null;
        }

        #endregion
    }

    #endregion
}
