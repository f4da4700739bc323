using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

// the engine and the game keep their managers in static fields: tests run one after the other
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrushwoodBuddies.Tests
{
    /// <summary>
    /// Starts the one Game1 of the test run as Program.Main does (in a window: DISPLAY must name an X server,
    /// .ci/run starts Xvfb), with its user data in a folder of its own, and runs frames of it.
    /// </summary>
    public static class GameRun
    {
        public static readonly string UserData = Directory.CreateTempSubdirectory("bb_userdata").FullName;
        private static Game1 game;
        private static LORDELOR.managers.Options options;

        /// <summary>The game mode and whether the main menu was active after the game's first 30 frames.</summary>
        public static lib.managers.GameStateManagerImpl.GameMode FirstMode;
        public static bool FirstMainMenuActive;
        /// <summary>Whether Manager2D held the game's own GUI, draw and input managers after the game's first frame.</summary>
        public static bool FirstManagersJoined;

        public static Game1 Game
        {
            get
            {
                if (game == null)
                {
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", UserData);
                    Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
                    Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                    game = new Game1();
                    game.RunOneFrame();
                    FirstManagersJoined = LORDELOR.managers.Manager2D.GuiManager == lib.managers.M.Gui
                        && LORDELOR.managers.Manager2D.DrawManager == lib.managers.M.Draw && LORDELOR.managers.Manager2D.InputManager == lib.managers.M.Input;
                    options = LORDELOR.managers.Manager2D.Opts;
                    frames(30);
                    FirstMode = lib.managers.M.Game.Mode;
                    FirstMainMenuActive = lib.managers.M.Gui.MainMenu.IsActive;
                }
                join();
                return game;
            }
        }

        /// <summary>
        /// Joins the game's own managers and options again (as Game1.LoadContent does), in case an engine test
        /// left stand-ins of its own in Manager2D.
        /// </summary>
        public static void join()
        {
            LORDELOR.managers.Manager2D.intialize(lib.managers.M.Input, lib.managers.M.Map, lib.managers.M.Player,
                lib.managers.M.Screen, lib.managers.M.Sound, lib.managers.M.Game, lib.managers.M.Debug,
                lib.managers.M.Gui, lib.managers.M.Draw, lib.managers.M.Modding, lib.managers.M.Steam);
            LORDELOR.managers.Manager2D.Opts = options;
        }

        /// <summary>Runs the given number of frames (update and draw), as the game loop does.</summary>
        public static void frames(int count)
        {
            _ = Game;
            for (int i = 0; i < count; i++)
                game.RunOneFrame();
        }

        /// <summary>The buttons SDL reports as held while a click is fed (1: the left one).</summary>
        public static int MouseButtons;

        /// <summary>
        /// Clicks the left mouse button at a position in the window as a player does: MonoGame's Mouse.GetState reads the
        /// pointer and buttons from SDL, which is answered here for a few frames (pointer there, button held, released).
        /// </summary>
        public static void click(Vector2 position)
        {
            _ = Game;
            FieldInfo sdlState = typeof(Game).Assembly.GetType("Sdl+Mouse").GetField("GetGlobalState");
            object sdl = sdlState.GetValue(null);
            Rectangle window = game.Window.ClientBounds;
            ParameterExpression x = Expression.Parameter(typeof(int).MakeByRefType()), y = Expression.Parameter(typeof(int).MakeByRefType());
            sdlState.SetValue(null, Expression.Lambda(sdlState.FieldType, Expression.Block(
                Expression.Assign(x, Expression.Constant(window.X + (int)position.X)),
                Expression.Assign(y, Expression.Constant(window.Y + (int)position.Y)),
                Expression.Convert(Expression.Field(null, typeof(GameRun).GetField(nameof(MouseButtons))), sdlState.FieldType.GetMethod("Invoke").ReturnType)), x, y).Compile());
            MouseButtons = 0;
            frames(3);
            MouseButtons = 1;
            frames(5);
            MouseButtons = 0;
            frames(1);
            sdlState.SetValue(null, sdl);
        }

        /// <summary>The crash logs the game wrote (Game1 catches every exception of a frame into one).</summary>
        public static string[] CrashLogs
        {
            get
            {
                string folder = Path.Combine(UserData, "BrushwoodBuddies", "crashlogs");
                return Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            }
        }
    }
}
