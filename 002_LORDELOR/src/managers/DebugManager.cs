using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using SDL2;


namespace LORDELOR.managers
{
    /** Class to manage debug information */
    public class DebugManager
    {
        public SpriteFont NormalFont
        {
            get { return Manager2D.DrawManager.Fonts.StandardFont; }
        }
        public bool ShowCollisionInformation;
        public bool ShowDebugText;
        public bool ShowCameraCoordinates;
        public bool ShowFps;

        public bool WriteLogToFile;
        public bool WriteCrashLog;

        public string DebugText;
        public Vector2 DebugTextPosition;

        public Texture2D DebugTexture;
        public Color DebugColor;

        private static float debugZ;
        public static float DebugZ
        {
            get { return debugZ; }
        }

        private int fps;
        public int Fps
        {
            get { return fps; }
        }
        private int fpsSecondCounter;
        private int frameCounter;

        private bool crashLogWritten;
        public int LogPointer;

        public string AdditionalCrashLogInfo = "";

        public DebugManager()
        {
            
        }
        public virtual void initialize()
        {
            ShowCollisionInformation = false;
            ShowDebugText = false;
            ShowFps = false;
            WriteLogToFile = false;

            this.DebugText = "";
            this.DebugTexture = new Texture2D(Game2D.graphics.GraphicsDevice, 1000, 1000);
            var data = new Color[DebugTexture.Width * DebugTexture.Height];
            for(int i=0;i<data.Length; i++)
            {
                data[i] = Color.White;
            }
            DebugTexture.SetData(data);
            this.DebugColor = Color.Yellow;
            DebugManager.debugZ = 1.0f;
            fps = 0;
            fpsSecondCounter = 0;
            frameCounter = 0;

            DebugTextPosition = new Vector2(20, 20);
            LogPointer = 0;
        }

        public virtual void onExit(GameTime gameTime)
        {
            
        }


        public virtual void update(GameTime gameTime)
        {
            fpsSecondCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            while (fpsSecondCounter >= 1000)
            {
                fpsSecondCounter -= 1000;
                fps = frameCounter;
                frameCounter = 0;
            }
        }

        public virtual void draw(GameTime gameTime)
        {
            frameCounter++;
            if (ShowDebugText)
            {
                Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.StandardFont, DebugText, DebugTextPosition, Color.Yellow, Manager2D.DrawManager.DebugLayer);
            }

            if (ShowFps)
                Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.StandardFont, "fps: " + fps, new Vector2(20, 40), Color.White, Manager2D.DrawManager.DebugLayer);

            
        }

        /** Writes a log file in writeable folder
         * @param text: text to write
         */
        public virtual void writeLog(string text)
        {
            string writeableFolderPath = Manager2D.Opts.getOrCreateUserDataPath("crashlogs");
            if (!Directory.Exists(writeableFolderPath))
            {
                Directory.CreateDirectory(writeableFolderPath);
            }

            string path = writeableFolderPath + "log_" + getCurrentTimeAsString() + "_" + UtilFormat.toString(LogPointer) + ".txt";
            LogPointer++;
            StreamWriter writer = new StreamWriter(path);
            writer.Write(text);
            writer.Close();
        }

        /**
         * Writes a crashlog
         */
        public virtual void writeCrashLog(Exception e)
        {
            if (!crashLogWritten)
            {
                //Save error in file
                StackFrame frame = new StackTrace(e, true).GetFrame(0);
                string error = SDL.SDL_GetError() + "\r\n"
                    + "\r\n" + e  + "\r\n" + "... in line " + UtilFormat.toString(frame.GetFileLineNumber()) + ":" + UtilFormat.toString(frame.GetFileColumnNumber());
                if (AdditionalCrashLogInfo != "")
                {
                    error += "\r\n" + AdditionalCrashLogInfo;
                }

                string writeableFolderPath = Manager2D.Opts.getOrCreateUserDataPath("crashlogs");
                if (!Directory.Exists(writeableFolderPath))
                {
                    Directory.CreateDirectory(writeableFolderPath);
                }

                string path = writeableFolderPath + "crashlog_" + getCurrentTimeAsString() + ".txt";
                StreamWriter writer = new StreamWriter(path);
                writer.Write(error);
                writer.Close();
                crashLogWritten = true;
                //Exit the game
                Game2D.Instance.Exit();
            }
        }
        private string getCurrentTimeAsString()
        {
            return DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second + "_" + DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year;
        }
    }
}
