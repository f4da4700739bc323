using System.Xml.Serialization;

using LORDELOR.managers.gui.text;
using LORDELOR.managers.gui.localization;

using LORDELOR.common;
using LORDELOR;

using Microsoft.Xna.Framework;

using Steamworks;

namespace LORDELOR.managers
{
	/// <summary>
	/// Provides access to all managers of the game.
	/// </summary>
	public class Manager2D
	{
		// ################################  Static Fields  ################################
		public static InputManager			InputManager;
		public static MapManager			MapManager;
		public static PlayerManager			PlayerManager;
		public static ScreenManager			ScreenManager;
		public static SoundManager			SoundManager;
		public static GameStateManager		GameStateManager;
		public static DebugManager			DebugManager;
		public static GuiManager			GuiManager;
		public static DrawManager			DrawManager;
		public static ModdingManager		ModdingManager;
		public static TokenManager			TokenManager;
		public static SteamManager			SteamManager;

		public static Options				Opts;

		public static XmlSerializer			Serializer;


		// ################################  Constructors  ################################
		private Manager2D() { }


		// ###########################  Public  Methods  ##########################
		/// <summary>
		/// Initializes all Managers.
		/// </summary>
		/// <param name="inputMan"> The InputManager. </param>
		/// <param name="mapMan"> The MapManager (map). </param>
		/// <param name="playerMan"> The PlayerManager. </param>
		/// <param name="screenMan"> The ScreenManager. </param>
		/// <param name="soundMan"> The SoundManager. </param>
		/// <param name="gameStateMan"> The GameStateManager. </param>
		/// <param name="debugMan"> The DebugManager. </param>
		/// <param name="guiMan"> The GuiManager. </param>
		/// <param name="drawMan"> The DrawManager. </param>
		/// <param name="modMan"> The ModdingManager. </param>
		public static void intialize(InputManager inputMan, MapManager mapMan, PlayerManager playerMan, ScreenManager screenMan, SoundManager soundMan, GameStateManager gameStateMan, DebugManager debugMan, GuiManager guiMan, DrawManager drawMan, ModdingManager modMan, SteamManager steam=null)
		{
			InputManager = inputMan;
			MapManager = mapMan;
			PlayerManager = playerMan;
			ScreenManager = screenMan;
			SoundManager = soundMan;
			GameStateManager = gameStateMan;
			DebugManager = debugMan;
			GuiManager = guiMan;
			DrawManager = drawMan;
			ModdingManager = modMan;
			SteamManager = steam;
		}

		public static void onExit(GameTime gameTime)
		{
			DrawManager.onExit(gameTime);
			ScreenManager.onExit(gameTime);
			SoundManager.onExit(gameTime);
			InputManager.onExit(gameTime);
			GuiManager.onExit(gameTime);
			PlayerManager.onExit(gameTime);
			MapManager.onExit(gameTime);
			GameStateManager.onExit(gameTime);
			if (ModdingManager != null)
			{
				ModdingManager.onExit(gameTime);
			}
			if (SteamManager != null)
				SteamManager.onExit(gameTime);
			DebugManager.onExit(gameTime);
			Opts.onExit(gameTime);
		}
	}
}
