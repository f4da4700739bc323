/*
 * Holds the game's tunable values as public instance fields with initial values. These cover
 * identification and leaderboard switches, save-file hashing flags, glitch-beam timing and item
 * list, scoring factors, interface layout, creature, story and tile timings, decoration densities,
 * ambient creature counts and music pauses. Other managers read them through M.Params:
 * GameStateManagerImpl passes the hashing flags and player identifier to its profile and savegame
 * files, and GuiManagerImpl hands HardwareCursorOffset to the base GUI setup. The only computation
 * is in the getters, which blend Min/Max pairs by M.Screen.ResolutionTrimFactor. Because the
 * fields are mutable, a change made at runtime is seen by every later reader.
 */
using System.Collections.Generic;
using LORDELOR;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{

	public class GameParameters
	{


		public string GameTag = "BrushwoodBuddies";
		public Game2D.GameVersion Version = new Game2D.GameVersion(1, 1, 5);
		public int LeaderboardVersion = 1;
		public bool IsDemo = false;
		public bool DevVersion = false;
		public bool TrailerVersion = false;
		public bool CheckLeaderboardsLocal = false;

		/// <summary>
		/// Read by GameStateManagerImpl.initialize when it builds both HashedFile instances, so
		/// profile and savegame files share these two switches; loading and saving are set
		/// separately and may differ.
		/// </summary>
		public bool LoadFilesHashed = true;
		public bool SaveFilesHashed = true;
		/// <summary>
		/// Key under which the single player profile is both loaded and saved by
		/// GameStateManagerImpl.
		/// </summary>
		public string PlayerIdentifier = "player";
		/// <summary>
		/// Scenarios whose identifier equals this string are skipped by
		/// resetModDataOfPlayerProfile, so their discovered items and solved mark survive a mod
		/// reset.
		/// </summary>
		public string DefaultDiscoveredItemsContainerIdentifier = "default_";

		public int MaxHearts = 4;

		public int GlitchBeamTime = 6000;
		public int GlitchBeamInterval = 30000;
		/// <summary>
		/// Holds 41 distinct item type values; order and membership are plain data and nothing here
		/// checks them for duplicates.
		/// </summary>
		public List<int> GlitchBeamItemTypes = new List<int> { 12, 30, 65, 88, 71, 128, 112, 31, 78, 86, 40, 57, 3, 20, 127, 75, 76, 
			29, 70, 2, 35, 25, 8, 36, 9, 32, 107, 18, 77, 16, 1, 99, 4, 5, 81, 73, 74, 7, 6, 26, 87 };
		
		public float IngredientScoreFactor = 1.5f;
		/// <summary>
		/// Five ascending entries, so any reader indexing it must stay within 0 to 4.
		/// </summary>
		public int[] IngredientCountScore = new int[] { 0, 100, 400, 2000, 10000 };

		public float SampleWeightChangeFactor = 0.5f;


		public Vector2 HardwareCursorOffset = new Vector2(5, 0);

		public Vector2 IngameButtonOffsetMin = new Vector2(80, -110);
		public Vector2 IngameButtonOffsetMax = new Vector2(150, -190);
		public float IngameButtonScaleMin = 0.6f;
		public float IngameButtonScaleMax = 1f;
		public float ItemOutcomeButtonOffsetYMin = 78f;
		public float ItemOutcomeButtonOffsetYMax = 130f;
		public float ItemOutcomeButtonGapMin = 15f;
		public float ItemOutcomeButtonGapMax = 20f;
		public int ItemOutcomeButtonSize = 70;
		public float ItemOutcomeScaleMin = 0.75f;
		public float ItemOutcomeScaleMax = 1f;
		public int CraftingButtonJitteringCooldown = 1000;

		public Vector2 ClueOffsetMin = new Vector2(0, 150);
		public Vector2 ClueOffsetMax = new Vector2(0, 280);
		public float ClueForeBackgroundMaxDistance = 15;
		public float ClueOffsetOvertime = 10;
		public float ClueItemGap = 25;
		public Vector2 ClueItemOffset = new Vector2(0, 0);


		public float ButtonJittering = 10;
		public Vector2 TopButtonOffset = new Vector2(-40, 40);
		public float TopButtonGap = 60;
		public float RecipesButtonOffsetMin = 20; // offsetY
		public float RecipesButtonOffsetMax = 50;
		
		public Vector2 MainMenuLogoOffsetMin = new Vector2(0, -200);
		public Vector2 MainMenuLogoOffsetMax = new Vector2(0, -300);
		public float MainMenuLogoScaleMin = 0.5f;
		public float MainMenuLogoScaleMax = 1f;
		public float MainMenuLogoOvertimeMaxSlide = 20;
		public float MainMenuGap = 20;
		public float MainMenuBackgroundHeight = 100;
		public Vector2 MainMenuDeleteCampaignOffset = new Vector2(-40, 20);
		public float MessageButtonGap = 80;
		public float MessageFocusGap = 50;
		public Vector2 RecipesOffset = new Vector2(0, -200);
		public float RecipesVisibleZone = 300;
		public float RecipesInvisibleZone = 100;
		public float RecipeGap = 10;
		public Vector2 RecipeCloseButtonOffset = new Vector2(50, -200);
		public Vector2 IngredientOffset = new Vector2(55, 30);
		public float IngredientGap = 15;
		public Vector2 CreditsOffset = new Vector2(0, 190);
		public float CreditsMaxSlide = 20;
		public Vector2 StatusSymbolOffset = new Vector2(50, 50);
		public float RecipeListOffsetMin = -65; // offsetY
		public float RecipeListOffsetMax = -20;
		public Vector2 BoardSelectionOffset = new Vector2(21, 100);
		public float BoardSelectionGap = 60;
		public int BoardSelectionItemsShown = 10;
		public Vector2 AttachedBoardSelectionOffset = new Vector2(-16, 35);
		public Vector2 ScoreOffset = new Vector2(0, 0);
		public Vector2 ScoreDataOffset = new Vector2(0, 35);
		/// <summary>
		/// Linear blend from Min to Max per axis by ResolutionTrimFactor: factor 0 gives (80,
		/// -110), factor 1 gives (150, -190), factor 0.5 gives (115, -150); factors outside 0 to 1
		/// extrapolate past the ends.
		/// </summary>
		public Vector2 getIngameButtonOffset() { return new Vector2(IngameButtonOffsetMin.X + (IngameButtonOffsetMax.X - IngameButtonOffsetMin.X) * M.Screen.ResolutionTrimFactor, IngameButtonOffsetMin.Y + (IngameButtonOffsetMax.Y - IngameButtonOffsetMin.Y) * M.Screen.ResolutionTrimFactor); }
		/// <summary>
		/// Same blend for scale: factor 0.5 gives 0.6 + 0.4 * 0.5 = 0.8.
		/// </summary>
		public float getIngameButtonScale() { return IngameButtonScaleMin + (IngameButtonScaleMax - IngameButtonScaleMin) * M.Screen.ResolutionTrimFactor; }




		public int TravelTime = 30000;
		public int CreaturesWaitingForTraveling = 2000;
		public float CreatureMaxSpeed = 6;
		public float CreatureBuildingSpeed = 0.1f;
		public Color DefaultColor = new Color(0, 0, 0);
		public Color SadColor = new Color(18, 24, 33);
		public int CreatureFadeOutDistance = 200;

		public int DefaultBetweenStoryEntriesTime = 1500;
		public int DefaultAfterStoryTime = 5000;
		public int DefaultStoryEntryTime = 5000;

		public int TimeUntilAutoExploration = 3000;



		


		public Range ObjectDecorationDensity = new Range(0.005f, 0.007f);
		public float ObjectDecorationToTileZone = 130f;
		public Range FloorDecorationDensity = new Range(0.0005f, 0.003f);
		/// <summary>
		/// Has no initializer, so it starts at 0f, unlike ObjectDecorationToTileZone above.
		/// </summary>
		public float FloorDecorationToTileZone;

		public float TileZoneOffsetY = 35;
		/// <summary>
		/// Equal to the number of entries in FogOffsets below.
		/// </summary>
		public int FogCloudsOnTile = 3;
		public float FogOffsetMax = 100;
		public Vector2[] FogOffsets = new Vector2[] { new Vector2(-50, 50), new Vector2(0, 75), new Vector2(50, 50) };
		public float ScrollbarAutoScroll = 0.01f;
		public int StatusSymbolDuration = 3000;
		public float TutorialSlideZone = 70;
		public int AutoNavigationInterval = 100; // in ms
		public int AutoNavigationInitialDelay = 400;
		public int NotMuchTimeLeft = 20000;
		public int NotMuchDiscardsLeft = 3;
		public int ScoringDisplayTime = 90000; // in ms
		public int ScoringDisplayTimeAfterCancel = 2000; // in ms
		public int TileOutcomeDisplayTime = 300;
		public int TileOutcomeDisplayRandomRange = 20;
		public Vector2 TileToTileDistanceMin = new Vector2(250, 140);
		public Vector2 TileToTileDistanceMax = new Vector2(300, 150);
		/// <summary>
		/// Same per-axis blend as getIngameButtonOffset: factor 0.5 gives (250 + 50 * 0.5, 140 + 10
		/// * 0.5) = (275, 145).
		/// </summary>
		public Vector2 getTileToTileDistance() { return new Vector2(TileToTileDistanceMin.X + (TileToTileDistanceMax.X - TileToTileDistanceMin.X) * M.Screen.ResolutionTrimFactor, TileToTileDistanceMin.Y + (TileToTileDistanceMax.Y - TileToTileDistanceMin.Y) * M.Screen.ResolutionTrimFactor); }
		public Rectangle TileBaseSource = new Rectangle(0, 0, 334, 200);
		public float TileCenteringOffsetY = 25f;
		public float ItemOffsetY = -6f;
		public float ItemFlowOffsetY = -45f;
		public float ItemDiscardShakeOffsetY = 15f;
		public float TileDecorationSlideOffsetX = 30f;

		public Point4 TileClickRegionPadding = new Point4(-60, -60, 0, -60);

		public Vector2 CreatureEntryPointOffset = new Vector2(-400, 40);
		public Vector2 CreatureExitPointOffset = new Vector2(400, 60);
		public Vector2 CreatureTilePointOffset = new Vector2(0, 80);
		public Vector2 CreatureInstantSpawnOffset = new Vector2(0, -60);
		public Vector2 CreatureBossOffsetMin = new Vector2(80, 20);
		public Vector2 CreatureBossOffsetMax = new Vector2(200, 20);
		public Vector2 CreatureBossBeamOffset = new Vector2(-10, 2);
		/// <summary>
		/// Five offsets, while OnTileDecorationOffsets below has four.
		/// </summary>
		public Vector2[] OnTileCreatureOffsets = new Vector2[] {
			new Vector2(0, 8), new Vector2(-60, -5), new Vector2(60, -5), new Vector2(-120, -10), new Vector2(120, -10)
		};
		public Vector2[] OnTileDecorationOffsets = new Vector2[] {
			new Vector2(-60, -60), new Vector2(60, -60), new Vector2(-90, -35), new Vector2(90, -35)
		};

		public int ItemIconsPerRow = 41;
		public int RecipeIconsPerRow = 10;

		public int DarknessBubbleCount = 10;
		public Vector2 DarknessStaticOffsetRange = new Vector2(20, 5);
		public Vector2 DarknessOffsetRange = new Vector2(8, 5);
		public float DarknessMinScale = 0.21f;
		public float DarknessMaxScale = 0.25f;
		/// <summary>
		/// Same value as SadColor above, (18, 24, 33).
		/// </summary>
		public Color DarknessMinColor = new Color(18, 24, 33);
		public Color DarknessMaxColor = new Color(39, 27, 53);
		public float DarknessCursorThreshold = 300;

		public int ButterflyCount = 10;
		public int CrawlerCount = 20;
		public int CloudCount = 100;
		public int BirdCount = 100;
		public int FireflyCount = 15;

		public bool EmitLeaves = true;
		public int LeavesInterval = 10000;

		public Range MusicPauseDefault = new Range(300000, 500000);
		/// <summary>
		/// Both ends are equal, so this range holds the single value 16.
		/// </summary>
		public Range MusicPauseNo = new Range(16, 16);


	}

}
