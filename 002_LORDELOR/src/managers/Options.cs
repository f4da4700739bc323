/*
 * Holds the user's settings as public fields for XmlSerializer, with runtime-only values marked
 * XmlIgnore. validateOptions() replaces the -1 placeholders for language, resolution and data
 * folder with values from Steam, the desktop or the platform, and passes numeric settings through
 * UtilMath.force with fixed bounds. applyOptions() then pushes the volume and mute settings to the
 * sound manager, and the path methods build the per-user storage folders.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SDL2;
using Steamworks;

using LORDELOR.managers.gui.localization;
using LORDELOR.common;

using Microsoft.Xna.Framework;

namespace LORDELOR.managers
{
	public class Options
	{
		// ################################  Fields  ################################
		[XmlIgnore] public static bool LoadOptions = true;
		[XmlIgnore] public static bool SaveOptions = true;

		[XmlIgnore] private string gameTag;

		public string Language = "English";

		[XmlIgnore] public string LanguageCode { get { return UtilText.toLower(Language.ToString()); } }

		/// <summary>
		/// A value of -1 in either resolution field means the desktop size, resolved in
		/// validateOptions().
		/// </summary>
		public float ResolutionX = 1600;
		public bool FullScreen = false;
		public float ResolutionY = 900;
		public bool VSync = true;
		public bool UseHardwareCursor = true;
		public bool Steam = false;

		public bool SkipSplashScreen = false;

		public bool GamepadEnabled = false;
		public float GamepadThumbstickZone = 0.1f;
		public float GamepadTriggerZone = 0.1f;

		public bool Epileptic = false;

		public bool MuteMusic = false;
		public bool MuteSoundEffects = false;
		public bool MuteAmbient = false;
		public float VolumeMusic = 0.4f;
		public float VolumeSound = 0.3f;
		public float VolumeAmbient = 0.3f;

		public int MaximalParticleCount = 500;

		/// <summary>
		/// -1 means no folder chosen; validateOptions() replaces it with the platform default from
		/// getDefaultHomeFolder().
		/// </summary>
		public string UserDataFolderPath = "-1";

		private int minResolutionX, minResolutionY;


		// ################################  Constructors  ################################
		public Options(string gameTag, int minResolutionX, int minResolutionY)
		{
			this.gameTag = gameTag;
			this.minResolutionX = minResolutionX;
			this.minResolutionY = minResolutionY;
		}

		// ###########################  Public  Methods  ##########################
		public virtual void initialize()
		{
			validateOptions();
		}

		public virtual void applyOptions()
		{
			Manager2D.SoundManager.setVolumeOfMusic(VolumeMusic);
			Manager2D.SoundManager.setVolumeOfSounds(VolumeSound);
			Manager2D.SoundManager.setVolumeOfAmbient(VolumeAmbient);

			Manager2D.SoundManager.muteMusic(MuteMusic);
			Manager2D.SoundManager.muteSounds(MuteSoundEffects);
			Manager2D.SoundManager.muteAmbient(MuteAmbient);
		}

		public virtual void validateOptions()
		{
			///Choose the users current language if no one is set!
			if (Language == "-1")
            {
				if (Manager2D.SteamManager != null && Manager2D.SteamManager.IsActive)
                {
					// Steam's language name is used only when Steam is active; an empty answer
					// falls back to English, otherwise it goes through
					// UtilText.toUpperFirstLetter.
					Language = SteamApps.GetCurrentGameLanguage();
					if (Language.Length==0)
                    { Language = "English"; }
					else
                    { Language = UtilText.toUpperFirstLetter(Language); }
                }
				else
					{ Language = "English"; }
			}

			///Set a default language if no one is set!
			if (Language == null || Language == "")
			{ Language = "English"; }

			///When no custom resolution has to be set take the current desktop resolution for visual matchiness
			if (ResolutionX == -1)
			{ ResolutionX = ScreenManager.DeviceWidth; }
			if (ResolutionY == -1)
			{ ResolutionY = ScreenManager.DeviceHeight; }

			// Each setting passes through UtilMath.force with a lower and an upper bound:
			// resolutions from the constructor minimum to 16000, volumes and dead zones 0 to 1,
			// particles 0 to 100000.
			ResolutionX = UtilMath.force(ResolutionX, minResolutionX, 16000);
			ResolutionY = UtilMath.force(ResolutionY, minResolutionY, 16000);
			VolumeMusic = UtilMath.force(VolumeMusic, 0, 1);
			VolumeSound = UtilMath.force(VolumeSound, 0, 1);
			VolumeAmbient = UtilMath.force(VolumeAmbient, 0, 1);
			MaximalParticleCount = UtilMath.force(MaximalParticleCount, 0, 100000);
			GamepadThumbstickZone = UtilMath.force(GamepadThumbstickZone, 0, 1);
			GamepadTriggerZone = UtilMath.force(GamepadTriggerZone, 0, 1);

			if (UserDataFolderPath == "-1")
			{
				UserDataFolderPath = Options.getDefaultHomeFolder(gameTag); 
			}
		}
		
		/// <summary>
		/// Gets the location of the user-generated stuff folder on the current platform
		/// </summary>
		/// <returns>The location of the user folder</returns>
		/// <param name="gameTag"> Game tag. </param>
		public static string getDefaultHomeFolder(string gameTag)
		{
			string result = ".";

			// The SDL platform name picks the base folder; any other platform, or a missing HOME
			// on Mac or Linux, leaves ".". Example: Linux, XDG_DATA_HOME unset, HOME=/home/u and
			// tag Game give /home/u/.local/share/Game/.
			string plat = SDL.SDL_GetPlatform();
			if(plat == "Windows")
			{
				result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), gameTag);
			}
			else if(plat == "Mac OS X")
			{
				string home = Environment.GetEnvironmentVariable("HOME");
				if(!string.IsNullOrEmpty(home))
				{
					home += "/Library/Application Support";
					result = Path.Combine(home, gameTag);
				}
			}
			else if(plat == "Linux")
			{
				string data_home = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
				if(string.IsNullOrEmpty(data_home))
				{
					// $XDG_DATA_HOME is not set, fallback
					data_home = Environment.GetEnvironmentVariable("HOME");
					if(!string.IsNullOrEmpty(data_home))
					{
						data_home += "/.local/share";
						result = Path.Combine(data_home, gameTag);
					}
				}
				else
				{
					result = Path.Combine(data_home, gameTag);
				}
			}

			// The result always ends with a separator so callers can append names directly; "."
			// becomes "./" on Linux.
			if(!result.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				result += Path.DirectorySeparatorChar;
			}

			return result;
		}

		public virtual void onExit(GameTime gameTime)
		{ }

		public string getOrCreateUserDataPath(string identifier)
		{
			// Joins UserDataFolderPath, a separator if missing, the identifier and a final
			// separator, then creates the directory if absent; folder /data and identifier saves
			// give /data/saves/.
			string path = UserDataFolderPath;
			if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) { path += Path.DirectorySeparatorChar; }
			path += identifier + Path.DirectorySeparatorChar;
			if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
			return path;
		}
	}
}
