/*
 * Static hub that creates, initializes, updates and draws all game managers and loads and saves
 * the options file. createAll must run before initAll, and both must run before update and draw,
 * because every manager reaches the others through these static fields. Options are read from XML
 * before any other manager is built, and applyOptions runs only after all of them are initialized.
 */
using System;
using LORDELOR.managers;
using System.Xml.Serialization;
using System.IO;
using LORDELOR.common;
using BrushwoodBuddies.lib.managers;

namespace BrushwoodBuddies.lib.managers {
    public class M
    {
        public static GameParameters Params;

        /// <summary>
        /// Casts the shared base options to the game's options type; it only works after createAll
        /// has stored an OptionsImpl.
        /// </summary>
        public static OptionsImpl Opts { get { return (OptionsImpl)Manager2D.Opts; } }
        public static InputManagerImpl Input;
        public static MapManagerImpl Map;
        public static PlayerManagerImpl Player;
        public static ScreenManagerImpl Screen;
        public static SoundManagerImpl Sound;
        public static GameStateManagerImpl Game;
        public static DebugManagerImpl Debug;
        public static GuiManagerImpl Gui;
        public static DrawManagerImpl Draw;
        public static ModdingManagerImpl Modding;
        public static SteamManagerImpl Steam;

        private M()
        { }

        /// <summary>
        /// Params comes first because loadOptions reads Params.GameTag, and the serializer must be
        /// set before loadOptions, which skips loading when it is null.
        /// </summary>
        public static void createAll()
        {
            Params = new GameParameters();
            Manager2D.Serializer = new XmlSerializer(typeof(OptionsImpl));
            Manager2D.Opts = loadOptions();
            Input = new InputManagerImpl();
            Map = new MapManagerImpl();
            Player = new PlayerManagerImpl();
            Screen = new ScreenManagerImpl();
            Sound = new SoundManagerImpl();
            Game = new GameStateManagerImpl();
            Debug = new DebugManagerImpl();
            Gui = new GuiManagerImpl();
            Draw = new DrawManagerImpl();
            Modding = new ModdingManagerImpl();
            Steam = new SteamManagerImpl();
        }

        /// <summary>
        /// Looks for settings in order: settings.xml in the working directory, then in the home
        /// folder for GameTag, then template_settings.xml. If none exists or loading is disabled,
        /// default options are returned.
        /// </summary>
        public static OptionsImpl loadOptions()
        {
            OptionsImpl opts = new OptionsImpl();
            if (LORDELOR.managers.Options.LoadOptions && Manager2D.Serializer != null)
            {
                string fileLocation = "settings.xml";
                if (!File.Exists(fileLocation))
                {
                    fileLocation = LORDELOR.managers.Options.getDefaultHomeFolder(Params.GameTag) + "settings.xml";
                }
                if (!File.Exists(fileLocation))
                {
                    fileLocation = "template_settings.xml";
                }
                if (File.Exists(fileLocation))
                {
                    opts = performLoadOptions(fileLocation);
                }
            }
            return opts;
        }

        /// <summary>
        /// An InvalidOperationException from the XML serializer, such as a malformed file, falls
        /// back to default options instead of failing.
        /// </summary>
        protected static OptionsImpl performLoadOptions(string path)
        {
            StreamReader reader = new StreamReader(path);
            OptionsImpl opts;
            try
            {
                opts = (OptionsImpl)Manager2D.Serializer.Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
                opts = new OptionsImpl();
            }
            reader.Close();
            return opts;
        }

        /// <summary>
        /// Writes to the working-directory settings.xml if it exists, otherwise to the home folder,
        /// creating that folder first. Any failure is appended to the debug text, not thrown.
        /// </summary>
        public static void saveOptions()
        {
            if (LORDELOR.managers.Options.SaveOptions && Manager2D.Serializer != null)
            {
                try
                {
                    string fileLocation = "settings.xml";
                    if (!File.Exists(fileLocation))
                    {
                        fileLocation = LORDELOR.managers.Options.getDefaultHomeFolder(Params.GameTag);
                        if (!string.IsNullOrEmpty(fileLocation) && !Directory.Exists(fileLocation)) { Directory.CreateDirectory(fileLocation); }
                        fileLocation += "settings.xml";
                    }
                    StreamWriter writer = new StreamWriter(fileLocation);
                    Manager2D.Serializer.Serialize(writer, Opts);
                    writer.Close();
                }
                catch (Exception ave)
                {
                    Manager2D.DebugManager.DebugText += ave.Message;
                }
            }
        }

        /// <summary>
        /// Steam, options and debug come first. applyOptions waits until every other manager, sound
        /// included, is initialized, and mods are set up last.
        /// </summary>
        public static void initAll(Game1 gameRef)
        {
            Steam.initialize();
            Manager2D.Opts.initialize();
            Debug.initialize();

            Screen.initialize();
            Draw.initialize(gameRef);
            Gui.initialize();
            Game.initialize();
            Map.initialize();
            Player.initialize();
            Input.initialize();

            Sound.initialize();

            Manager2D.Opts.applyOptions();
            Modding.initialize();
        }

        /// <summary>
        /// Game state updates before Input, so input in a tick acts on the state as it was already
        /// updated for that tick.
        /// </summary>
        public static void update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            Draw.update(gameTime);

            Screen.update(gameTime);
            Game.update(gameTime);
            Input.update(gameTime);
            Player.update(gameTime);
            Map.update(gameTime);
            Gui.update(gameTime);
            Sound.update(gameTime);
            Modding.update(gameTime);
            Steam.update(gameTime);
            Debug.update(gameTime);
        }

        /// <summary>
        /// Draw.draw runs after the map, GUI, debug and screen drawing calls, followed by mods and
        /// Steam.
        /// </summary>
        public static void draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            Player.draw(gameTime);
            Map.draw(gameTime);
            Gui.draw(gameTime);
            Debug.draw(gameTime);
            Screen.draw(gameTime);
            
            Draw.draw(gameTime);
            Modding.draw(gameTime);
            Steam.draw(gameTime);
        }
    }
}
