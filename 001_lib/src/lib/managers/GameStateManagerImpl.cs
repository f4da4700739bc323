/*
 * Runs the game's top-level state: it creates the gameplay handlers, loads and saves the player
 * profile and per-scenario game state through hashed files, switches between main menu and playing
 * modes, and owns a session's seeded random generators. initialize only flags MainMenu mode. The
 * next update, when every handler exists, shows the menu, starts a session with scenario index 0
 * and checks once for an update. Fresh and loaded sessions both pass through performSessionStart,
 * which rebuilds all generators from State.Seed, so equal seeds give equal sequences. Saving is
 * skipped while the board is traveling.
 */
using System;
using System.Collections.Generic;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.common;
using LORDELOR.common.io;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{

	public class GameStateManagerImpl : GameStateManager
	{


		/// <summary>
		/// Selects which generator getRandomGenerator returns.
		/// </summary>
		public enum RandomGeneratorType
		{
			Main,
			Scenario,
			Craft,
			Explore,
			ExploreItemsPerTileType
		}

		/// <summary>
		/// Each map pairs an enum member's upper-cased name with its integer value; all four are
		/// filled at the end of initialize.
		/// </summary>
		public BiDictionary<string, int> EnvironmentMap;
		public BiDictionary<string, int> TileMap;
		public BiDictionary<string, int> ItemMap;
		public BiDictionary<string, int> CreatureMap;

		public VersionManager Version;
		public bool HasCheckedForNewUpdate = false;

		public enum GameMode { MainMenu, Playing };
		public GameMode Mode;
		public bool IsModeStarting = false;
		public bool IsLoading = false;

		public GameEventHandler Events;
		public RecipeHandler Recipes;

		public TileHandler Tiles;
		public ItemHandler Items;
		public ScenarioHandler Scenarios;

		public PlayerProfile Player;

		public GameState State;
		
		public Random RngMain;
		public Random RngScenario;
		public Random RngCraft;
		public Random RngExplore;
		/// <summary>
		/// One generator per tile, sized by M.Game.Tiles.TotalTileCount in performSessionStart.
		/// </summary>
		public Random[] RngExploreItemsPerTileType;

		public HashedFile<PlayerProfile> PlayerProfileFile;
		public HashedFile<GameState> GameStateFile;



		public override void initialize()
		{
			base.initialize();

			Version = new VersionManager();
			HasCheckedForNewUpdate = false;


			if (M.Gui.Intro != null)
				M.Gui.Intro.activate();

			IsLoading = false;

			// Only sets Mode and IsModeStarting; the menu and first session start in update, after
			// the handlers created below exist.
			changeMode(GameMode.MainMenu);

			Events = new GameEventHandler();

			Tiles = new TileHandler();
			Items = new ItemHandler();
			Scenarios = new ScenarioHandler();
			Recipes = new RecipeHandler();

			// Replaced by loadProfile below, which needs PlayerProfileFile to exist first.
			Player = new PlayerProfile();
			PlayerProfileFile = new HashedFile<PlayerProfile>("PROFILE_HASH_KEY_PLACEHOLDER", M.Params.LoadFilesHashed, M.Params.SaveFilesHashed,
					M.Opts.getOrCreateUserDataPath("profiles"), new string[] { "profile" });
			GameStateFile = new HashedFile<GameState>("SAVEGAME_HASH_KEY_PLACEHOLDER", M.Params.LoadFilesHashed, M.Params.SaveFilesHashed,
					M.Opts.getOrCreateUserDataPath("savegames"), new string[] { "savegame" });
			loadProfile();

			EnvironmentMap = new BiDictionary<string, int>();
			foreach (TileBoard.EnvironmentType e in TileBoard.EnvironmentTypes)
				EnvironmentMap.add(UtilText.toUpper(e.ToString()), (int)e);

			TileMap = new BiDictionary<string, int>();
			foreach (TileHandler.TileType v in TileHandler.TileTypes)
				TileMap.add(UtilText.toUpper(v.ToString()), (int)v);

			ItemMap = new BiDictionary<string, int>();
			foreach (ItemHandler.ItemType u in ItemHandler.ItemTypes)
				ItemMap.add(UtilText.toUpper(u.ToString()), (int)u);

			CreatureMap = new BiDictionary<string, int>();
			foreach (CreatureHandler.CreatureType c in CreatureHandler.CreatureTypes)
				CreatureMap.add(UtilText.toUpper(c.ToString()), (int)c);

		}

		public void resetPlayerProfile()
		{
			Player = null;

			// Overwrites the stored profile at once with a freshly created one.
			Player = new PlayerProfile();
			Player.notifyCreation();
			saveProfile();
		}

		public void resetModDataOfPlayerProfile(LORDELOR.managers.modding.Mod mod)
		{
			foreach (Scenario scenario in M.Game.Scenarios.Scenarios)
				if (scenario.IsModded && scenario.ModIdentifier == mod.Identifier && scenario.Identifier != M.Params.DefaultDiscoveredItemsContainerIdentifier)
				{
					Player.resetDiscoveredItems(scenario.Identifier);
					Player.SolvedModdedScenarios.Remove(scenario.Identifier);
					saveProfile();
				}
		}

		public void load(string saveGameIdentifier) {
			loadProfile();
			loadSaveGame(saveGameIdentifier);
		}

		public void save()
		{
			saveProfile();
			saveSaveGame();
		}

		public void loadProfile()
		{
			Player = PlayerProfileFile.load(M.Params.PlayerIdentifier);
			// A missing profile (load returns null) yields a new profile marked by notifyCreation;
			// a loaded one gets notifyLoad instead.
			if (Player == null)
			{
				Player = new PlayerProfile();
				Player.notifyCreation();
			} else Player.notifyLoad();
		}

		public void saveProfile()
		{
			Player.prepareBeforeSave();
			PlayerProfileFile.save(Player, M.Params.PlayerIdentifier);

			M.Gui.StatusSymbol.notifySave();
		}

		public void loadSaveGame(string identifier)
		{
			// Stays true while the stored state is prepared and the session and board-creation
			// events fire.
			IsLoading = true;

			State = GameStateFile.load(identifier);

			if (State != null)
			{
				State.prepareAfterLoading();

				performSessionStart();

				Events.notifyBaseEvent(GameEventHandler.GameEventType.BoardCreation);
				State.Board.unselectAllTiles();
			}
			else // start game if no game state can be loaded
			{
				// Cleared before startGameSession so the new session does not run as a load; the
				// identifier is looked up as a scenario and its TypeIndex starts the session.
				IsLoading = false;
				startGameSession(M.Game.Scenarios.getByIdentifier(identifier).TypeIndex);
			}

			IsLoading = false;
		}

		public void saveSaveGame()
		{
			// Writes nothing when the scenario forbids saving or the board is traveling; the file
			// key is the current scenario's identifier, the same key loadSaveGame reads.
			if (State.Scenario.IsSavingAllowed && isSavingSaveGameAllowed())
			{
				State.prepareBeforeSaving();
				GameStateFile.save(State, M.Game.State.Scenario.Identifier);
				M.Gui.StatusSymbol.notifySave();
			}
		}

		public GameState tempLoadSaveGame()
		{
			// Reads the Campaign1 save into a separate object without touching State, the
			// generators or events; returns null when no save exists.
			GameState tempState = GameStateFile.load(M.Game.Scenarios.Scenarios[(int)ScenarioHandler.ScenarioType.Campaign1].Identifier);
			if (tempState != null)
			{
				tempState.prepareAfterLoading();
			} 

			return tempState;
		}


		public void changeMode(GameMode mode)
		{
			Mode = mode;
			IsModeStarting = true;
		}

		public override void update(GameTime gameTime)
		{
			base.update(gameTime);

			// Elapsed milliseconds are truncated to an int before dividing, so a 16.7 ms frame
			// adds 0.016 seconds.
			if (Player != null) Player.TimeOverall += (int)gameTime.ElapsedGameTime.TotalMilliseconds / 1000f;

			switch (Mode)
			{

				case GameMode.MainMenu:
					// Runs once per entry into MainMenu, starting a new session with scenario
					// index 0 each time.
					if (IsModeStarting)
					{
						M.Gui.MainMenu.show();

						startGameSession(0);

						IsModeStarting = false;


						if (!HasCheckedForNewUpdate)
						{
							HasCheckedForNewUpdate = true;
							Version.checkForUpdate();
						}

					}
					break;

				case GameMode.Playing:
					// Needs a session: State is null until startGameSession or loadSaveGame has
					// run.
					State.update(gameTime);
					break;

			}

		}


		public void startGameSession(int scenarioIndex)
		{
			State = new GameState(scenarioIndex);
			performSessionStart();

			// Moves to board 1 and saves the profile before SessionNew is announced.
			State.changeBoard(1, false);
			M.Game.saveProfile();

			Events.notifyBaseEvent(GameEventHandler.GameEventType.SessionNew);
		}

		private void performSessionStart()
		{
			// create all seeds
			RngMain = new Random(State.Seed);
			// Order matters: Scenario, Craft and Explore take RngMain's first three values in that
			// order, and each per-tile generator takes the next value from RngExplore; adding or
			// reordering a draw shifts every later seed for the same State.Seed.
			RngScenario = new Random(RngMain.Next());
			RngCraft = new Random(RngMain.Next());
			RngExplore = new Random(RngMain.Next());
			RngExploreItemsPerTileType = new Random[M.Game.Tiles.TotalTileCount];
			for (int i = 0; i < RngExploreItemsPerTileType.Length; i++)
				RngExploreItemsPerTileType[i] = new Random(RngExplore.Next());

			Events.notifyBaseEvent(GameEventHandler.GameEventType.SessionStart);
		}

		public Random getRandomGenerator(RandomGeneratorType generator, int dataIndex)
		{
			switch (generator)
			{
				case RandomGeneratorType.Main:
					return RngMain;

				case RandomGeneratorType.Scenario:
					return RngScenario;

				case RandomGeneratorType.Craft:
					return RngCraft;

				case RandomGeneratorType.Explore:
					return RngExplore;

				case RandomGeneratorType.ExploreItemsPerTileType:
					// dataIndex is read only here and must be below TotalTileCount, otherwise the
					// array access throws.
					return RngExploreItemsPerTileType[dataIndex];
			}

			// Reached only for an integer cast to the enum that names no member.
			return null;
		}

		public bool isSavingSaveGameAllowed()
		{
			return !State.Board.IsInTravelingMode;
		}

	}

}
