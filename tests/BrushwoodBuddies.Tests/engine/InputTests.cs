using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class InputTests : IDisposable
    {
        private static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(25));

        /// <summary>Sets the keys MonoGame's keyboard reports as down (as its window does) and lets the handler read them.</summary>
        internal static void press(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys.ToList() });
            KeyboardHandler.update(frame);
        }

        private static List<bool> holdFrames(Keys key, int frames, PlayerInput input)
        {
            List<bool> activity = new List<bool>();
            for (int i = 0; i < frames; i++)
            {
                press(key);
                input.update(frame);
                activity.Add(input.IsActive);
            }
            return activity;
        }

        /// <summary>Lets go of the keys: MonoGame's keyboard is the one the shared game reads.</summary>
        public void Dispose()
        {
            press();
        }

        [Fact]
        public void keyPressIsActiveOnceWithPressLockAndEveryFrameWithout()
        {
            KeyboardHandler.initialize();
            press();
            PlayerInput locked = new PlayerInput("locked", 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Space), null, null, null, null);
            PlayerInput free = new PlayerInput("free", 0, new InputKeyboard(PlayerInput.UsePressLock.DoesNotUsePressLock, Keys.Space), null, null, null, null);

            Assert.Equal(new[] { true, false, false }, holdFrames(Keys.Space, 3, locked));
            Assert.Equal(new[] { true, true, true }, holdFrames(Keys.Space, 3, free));
        }

        [Fact]
        public void heldKeyRepeatsAfterTheDelay()
        {
            KeyboardHandler.initialize();
            press();
            PlayerInput input = new PlayerInput("menu_down", 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Down), null, null, null, new InputModificatorDelayedRepetition(100, 50), true);

            // 25 ms frames: the press, then the delay of 100 ms, then every 50 ms
            Assert.Equal(new[] { true, false, false, false, true, false, true, false, true }, holdFrames(Keys.Down, 9, input));
        }

        [Fact]
        public void typedCharactersReachTextEntry()
        {
            KeyboardHandler.initialize();
            press();
            KeyboardHandler.startTextInputListening();
            press(Keys.LeftShift, Keys.H);
            press(Keys.I);
            press(Keys.I, Keys.D2);
            Assert.Equal("Hi2", KeyboardHandler.popTextInput());
            Assert.Equal("", KeyboardHandler.popTextInput());
        }
    }
}
