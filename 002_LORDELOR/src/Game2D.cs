using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System;
using System.Globalization;
using LORDELOR.common;

namespace LORDELOR
{
    /**
     * Main 2d game engine class
     */
    #region Game2D
    public class Game2D : Game
    {
        public class GameVersion
        {
            public int Main, Balancing, Minor;

            protected GameVersion() { }
            public GameVersion(int main, int balancing, int minor)
            {
                this.Main = main;
                this.Balancing = balancing;
                this.Minor = minor;
            }

            /** Converts this game version into number and concatenated string */
            public override string ToString()
            {
                return Main + "." + Balancing + "." + Minor;
            }

            /** Checks whether this version equals the specified version (main, balancing, minor)
             * @param main: first set number
             * @param balancing: second set number
             * @param minor: third set number
             */
            public bool equals(int main, int balancing, int minor)
            {
                return (this.Main == main) && (this.Balancing == balancing) && (this.Minor == minor);
            }
            public bool isEarlierThan(int main, int balancing, int minor)
            {
                return (this.Main < main) ||
                       (this.Main == main && this.Balancing < balancing) ||
                       (this.Main == main && this.Balancing == balancing && this.Minor < minor);
            }
            public bool isLaterOrEqual(int main, int balancing, int minor)
            {
                return !isEarlierThan(main, balancing, minor);
            }

            /** Compares this version to a specified version.
             * @param version: the version to compare
             * @return -1 if this version is earlier than the specified one, 0 if the versions
             * are identical and 1 if this version is later than the specified one
             */
            public int compareTo(GameVersion version)
            {
                if (this.Main == version.Main && this.Balancing == version.Balancing && this.Minor == version.Minor)
                {
                    return 0;
                }
                else if (this.Main < version.Main ||
                  (this.Main == version.Main && this.Balancing < version.Balancing) ||
                  (this.Main == version.Main && this.Balancing == version.Balancing && this.Minor < version.Minor))
                {
                    return -1;
                }
                else
                {
                    // It's later if it's neither earlier nor identical
                    return 1;
                }
            }

            /** Clones this version */
            public GameVersion clone()
            {
                return new GameVersion(this.Main, this.Balancing, this.Minor);
            }
        }

        /** Current culture for this game, uses dots as a delimitter instead
         * of commas, since that's not guaranteed in some languages.
         */
        public static CultureInfo CultureInf;

        /** Graphics client instance */
        public static GraphicsDeviceManager graphics;
        /** Graphics content instance for this game */
        public static ContentManager content;
        /** Instance of this game */
        public static Game2D Instance;
        /** Asset name of currently static cursor */
        public static string CurrentCursorAssetName;
        public static GameTime CurrentGameTime;

        /** Amount of milliseconds between game ticks. Is simply the target elapsed time. */
        private static int timeBetweenTicks;
        public static int TimeBetweenTicks { get => timeBetweenTicks;}
        /** Whether the game should exit on the next update */
        public static bool DoExit;

        /** Inits all main stuff */
        protected void init(ContentManager contentRef)
        {
            //Culture info for application
            CultureInf = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            CultureInf.NumberFormat.CurrencyDecimalSeparator = ".";

            content = contentRef;

            //Initialize graphics
            graphics = new GraphicsDeviceManager(this);
            content.RootDirectory = "Content";
            UtilRandom.initialize();

            Instance = this;

            DoExit = false;
            timeBetweenTicks = (int)TargetElapsedTime.TotalMilliseconds;
            
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }
        /** If you want to use a self-drawn custom hardware cursor, set it using this function
         * @param useHardwareCursor: use the hardware cursor?
         * @param assetName: the asset name of the cursor. Do not include the extension BMP, it will be added automatically. e.g. "cursor"
         * @param offset: offset of the mouse cursor point
         */
        public void initializeHardwareCursor(bool useHardWareCursor, string assetName, Vector2 offset)
        {
            if (useHardWareCursor)
            {
                CurrentCursorAssetName = assetName;
                IntPtr cursorPtr = SDL2.SDL.SDL_CreateColorCursor(SDL2.SDL_image.IMG_Load(assetName + ".bmp"), (int)offset.X, (int)offset.Y);
                SDL2.SDL.SDL_SetCursor(cursorPtr);
                IsMouseVisible = true;
            }
            else
                IsMouseVisible = false;
        }

        /** Updates the game and exits once requested. */
        protected override void Update(GameTime gameTime)
        {
            if (DoExit)
            {
                Exit();
                return;
            }
            CurrentGameTime = gameTime;

            base.Update(gameTime);
        }

        /** Called once when this game is about to exit. Window was closed. */
        protected override void OnExiting(object sender, EventArgs args)
        {
            base.OnExiting(sender, args);
            Manager2D.onExit(CurrentGameTime);
        }
    }
    #endregion
}
