/*
 * Builds and holds lookup tables for each tile type on a tile board: decoration source sets, item
 * outcome groups, and several int lists that sort tile types into groups. The constructor creates
 * ItemSamplers and DecoObjectTileSets as lists with one slot per TileType value, then fills the
 * slots by casting the enum to int. So a tile type's int value is its index in every per-type
 * table here. createDecorationSets builds the base DecorationSet arrays first and only then the
 * DecorationSuperSet collections made from copies of them. At run time getObjectDecorations picks
 * decoration sources for a tile, preferring modding content, and getRandomGlitchTileType draws a
 * tile type that isn't protected.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using LORDELOR;
using BrushwoodBuddies.lib.agent.tiles;
using BrushwoodBuddies.lib.agent.tiles.decorations;
using Microsoft.Xna.Framework;
using BrushwoodBuddies.lib.managers.modding;
using BrushwoodBuddies.lib.agent;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game {
	/// <summary>
	/// All tables are ready once the constructor returns. Only the cached enum value arrays are
	/// static, so each new instance builds its own decoration sets, super sets and outcome groups.
	/// </summary>
	public class TileHandler {

		/// <summary>
		/// The values use default numbering from 0 (None) to 44 (TradeShopSpecial), and createTile
		/// hands Tile the int form. Inserting or reordering members therefore shifts the index that
		/// ItemSamplers, DecoObjectTileSets, TileToFloorMap and the int lists below use for each
		/// type. Appending at the end keeps the existing indexes.
		/// </summary>
		public enum TileType
		{
			/// <summary>
			/// None is index 0. The constructor gives it an empty outcome group, it has no
			/// decoration tile set, and it is in the glitch-protected list.
			/// </summary>
			None,
			ForestTrees,
			ForestTreesRocks,
			ForestGlade,
			ForestGladeTrader,
			SteppeGrassland,
			SteppeHighGrassland,
			SteppeGrove,
			SteppeScreeSlope,
			SteppeMoor,
			SteppeRiver,
			SteppeRuins,
			VillageGraveyard,
			VillagePark,
			VillageMine,
			VillageMeadow,
			VillageDestroyedHouses,
			VillageMarket,
			VillageBattlefield,
			MagicalTrees,
			MagicalGlade,
			MagicalLake,
			MagicalCanyon,
			MagicalWitchHouse,
			MagicalMushroomCircle,
			FinalTile,
			MagicalOutpost,
			MagicalRuinSentinel,
			MageTowerRoom,
			MageTowerTrap,
			MageTowerGarden,
			MageTowerBasin,
			MageTowerLibrary,
			MageTowerKitchen,
			MageTowerElevatorUp,
			MageTowerElevatorDown,
			MageTowerStairsUp,
			MageTowerStairsDown,
			MageTowerBoss,
			MageTowerGate,
			VillageMarketCampaign,
			/// <summary>
			/// The last four values (41 to 44) get outcome groups with no outcomes and no
			/// decoration tile set. getObjectDecorations therefore draws ForestTrees decorations
			/// for them unless modding content supplies sources.
			/// </summary>
			BlackBox,
			Chocolate,
			TradeShopSmallEnd,
			TradeShopSpecial,
		}

		/// <summary>
		/// Enum.GetValues returns values sorted by value, and with default numbering TileTypes[i]
		/// equals (TileType)i. The constructor relies on this when it sizes per-type lists with
		/// TileTypes.Length and indexes them by the cast enum.
		/// </summary>
		public static TileType[] TileTypes = (TileType[]) Enum.GetValues(typeof(TileType));

		/// <summary>
		/// Ints of the tile types that getRandomGlitchTileType never returns. The list is public
		/// and read afresh on each call, so later edits take effect on the next draw.
		/// </summary>
		public List<int> TileTypesProtectedFromGlitch;
		/// <summary>
		/// Ints of three tile types, each of which is also in TileTypesProtectedFromGlitch. This
		/// class fills the list but doesn't read it.
		/// </summary>
		public List<int> TileTypesProtectedFromGlitchBeam;
		/// <summary>
		/// Ints of five tile types, stored as ints like the other lists. Filled here and not read
		/// in this class.
		/// </summary>
		public List<int> TileTypesWithFog;

		/// <summary>
		/// Indexes DecoObjectSets the same way TileType indexes the per-tile lists.
		/// createDecorationSets sizes the array from DecorationObjectSetTypes.Length and fills each
		/// slot by casting. A new member needs a set built for it, or its slot stays null and any
		/// copy call on it throws.
		/// </summary>
		public enum DecorationObjectSetType
		{
			Trees,
			Rocks,
			Shrubs,
			Grass,
			TreeStumps,
			HighGrass,
			Rockpiles,
			DeadTrees,
			RuinPiles,
			Houses,
			Gates,
			Lampposts,
			Gravestones,
			DecoTrees,
			MarketStands,
			Monoliths,
			Mushrooms,
			Pillars,
			Crates,
			Bookshelves,
			MeatTables,
		}

		/// <summary>
		/// Cached once for all instances; only its Length is used here, to size DecoObjectSets.
		/// </summary>
		public static DecorationObjectSetType[] DecorationObjectSetTypes = (DecorationObjectSetType[])Enum.GetValues(typeof(DecorationObjectSetType));
		/// <summary>
		/// Base sets, one per DecorationObjectSetType. The super sets below hold what copy returns
		/// from these, not these instances themselves.
		/// </summary>
		public DecorationSet[] DecoObjectSets;

		/// <summary>
		/// Indexed by (int)TileBoard.EnvironmentType. This class fills the Forest, Steppe, Village,
		/// MagicalForest and MageTower slots and doesn't read the array itself.
		/// </summary>
		public DecorationSuperSet[] DecoObjectEnvironmentSets;
		/// <summary>
		/// One slot per TileType. The slots stay null for None, BlackBox, Chocolate,
		/// TradeShopSmallEnd and TradeShopSpecial. getObjectDecorations handles a null slot by
		/// falling back to slot 1 (ForestTrees).
		/// </summary>
		public List<DecorationSuperSet> DecoObjectTileSets;
		/// <summary>
		/// Filled as an identity map: each of the 45 tile ints maps to itself, so key 9
		/// (SteppeMoor) gives 9. Nothing in this class changes it after construction, but it is
		/// public and mutable.
		/// </summary>
		public Dictionary<int, int> TileToFloorMap;

		/// <summary>
		/// Indexes DecoFloorSets and follows the same sizing-by-Length rule as
		/// DecorationObjectSetType, so a new member needs its own set.
		/// </summary>
		public enum DecorationFloorSetType
		{
			Patches,
			Cobblestone,
		}
		public static DecorationFloorSetType[] DecorationFloorSetTypes = (DecorationFloorSetType[])Enum.GetValues(typeof(DecorationFloorSetType));
		public DecorationSet[] DecoFloorSets;
		/// <summary>
		/// Indexed by EnvironmentType like DecoObjectEnvironmentSets, and built from copies of
		/// DecoFloorSets after those exist.
		/// </summary>
		public DecorationSuperSet[] DecoFloorEnvironmentSets;

		/// <summary>
		/// One SampleOutcomeGroup at index (int)TileType for every TileType. After the constructor
		/// every slot is non-null; None and the last four types hold groups with no outcomes.
		/// </summary>
		public List<SampleOutcomeGroup> ItemSamplers;

		/// <summary>
		/// Counts the slots in ItemSamplers, which the constructor sizes to TileTypes.Length. The
		/// value is 45, the number of tile types, not the number of tiles on any board, and it
		/// changes only if the enum changes.
		/// </summary>
		public int TotalTileCount
		{
			get
			{
				return ItemSamplers.Count;
			}
		}

		/// <summary>
		/// The order of steps matters. ItemSamplers must hold one slot per type before
		/// createItemSamplers assigns by index, and createDecorationSets must run before
		/// getObjectDecorations can work. The three int lists and the floor map don't depend on the
		/// earlier steps.
		/// </summary>
		public TileHandler()
		{
			ItemSamplers = new List<SampleOutcomeGroup>();
			// Assigning through the List<T> indexer at or past Count throws
			// ArgumentOutOfRangeException. So the list is padded with nulls first, and addSampler
			// then replaces slots in place instead of appending.
			for (int i = 0; i < TileTypes.Length; ++i)
			{
				ItemSamplers.Add(null);
			}
			// None is never passed to addSampler, so its empty group is made here. It uses the
			// same generator type and its own int, 0, as the second argument, which matches what
			// addSampler builds for the other types.
			ItemSamplers[0] = new SampleOutcomeGroup(
				GameStateManagerImpl.RandomGeneratorType.ExploreItemsPerTileType, 0, new List<SampleOutcome>());
			// Must follow the padding loop, because every addSampler call writes to an existing
			// index.
			createItemSamplers();
			// Fills DecoObjectSets, both environment arrays, DecoObjectTileSets and DecoFloorSets
			// in one pass.
			createDecorationSets();
			// Twenty types are listed here. That leaves 25 of the 45 as glitch candidates: values
			// 1 to 24 and VillageMarketCampaign (40).
			TileTypesProtectedFromGlitch = new List<int>()
			{
				(int)TileType.None,
				(int)TileType.MageTowerElevatorDown,
				(int)TileType.MageTowerElevatorUp,
				(int)TileType.MageTowerStairsUp,
				(int)TileType.MageTowerStairsDown,
				(int)TileType.MageTowerBoss,
				(int)TileType.MagicalRuinSentinel,
				(int)TileType.FinalTile,
				(int)TileType.MageTowerBasin,
				(int)TileType.MageTowerGarden,
				(int)TileType.MageTowerGate,
				(int)TileType.MageTowerKitchen,
				(int)TileType.MageTowerLibrary,
				(int)TileType.MageTowerRoom,
				(int)TileType.MageTowerTrap,
				(int)TileType.MagicalOutpost,
				(int)TileType.BlackBox,
				(int)TileType.Chocolate,
				(int)TileType.TradeShopSmallEnd,
				(int)TileType.TradeShopSpecial,
			};
			// All three entries also appear in TileTypesProtectedFromGlitch, so this list is a
			// subset of the one above.
			TileTypesProtectedFromGlitchBeam = new List<int>()
			{
				(int)TileType.MageTowerBoss,
				(int)TileType.MageTowerStairsUp,
				(int)TileType.MageTowerStairsDown,
			};
			// Five tile types, from the Steppe, Village, Magical and MageTower groups. The order
			// here carries no meaning for Contains checks.
			TileTypesWithFog = new List<int>()
			{
				(int)TileType.MageTowerBasin,
				(int)TileType.MagicalMushroomCircle,
				(int)TileType.SteppeMoor,
				(int)TileType.VillageBattlefield,
				(int)TileType.VillageGraveyard
			};
			// Dictionary.Add throws on a duplicate key. Each i from 0 to 44 is added exactly once,
			// so this runs safely only on a fresh dictionary, as it does here.
			TileToFloorMap = new Dictionary<int, int>();
			for (int i = 0; i < TileTypes.Length; ++i)
			{
				TileToFloorMap.Add(i, i);
			}
		}

		/// <summary>
		/// Builds in three stages that must keep their order. First come the base object sets. Next
		/// come the environment and per-tile super sets, which call copy on those base sets. Last
		/// come the floor sets and their environment super sets. Running a later stage before its
		/// base sets exist would call copy on a null slot and throw NullReferenceException.
		/// </summary>
		private void createDecorationSets()
		{
			// Every DecorationSetEntry here takes 1000 followed by four numbers. Within one set
			// the third number is constant, and each second number is the previous entry's second
			// plus its fourth (Trees: 0+88=88, 88+98=186). Each set's third number is one more
			// than the previous set's third plus its largest fifth (0+143+1=144 for Rocks;
			// 144+40+1=185 for Shrubs). New entries that follow these rules keep the boxes
			// described by the four numbers from overlapping.
			DecoObjectSets = new DecorationSet[DecorationObjectSetTypes.Length];
			/// Tree Sets
			DecoObjectSets[(int)DecorationObjectSetType.Trees] = new DecorationSet(
				new List<DecorationSetEntry>() { 
				new DecorationSetEntry(1000,0,0,88,124),
				new DecorationSetEntry(1000,88,0,98,109),
				new DecorationSetEntry(1000,186,0,105,113),
				new DecorationSetEntry(1000,291,0,88,95),
				new DecorationSetEntry(1000,379,0,93,108),
				new DecorationSetEntry(1000,472,0,87,111),
				new DecorationSetEntry(1000,559,0,110,108),
				new DecorationSetEntry(1000,669,0,86,143),
				new DecorationSetEntry(1000,755,0,80,118),
				new DecorationSetEntry(1000,835,0,71,129),
				new DecorationSetEntry(1000,906,0,76,127),
				new DecorationSetEntry(1000,982,0,95,132),
				new DecorationSetEntry(1000,1077,0,74,134),
			});
			/// Rocks
			DecoObjectSets[(int)DecorationObjectSetType.Rocks] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,144, 50, 35),
				new DecorationSetEntry(1000,50,144, 49, 32),
				new DecorationSetEntry(1000,99,144, 42, 32),
				new DecorationSetEntry(1000,141,144, 43, 35),
				new DecorationSetEntry(1000,184,144, 50, 32),
				new DecorationSetEntry(1000,234,144, 43, 33),
				new DecorationSetEntry(1000,277,144, 38, 30),
				new DecorationSetEntry(1000,315,144, 45, 36),
				new DecorationSetEntry(1000,360,144, 45, 35),
				new DecorationSetEntry(1000,405,144, 48, 30),
				new DecorationSetEntry(1000,453,144, 53, 36),
				new DecorationSetEntry(1000,506,144, 54, 31),
				new DecorationSetEntry(1000,560,144, 50, 40),
				new DecorationSetEntry(1000,610,144, 55, 38),
				new DecorationSetEntry(1000,665,144, 47, 39),
				new DecorationSetEntry(1000,712,144, 38, 30),
				new DecorationSetEntry(1000,750,144, 29, 40),
				new DecorationSetEntry(1000,779,144, 44, 36),
				new DecorationSetEntry(1000,823,144, 22, 20),
				new DecorationSetEntry(1000,845,144, 19, 17),
				new DecorationSetEntry(1000,864,144, 25, 24),
				new DecorationSetEntry(1000,889,144, 26, 24),
				new DecorationSetEntry(1000,915,144, 35, 34),
			});
			/// Shrubs
			DecoObjectSets[(int)DecorationObjectSetType.Shrubs] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,185, 48, 29),
				new DecorationSetEntry(1000,48,185, 57, 29),
				new DecorationSetEntry(1000,105,185, 42, 25),
				new DecorationSetEntry(1000,147,185, 52, 24),
				new DecorationSetEntry(1000,199,185, 60, 37),
				new DecorationSetEntry(1000,259,185, 87, 44),
				new DecorationSetEntry(1000,346,185, 78, 44),
				new DecorationSetEntry(1000,424,185, 68, 32),
				new DecorationSetEntry(1000,492,185, 71, 35),
				new DecorationSetEntry(1000,563,185, 46, 26),
				new DecorationSetEntry(1000,609,185, 54, 38),
				new DecorationSetEntry(1000,663,185, 86, 44),
				new DecorationSetEntry(1000,749,185, 40, 30),
				new DecorationSetEntry(1000,789,185, 66, 35),
				new DecorationSetEntry(1000,855,185, 70, 43),
				new DecorationSetEntry(1000,925,185, 48, 32),
			});
			/// Grass
			DecoObjectSets[(int)DecorationObjectSetType.Grass] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,230, 50, 41),
				new DecorationSetEntry(1000,50,230, 46, 44),
				new DecorationSetEntry(1000,96,230, 38, 42),
				new DecorationSetEntry(1000,134,230, 30, 44),
				new DecorationSetEntry(1000,164,230, 34, 45),
				new DecorationSetEntry(1000,198,230, 43, 43),
				new DecorationSetEntry(1000,241,230, 43, 46),
				new DecorationSetEntry(1000,284,230, 40, 45),
				new DecorationSetEntry(1000,324,230, 42, 48),
				new DecorationSetEntry(1000,366,230, 34, 52),
				new DecorationSetEntry(1000,400,230, 41, 43),
				new DecorationSetEntry(1000,441,230, 49, 54),
				new DecorationSetEntry(1000,490,230, 40, 48),
				new DecorationSetEntry(1000,530,230, 33, 49),
				new DecorationSetEntry(1000,563,230, 43, 49),
				new DecorationSetEntry(1000,606,230, 33, 47),
				new DecorationSetEntry(1000,639,230, 41, 50),
			});
			/// Tree stumps
			DecoObjectSets[(int)DecorationObjectSetType.TreeStumps] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,285,16,25),
				new DecorationSetEntry(1000,16,285,16,26),
				new DecorationSetEntry(1000,32,285,22,30),
				new DecorationSetEntry(1000,54,285,10,22),
				new DecorationSetEntry(1000,64,285,26,20),
				new DecorationSetEntry(1000,90,285,16,27),
				new DecorationSetEntry(1000,106,285,15,27),
				new DecorationSetEntry(1000,121,285,14,16),
				new DecorationSetEntry(1000,135,285,14,14),
				new DecorationSetEntry(1000,149,285,19,29),
				new DecorationSetEntry(1000,168,285,10,20),
				new DecorationSetEntry(1000,178,285,15,13),
				new DecorationSetEntry(1000,193,285,15,20),
			});
			/// High Grass
			DecoObjectSets[(int)DecorationObjectSetType.HighGrass] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,316,63,69),
				new DecorationSetEntry(1000,63,316,53,63),
				new DecorationSetEntry(1000,116,316,47,61),
				new DecorationSetEntry(1000,163,316,51,65),
				new DecorationSetEntry(1000,214,316,57,63),
				new DecorationSetEntry(1000,271,316,49,57),
				new DecorationSetEntry(1000,320,316,36,53),
				new DecorationSetEntry(1000,356,316,49,62),
				new DecorationSetEntry(1000,405,316,53,59),
				new DecorationSetEntry(1000,458,316,49,56),
				new DecorationSetEntry(1000,507,316,48,60),
				new DecorationSetEntry(1000,555,316,48,57),
				new DecorationSetEntry(1000,603,316,49,59),
			});
			/// Rockpiles
			DecoObjectSets[(int)DecorationObjectSetType.Rockpiles] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,386,61,38),
				new DecorationSetEntry(1000,61,386,57,35),
				new DecorationSetEntry(1000,118,386,39,30),
				new DecorationSetEntry(1000,157,386,56,41),
				new DecorationSetEntry(1000,213,386,62,43),
				new DecorationSetEntry(1000,275,386,62,36),
				new DecorationSetEntry(1000,337,386,45,61),
				new DecorationSetEntry(1000,382,386,49,57),
				new DecorationSetEntry(1000,431,386,57,42),
				new DecorationSetEntry(1000,488,386,54,56),
				new DecorationSetEntry(1000,542,386,55,30),
				new DecorationSetEntry(1000,597,386,36,31),
				new DecorationSetEntry(1000,633,386,39,53),
			});
			/// Dead Trees
			DecoObjectSets[(int)DecorationObjectSetType.DeadTrees] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,448, 33, 63),
				new DecorationSetEntry(1000,33,448, 51, 59),
				new DecorationSetEntry(1000,84,448, 54, 62),
				new DecorationSetEntry(1000,138,448, 41, 63),
				new DecorationSetEntry(1000,179,448, 37, 60),
				new DecorationSetEntry(1000,216,448, 42, 58),
				new DecorationSetEntry(1000,258,448, 32, 62),
				new DecorationSetEntry(1000,290,448, 38, 63),
				new DecorationSetEntry(1000,328,448, 46, 64),
				new DecorationSetEntry(1000,374,448, 42, 65),
				new DecorationSetEntry(1000,416,448, 44, 61),
				new DecorationSetEntry(1000,460,448, 48, 63),
				new DecorationSetEntry(1000,508,448, 49, 63),
			});
			/// Rock heaps
			DecoObjectSets[(int)DecorationObjectSetType.RuinPiles] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,514,18,50),
				new DecorationSetEntry(1000,18,514,16,44),
				new DecorationSetEntry(1000,34,514,16,46),
				new DecorationSetEntry(1000,50,514,15,48),
				new DecorationSetEntry(1000,65,514,13,50),
				new DecorationSetEntry(1000,78,514,16,51),
				new DecorationSetEntry(1000,94,514,15,53),
				new DecorationSetEntry(1000,109,514,14,53),
				new DecorationSetEntry(1000,123,514,16,53),
				new DecorationSetEntry(1000,139,514,17,52),
				new DecorationSetEntry(1000,156,514,17,54),
				new DecorationSetEntry(1000,173,514,16,53),
			});
			/// Houses
			DecoObjectSets[(int)DecorationObjectSetType.Houses] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,569,50,72),
				new DecorationSetEntry(1000,50,569,50,72),
				new DecorationSetEntry(1000,100,569,50,72),
				new DecorationSetEntry(1000,150,569,50,72),
				new DecorationSetEntry(1000,200,569,50,72),
				new DecorationSetEntry(1000,250,569,50,72),
				new DecorationSetEntry(1000,300,569,50,72),
				new DecorationSetEntry(1000,350,569,50,72),
				new DecorationSetEntry(1000,400,569,50,72),
				new DecorationSetEntry(1000,450,569,50,72),
			});
			/// Gates
			DecoObjectSets[(int)DecorationObjectSetType.Gates] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 642,27,44),
				new DecorationSetEntry(1000, 27, 642,25,38),
				new DecorationSetEntry(1000, 52, 642,26,43),
				new DecorationSetEntry(1000, 78, 642,34,40),
				new DecorationSetEntry(1000, 112, 642,42,40),
			});
			/// Lampposts
			DecoObjectSets[(int)DecorationObjectSetType.Lampposts] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 687,19,54),
				new DecorationSetEntry(1000, 19, 687,26,54),
				new DecorationSetEntry(1000, 45, 687,28,54),
				new DecorationSetEntry(1000, 73, 687,28,54),
				new DecorationSetEntry(1000, 101, 687,31,54),
			});
			/// Gravestones
			DecoObjectSets[(int)DecorationObjectSetType.Gravestones] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 742,17,24),
				new DecorationSetEntry(1000, 17, 742,17,24),
				new DecorationSetEntry(1000,34, 742,17,24),
				new DecorationSetEntry(1000,51, 742,14,24),
				new DecorationSetEntry(1000,65, 742,14,24),
				new DecorationSetEntry(1000,79, 742,14,24),
				new DecorationSetEntry(1000,93, 742,16,24),
				new DecorationSetEntry(1000,109,742,16,24),
				new DecorationSetEntry(1000,125,742,15,23),
				new DecorationSetEntry(1000,140,742,15,23),
				new DecorationSetEntry(1000,155,742,15,27),
				new DecorationSetEntry(1000,170,742,15,27),
				new DecorationSetEntry(1000,185,742,15,27),
				new DecorationSetEntry(1000,200,742,19,32),
				new DecorationSetEntry(1000,219,742,16,31),
				new DecorationSetEntry(1000,235,742,14,29),
				new DecorationSetEntry(1000,249,742,16,26),
			});
			/// Decorative Trees
			DecoObjectSets[(int)DecorationObjectSetType.DecoTrees] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,775,37,115),
				new DecorationSetEntry(1000,37,775,26,65),
				new DecorationSetEntry(1000,63,775,41,67),
				new DecorationSetEntry(1000,104,775,57,81),
				new DecorationSetEntry(1000,161,775,67,82),
				new DecorationSetEntry(1000,228,775,95,81),
				new DecorationSetEntry(1000,323,775,72,101),
				new DecorationSetEntry(1000,395,775,47,91),
				new DecorationSetEntry(1000,442,775,49,98),
				new DecorationSetEntry(1000,491,775,49,115),
				new DecorationSetEntry(1000,540,775,49,136),
			});
			/// Market Stands
			DecoObjectSets[(int)DecorationObjectSetType.MarketStands] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 912,36,41),
				new DecorationSetEntry(1000, 36, 912,33,44),
				new DecorationSetEntry(1000, 69, 912,37,45),
				new DecorationSetEntry(1000, 106, 912, 34, 37),
				new DecorationSetEntry(1000, 140, 912, 46, 38),
				});
			/// Monoliths
			DecoObjectSets[(int)DecorationObjectSetType.Monoliths] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 958, 39, 101),
				new DecorationSetEntry(1000, 39, 958, 44, 106),
				new DecorationSetEntry(1000, 83, 958, 40, 96),
				new DecorationSetEntry(1000, 123, 958, 42, 96),
				new DecorationSetEntry(1000, 165, 958, 31, 96),
				new DecorationSetEntry(1000, 196, 958, 35, 97),
				new DecorationSetEntry(1000, 231, 958, 36, 145),
				new DecorationSetEntry(1000, 267, 958, 37, 133),
				new DecorationSetEntry(1000, 304, 958, 41, 167),
			});
			/// Mushrooms
			DecoObjectSets[(int)DecorationObjectSetType.Mushrooms] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 1126, 42, 47),
				new DecorationSetEntry(1000, 42, 1126, 31, 68),
				new DecorationSetEntry(1000, 73, 1126, 27, 50),
				new DecorationSetEntry(1000, 100, 1126, 37, 38),
				new DecorationSetEntry(1000, 137, 1126, 39, 54),
				new DecorationSetEntry(1000, 176, 1126, 29, 50),
				new DecorationSetEntry(1000, 205, 1126, 29, 57),
				new DecorationSetEntry(1000, 234, 1126, 22, 42),
				new DecorationSetEntry(1000, 256, 1126, 33, 48),
				new DecorationSetEntry(1000, 289, 1126, 26, 35),
				new DecorationSetEntry(1000, 315, 1126, 34, 56),
				});
			/// Pillars
			DecoObjectSets[(int)DecorationObjectSetType.Pillars] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 1195, 30, 103),
				new DecorationSetEntry(1000, 30, 1195, 63, 103),
				new DecorationSetEntry(1000, 93, 1195, 94, 103),
				new DecorationSetEntry(1000, 187, 1195, 52, 103),
				new DecorationSetEntry(1000, 239, 1195, 30, 103),
				new DecorationSetEntry(1000, 269, 1195, 30, 103),
				new DecorationSetEntry(1000, 299, 1195, 74, 103),
				});
			/// Crates
			DecoObjectSets[(int)DecorationObjectSetType.Crates] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 1299, 53, 50),
				new DecorationSetEntry(1000, 53, 1299, 49, 55),
				new DecorationSetEntry(1000, 102, 1299, 53, 57),
				new DecorationSetEntry(1000, 155, 1299, 75, 59),
				new DecorationSetEntry(1000, 230, 1299, 41, 55),
				new DecorationSetEntry(1000, 271, 1299, 56, 91),
				new DecorationSetEntry(1000, 327, 1299, 63, 78),
				new DecorationSetEntry(1000, 390, 1299, 71, 92),
				new DecorationSetEntry(1000, 461, 1299, 81, 77),
				new DecorationSetEntry(1000, 542, 1299, 49, 89),
				new DecorationSetEntry(1000, 591, 1299, 98, 90),
				new DecorationSetEntry(1000, 689, 1299, 76, 83),
				new DecorationSetEntry(1000, 765, 1299, 97, 104),
				});
			/// Bookshelves
			DecoObjectSets[(int)DecorationObjectSetType.Bookshelves] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 1404, 51, 84),
				new DecorationSetEntry(1000, 51, 1404, 51, 84),
				new DecorationSetEntry(1000, 102, 1404, 51, 84),
				new DecorationSetEntry(1000, 153, 1404, 51, 84),
				new DecorationSetEntry(1000, 204, 1404, 51, 84),
				new DecorationSetEntry(1000, 255, 1404, 51, 84),
				new DecorationSetEntry(1000, 306, 1404, 51, 84),
				new DecorationSetEntry(1000, 357, 1404, 51, 84),
				});
			/// Meat tables
			DecoObjectSets[(int)DecorationObjectSetType.MeatTables] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000, 0, 1489, 49, 44),
				new DecorationSetEntry(1000, 49, 1489, 49, 44),
				new DecorationSetEntry(1000, 98, 1489, 49, 44),
				new DecorationSetEntry(1000, 147, 1489, 49, 44),
				new DecorationSetEntry(1000, 196, 1489, 48, 41),
				new DecorationSetEntry(1000, 244, 1489, 48, 41),
				new DecorationSetEntry(1000, 292, 1489, 48, 41),
				new DecorationSetEntry(1000, 340, 1489, 48, 41),
				new DecorationSetEntry(1000, 388, 1489, 36, 43),
				new DecorationSetEntry(1000, 424, 1489, 36, 43),
				new DecorationSetEntry(1000, 460, 1489, 36, 43),
				new DecorationSetEntry(1000, 496, 1489, 36, 43),
				});

			// Sized from TileBoard.EnvironmentTypes.Length. Any EnvironmentType value other than
			// the five assigned below keeps a null slot.
			DecoObjectEnvironmentSets = new DecorationSuperSet[TileBoard.EnvironmentTypes.Length];
			// Each super set holds the results of copy on base sets, with an integer passed per
			// use. Most lists start with 1000 for their first set; Steppe starts with 2000 and
			// MagicalForest with 3000. The later sets in each list get smaller values.
			DecoObjectEnvironmentSets[(int)TileBoard.EnvironmentType.Forest] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(250),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(100),
				});
			// Trees is copied twice here, with 50 and 10, so this super set's list has two
			// separate Trees entries. MagicalForest does the same with Rockpiles (60 and 50).
			DecoObjectEnvironmentSets[(int)TileBoard.EnvironmentType.Steppe] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.HighGrass].copy(2000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(350),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(10),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(10),
					DecoObjectSets[(int)DecorationObjectSetType.RuinPiles].copy(10),
				});
			// Village leads with Houses, and Gates comes last with 100, a larger value than the
			// four sets before it.
			DecoObjectEnvironmentSets[(int)TileBoard.EnvironmentType.Village] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Houses].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.DecoTrees].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.MarketStands].copy(40),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(30),
					DecoObjectSets[(int)DecorationObjectSetType.Gravestones].copy(20),
					DecoObjectSets[(int)DecorationObjectSetType.Gates].copy(100),
				});
			DecoObjectEnvironmentSets[(int)TileBoard.EnvironmentType.MagicalForest] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(3000),
					DecoObjectSets[(int)DecorationObjectSetType.Mushrooms].copy(2000),
					DecoObjectSets[(int)DecorationObjectSetType.Monoliths].copy(500),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(75),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(60),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(60),
					DecoObjectSets[(int)DecorationObjectSetType.DeadTrees].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(25),
				});
			// MageTower draws on the Pillars, Crates, MeatTables and Bookshelves rows, which no
			// other environment uses.
			DecoObjectEnvironmentSets[(int)TileBoard.EnvironmentType.MageTower] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(750),
					DecoObjectSets[(int)DecorationObjectSetType.MeatTables].copy(400),
					DecoObjectSets[(int)DecorationObjectSetType.Mushrooms].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Bookshelves].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Gates].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Monoliths].copy(50),
					DecoObjectSets[(int)DecorationObjectSetType.Gravestones].copy(50),
				});

			// Padded with one null per TileType for the same reason as ItemSamplers: the
			// assignments below use the List indexer, which can't add new slots.
			DecoObjectTileSets = new List<DecorationSuperSet>();
			for (int i = 0; i < TileTypes.Length; ++i)
			{
				DecoObjectTileSets.Add(null);
			}
			// Each tile super set is built from its own copy calls rather than sharing another
			// tile's super set. This holds even where contents match, as with ForestTrees and
			// FinalTile, or with the two elevator types.
			DecoObjectTileSets[(int)TileType.ForestTrees] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(200),
				});
			DecoObjectTileSets[(int)TileType.ForestTreesRocks] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(500),
				});
			DecoObjectTileSets[(int)TileType.ForestGlade] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(800),
				});
			// ForestGladeTrader takes clone of the ForestGlade super set, so ForestGlade must be
			// assigned on the line before. Swapping the two lines would call clone on null.
			DecoObjectTileSets[(int)TileType.ForestGladeTrader] = DecoObjectTileSets[(int)TileType.ForestGlade].clone();
			DecoObjectTileSets[(int)TileType.SteppeGrassland] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(100),
				});
			DecoObjectTileSets[(int)TileType.SteppeHighGrassland] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.HighGrass].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(200),
				});
			DecoObjectTileSets[(int)TileType.SteppeGrove] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(100),
				});
			DecoObjectTileSets[(int)TileType.SteppeScreeSlope] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(500),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(100),
				});
			DecoObjectTileSets[(int)TileType.SteppeMoor] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.DeadTrees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(600),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(400),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.RuinPiles].copy(50),
				});
			DecoObjectTileSets[(int)TileType.SteppeRiver] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(50),
				});
			DecoObjectTileSets[(int)TileType.SteppeRuins] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.RuinPiles].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(500),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(100),
				});
			DecoObjectTileSets[(int)TileType.VillageBattlefield] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Gates].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Gravestones].copy(100),
				});
			DecoObjectTileSets[(int)TileType.VillageDestroyedHouses] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Houses].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(100),
				});
			DecoObjectTileSets[(int)TileType.VillageGraveyard] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Gravestones].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Gates].copy(100),
				});
			DecoObjectTileSets[(int)TileType.VillageMarket] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.MarketStands].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Houses].copy(100),
				});
			// Same three sets and numbers as VillageMarket, built with separate copy calls.
			DecoObjectTileSets[(int)TileType.VillageMarketCampaign] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.MarketStands].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(100),
					DecoObjectSets[(int)DecorationObjectSetType.Houses].copy(100),
				});
			DecoObjectTileSets[(int)TileType.VillageMeadow] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(300),
				});
			DecoObjectTileSets[(int)TileType.VillageMine] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(500),
				});
			DecoObjectTileSets[(int)TileType.VillagePark] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.DecoTrees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Lampposts].copy(100),
				});
			DecoObjectTileSets[(int)TileType.MagicalCanyon] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rockpiles].copy(200),
				});
			DecoObjectTileSets[(int)TileType.MagicalGlade] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(300),
				});
			DecoObjectTileSets[(int)TileType.MagicalLake] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Rocks].copy(800),
				});
			// MagicalMushroomCircle, MageTowerGate, MageTowerStairsDown and MageTowerStairsUp each
			// hold a single base set, so every sample for them comes from that one set.
			DecoObjectTileSets[(int)TileType.MagicalMushroomCircle] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Mushrooms].copy(1000),
				});
			DecoObjectTileSets[(int)TileType.MagicalOutpost] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Houses].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.MarketStands].copy(900),
				});
			DecoObjectTileSets[(int)TileType.MagicalRuinSentinel] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Monoliths].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.RuinPiles].copy(300),
				});
			DecoObjectTileSets[(int)TileType.MagicalTrees] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(100),
				});
			DecoObjectTileSets[(int)TileType.MagicalWitchHouse] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Mushrooms].copy(100),
				});
			// Same contents as ForestTrees, which is also what the null-slot fallback in
			// getObjectDecorations gives.
			DecoObjectTileSets[(int)TileType.FinalTile] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Trees].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.TreeStumps].copy(200),
				});
			// MageTowerBasin mixes Gravestones and Pillars. Basin, Boss and every other MageTower
			// type except Garden include Pillars.
			DecoObjectTileSets[(int)TileType.MageTowerBasin] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Gravestones].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(250),
				});
			DecoObjectTileSets[(int)TileType.MageTowerBoss] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Monoliths].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(800),
				});
			DecoObjectTileSets[(int)TileType.MageTowerElevatorDown] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(700),
				});
			DecoObjectTileSets[(int)TileType.MageTowerElevatorUp] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(700),
				});
			DecoObjectTileSets[(int)TileType.MageTowerGarden] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Shrubs].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Grass].copy(600),
				});
			DecoObjectTileSets[(int)TileType.MageTowerGate] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Gates].copy(1000),
				});
			DecoObjectTileSets[(int)TileType.MageTowerKitchen] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.MeatTables].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(200),
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(100),
				});
			DecoObjectTileSets[(int)TileType.MageTowerLibrary] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Bookshelves].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(300),
				});
			DecoObjectTileSets[(int)TileType.MageTowerRoom] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(600),
				});
			DecoObjectTileSets[(int)TileType.MageTowerStairsDown] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(1000),
				});
			DecoObjectTileSets[(int)TileType.MageTowerStairsUp] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(1000),
				});
			DecoObjectTileSets[(int)TileType.MageTowerTrap] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoObjectSets[(int)DecorationObjectSetType.Crates].copy(1000),
					DecoObjectSets[(int)DecorationObjectSetType.Pillars].copy(600),
				});

			/// DECORATION FLOOR SETS
			DecoFloorSets = new DecorationSet[DecorationFloorSetTypes.Length];
			// Follows the same layout rule as the object sets. Patches entries step along the
			// second number by their fourth (0, 195, 369, 462, ...). Cobblestone's third number,
			// 59, is one more than the tallest Patches fifth number, 58.
			DecoFloorSets[(int)DecorationFloorSetType.Patches] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,   0,195,58),
				new DecorationSetEntry(1000,195, 0,174,29),
				new DecorationSetEntry(1000,369, 0,93,18),
				new DecorationSetEntry(1000,462, 0,170,42),
				new DecorationSetEntry(1000,632, 0,158,28),
				new DecorationSetEntry(1000,790, 0,229,33),
				new DecorationSetEntry(1000,1019,0,142,39),
				new DecorationSetEntry(1000,1161,0,70,37),
				new DecorationSetEntry(1000,1231,0,72,41),
				new DecorationSetEntry(1000,1303,0,85,45),
				new DecorationSetEntry(1000,1388,0,160,41),
			});
			DecoFloorSets[(int)DecorationFloorSetType.Cobblestone] = new DecorationSet(
				new List<DecorationSetEntry>() {
				new DecorationSetEntry(1000,0,    59,170,68),
				new DecorationSetEntry(1000,170,  59,142,62),
				new DecorationSetEntry(1000,312,  59,123,58),
				new DecorationSetEntry(1000,435,  59,152,95),
			});

			// Forest, Steppe and MagicalForest use Patches only. Village and MageTower list
			// Cobblestone first with 1000 and Patches second, with 500 and 400.
			DecoFloorEnvironmentSets = new DecorationSuperSet[TileBoard.EnvironmentTypes.Length];
			DecoFloorEnvironmentSets[(int)TileBoard.EnvironmentType.Forest] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoFloorSets[(int)DecorationFloorSetType.Patches].copy(1000),
				});
			DecoFloorEnvironmentSets[(int)TileBoard.EnvironmentType.Steppe] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoFloorSets[(int)DecorationFloorSetType.Patches].copy(1000),
				});
			DecoFloorEnvironmentSets[(int)TileBoard.EnvironmentType.Village] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoFloorSets[(int)DecorationFloorSetType.Cobblestone].copy(1000),
					DecoFloorSets[(int)DecorationFloorSetType.Patches].copy(500),
				});
			DecoFloorEnvironmentSets[(int)TileBoard.EnvironmentType.MagicalForest] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoFloorSets[(int)DecorationFloorSetType.Patches].copy(1000),
				});
			DecoFloorEnvironmentSets[(int)TileBoard.EnvironmentType.MageTower] = new DecorationSuperSet(
				new List<DecorationSet>()
				{
					DecoFloorSets[(int)DecorationFloorSetType.Cobblestone].copy(1000),
					DecoFloorSets[(int)DecorationFloorSetType.Patches].copy(400),
				});
		}

		/// <summary>
		/// Returns one decoration per entry of M.Params.OnTileDecorationOffsets, each placed at
		/// that offset on tileRef. When modding content has sources for tileTypeIndex, it replaces
		/// the built-in sets entirely; otherwise the sources come from DecoObjectTileSets. An empty
		/// offsets array yields an empty list on both paths. On the built-in path tileTypeIndex
		/// must be 0 to 44, because the List indexer throws ArgumentOutOfRangeException outside
		/// that range.
		/// </summary>
		public List<AgentTileDecoration> getObjectDecorations(AgentTile tileRef, int tileTypeIndex)
		{
			List<AgentTileDecoration> ret = new List<AgentTileDecoration>();
			// When this returns null, the whole modded branch is skipped and only the built-in
			// path runs.
			BrushmodContent content = M.Modding.getCurrentContent();
			bool bOverridenByModding = false;
			if (content != null)
			{
				// The lookup repeats for each offset with the same key, so it succeeds either for
				// every offset or for none. On success each offset gets its own random pick from
				// the mod's list.
				for (int i = 0; i < M.Params.OnTileDecorationOffsets.Length; ++i)
				{
					List<Rectangle> sources = new List<Rectangle>();
					// TryGetValue always assigns sources, so the list created on the line above is
					// replaced before any use.
					if (content.TileTypeIndexToDecorationSources.TryGetValue(tileTypeIndex, out sources)){
						ret.Add(new AgentTileDecoration(
							true,
							tileRef,
							M.Params.OnTileDecorationOffsets[i],
							UtilRandom.randomElement(sources)));
						// Set on the first hit and never cleared. This turns off the built-in path
						// below for the whole call.
						bOverridenByModding = true;
					}
				}
			}
			// Runs when there is no mod content, when the mod has no entry for this tile type, or
			// when the offsets array is empty. In the last case it adds nothing either.
			if (!bOverridenByModding)
			{
				// The set is chosen inside the loop, but it depends only on tileTypeIndex, so
				// every offset samples from the same super set.
				for (int i = 0; i < M.Params.OnTileDecorationOffsets.Length; ++i)
				{
					// Slot 1 is ForestTrees and serves as the fallback for tile types whose slot
					// is null: None, BlackBox, Chocolate, TradeShopSmallEnd and TradeShopSpecial.
					// For example, tileTypeIndex 42 (Chocolate) finds a null slot and keeps the
					// Trees and TreeStumps super set.
					DecorationSuperSet set = DecoObjectTileSets[1];
					if (DecoObjectTileSets[tileTypeIndex] != null)
					{
						set = DecoObjectTileSets[tileTypeIndex];
					}
					// sampleSource is called once per offset, so each decoration on the tile is
					// drawn separately. Its result fills the argument position where the modded
					// path passes a Rectangle.
					ret.Add(new AgentTileDecoration(
						true,
						tileRef,
						M.Params.OnTileDecorationOffsets[i],
						set.sampleSource()));
				}
			}
			// The list holds either only modded decorations or only built-in ones, never a mix.
			return ret;
		} 

		/// <summary>
		/// Fills one outcome group for each of the 44 non-None tile types through addSampler.
		/// ItemSamplers must already hold 45 slots. Because addSampler assigns by index, calling
		/// this again replaces the groups instead of adding more.
		/// </summary>
		public void createItemSamplers()
		{
			// Each SampleOutcome takes two integers. The first integers recur across types (6
			// appears for ForestTrees, SteppeGrove, VillagePark and MagicalTrees), and the second
			// is 1000 in most entries.
			addSampler(TileType.ForestTrees,
				new List<SampleOutcome>()
				{
					new SampleOutcome(6,1000),
				});
			addSampler(TileType.ForestTreesRocks,
				new List<SampleOutcome>()
				{
					new SampleOutcome(1,1000),
				});
			addSampler(TileType.ForestGlade,
				new List<SampleOutcome>()
				{
					new SampleOutcome(5,1000),
				});
			addSampler(TileType.ForestGladeTrader,
				new List<SampleOutcome>()
				{
					new SampleOutcome(21,1000),
				});
			addSampler(TileType.SteppeGrassland,
				new List<SampleOutcome>()
				{
					new SampleOutcome(31,1000),
					new SampleOutcome(5,1000),
				});
			addSampler(TileType.SteppeHighGrassland,
				new List<SampleOutcome>()
				{
					new SampleOutcome(25,1000),
					new SampleOutcome(31,600),
				});
			addSampler(TileType.SteppeGrove,
				new List<SampleOutcome>()
				{
					new SampleOutcome(6,1000),
				});
			addSampler(TileType.SteppeScreeSlope,
				new List<SampleOutcome>()
				{
					new SampleOutcome(1,1000),
				});
			addSampler(TileType.SteppeMoor,
				new List<SampleOutcome>()
				{
					new SampleOutcome(26,1000),
					new SampleOutcome(31,1000),
					new SampleOutcome(3,700),
				});
			addSampler(TileType.SteppeRiver,
				new List<SampleOutcome>()
				{
					new SampleOutcome(26,1000),
					new SampleOutcome(2,1000),
				});
			addSampler(TileType.SteppeRuins,
				new List<SampleOutcome>()
				{
					new SampleOutcome(27,1000),
					new SampleOutcome(28,1000),
				});
			addSampler(TileType.VillageGraveyard,
				new List<SampleOutcome>()
				{
					new SampleOutcome(70,1000),
					new SampleOutcome(5,400),
				});
			addSampler(TileType.VillagePark,
				new List<SampleOutcome>()
				{
					new SampleOutcome(6,1000),
					new SampleOutcome(31,600),
				});
			addSampler(TileType.VillageMine,
				new List<SampleOutcome>()
				{
					new SampleOutcome(71, 1000),
					new SampleOutcome(1, 500),
				});
			addSampler(TileType.VillageMeadow,
				new List<SampleOutcome>()
				{
					new SampleOutcome(25, 1000),
					new SampleOutcome(5, 700),
				});
			addSampler(TileType.VillageDestroyedHouses,
				new List<SampleOutcome>()
				{
					new SampleOutcome(66, 1000),
				});
			// VillageMarket lists eight outcomes, all with 1000 as the second integer.
			// VillageMarketCampaign below keeps only the last of them, 155.
			addSampler(TileType.VillageMarket,
				new List<SampleOutcome>()
				{
					new SampleOutcome(100, 1000),
					new SampleOutcome(101, 1000),
					new SampleOutcome(102, 1000),
					new SampleOutcome(103, 1000),
					new SampleOutcome(104, 1000),
					new SampleOutcome(105, 1000),
					new SampleOutcome(106, 1000),
					new SampleOutcome(155, 1000),
				});
			addSampler(TileType.VillageMarketCampaign,
				new List<SampleOutcome>()
				{
					new SampleOutcome(155, 1000),
				});
			addSampler(TileType.VillageBattlefield,
				new List<SampleOutcome>()
				{
					new SampleOutcome(86, 1000),
				});
			addSampler(TileType.MagicalTrees,
				new List<SampleOutcome>()
				{
					new SampleOutcome(6, 1000),
					new SampleOutcome(31, 500),
				});
			addSampler(TileType.MagicalGlade,
				new List<SampleOutcome>()
				{
					new SampleOutcome(25, 1000),
					new SampleOutcome(5, 700),
				});
			addSampler(TileType.MagicalLake,
				new List<SampleOutcome>()
				{
					new SampleOutcome(26, 1000),
					new SampleOutcome(1, 400),
				});
			addSampler(TileType.MagicalCanyon,
				new List<SampleOutcome>()
				{
					new SampleOutcome(71, 1000),
					new SampleOutcome(1, 400),
				});
			addSampler(TileType.MagicalWitchHouse,
				new List<SampleOutcome>()
				{
					new SampleOutcome(119, 1000),
					new SampleOutcome(52, 750),
					new SampleOutcome(118, 250),
				});
			addSampler(TileType.MagicalMushroomCircle,
				new List<SampleOutcome>()
				{
					new SampleOutcome(70, 1000),
				});
			addSampler(TileType.MagicalOutpost,
				new List<SampleOutcome>()
				{
					new SampleOutcome(15, 1000),
				});
			addSampler(TileType.MagicalRuinSentinel,
				new List<SampleOutcome>()
				{
					new SampleOutcome(123, 1000),
				});
			// MageTowerRoom and MageTowerTrap share the first integers 126, 127 and 31. They
			// differ only in the second integer given with 127: 900 here and 1000 for the trap.
			addSampler(TileType.MageTowerRoom,
				new List<SampleOutcome>()
				{
					new SampleOutcome(126, 1100),
					new SampleOutcome(127, 900),
					new SampleOutcome(31, 700),
				});
			addSampler(TileType.MageTowerTrap,
				new List<SampleOutcome>()
				{
					new SampleOutcome(126, 1100),
					new SampleOutcome(127, 1000),
					new SampleOutcome(31, 700),
				});
			addSampler(TileType.MageTowerGarden,
				new List<SampleOutcome>()
				{
					new SampleOutcome(25, 1000),
					new SampleOutcome(5, 800),
				});
			addSampler(TileType.MageTowerBasin,
				new List<SampleOutcome>()
				{
					new SampleOutcome(26, 1000),
					new SampleOutcome(70, 650),
				});
			addSampler(TileType.MageTowerLibrary,
				new List<SampleOutcome>()
				{
					new SampleOutcome(128, 1000),
					new SampleOutcome(40, 600),
				});
			// The first outcome carries 2000, the only second integer above 1100 in this method.
			addSampler(TileType.MageTowerKitchen,
				new List<SampleOutcome>()
				{
					new SampleOutcome(52, 2000),
					new SampleOutcome(18, 1000),
					new SampleOutcome(57, 1000),
					new SampleOutcome(12, 1000),
					new SampleOutcome(30, 1000),
				});
			// Both elevator types get identical single-outcome lists, built as separate group
			// objects.
			addSampler(TileType.MageTowerElevatorUp,
				new List<SampleOutcome>()
				{
					new SampleOutcome(127, 1000),
				});
			addSampler(TileType.MageTowerElevatorDown,
				new List<SampleOutcome>()
				{
					new SampleOutcome(127, 1000),
				});
			addSampler(TileType.MageTowerStairsUp,
				new List<SampleOutcome>()
				{
					new SampleOutcome(142, 1000),
				});
			addSampler(TileType.MageTowerStairsDown,
				new List<SampleOutcome>()
				{
					new SampleOutcome(143, 1000),
				});
			addSampler(TileType.MageTowerBoss,
				new List<SampleOutcome>()
				{
					new SampleOutcome(86, 1000),
				});
			addSampler(TileType.MageTowerGate,
				new List<SampleOutcome>()
				{
					new SampleOutcome(15, 1000),
				});
			addSampler(TileType.FinalTile,
				new List<SampleOutcome>()
				{
					new SampleOutcome(154, 1000),
				});
			// These four types get a group with no outcomes rather than staying null. Together
			// with the None group from the constructor, this leaves every ItemSamplers slot
			// non-null.
			addSampler(TileType.BlackBox, new List<SampleOutcome>());
			addSampler(TileType.Chocolate, new List<SampleOutcome>());
			addSampler(TileType.TradeShopSmallEnd, new List<SampleOutcome>());
			addSampler(TileType.TradeShopSpecial, new List<SampleOutcome>());


		}
		/// <summary>
		/// Replaces the slot at (int)tileType and passes the same int as the group's second
		/// argument, so the SteppeMoor group (9) is built with 9. All groups share
		/// RandomGeneratorType.ExploreItemsPerTileType.
		/// </summary>
		private void addSampler(TileType tileType, List<SampleOutcome> items)
		{
			ItemSamplers[(int)tileType] = new SampleOutcomeGroup(
				GameStateManagerImpl.RandomGeneratorType.ExploreItemsPerTileType,
				(int)tileType,
				items);
		}
		/// <summary>
		/// Builds the tile only and keeps no reference to it. The type is passed as its int, the
		/// same form the per-type tables here are indexed by, and the other arguments go through
		/// unchanged.
		/// </summary>
		public Tile createTile(TileType tileType, int indexX, int indexY, int id, bool travelTile)
		{
			return new Tile((int)tileType, indexX, indexY, id, travelTile);
		}
		/// <summary>
		/// Rebuilds the candidate list on every call from TileTypes minus
		/// TileTypesProtectedFromGlitch, so it reflects the current contents of that public list.
		/// With the constructor's list there are 25 candidates, and UtilRandom.randomElement picks
		/// one of them.
		/// </summary>
		public int getRandomGlitchTileType()
		{
			List<TileType> types = new List<TileType>();
			foreach (TileType type in TileTypes)
			{
				// The enum is cast so it matches the list's int elements. A TileType added to the
				// enum becomes a candidate unless it is also added to the protected list.
				if (!TileTypesProtectedFromGlitch.Contains((int)type))
				{
					types.Add(type);
				}
			}
			// The list is empty only when every tile type has been added to the protected list.
			if (types.Count > 0)
			{
				return (int)UtilRandom.randomElement(types);
			}
			// Fallback for an empty candidate list; ForestTrees is returned even though it is not
			// drawn at random here.
			return (int)TileType.ForestTrees;
		}
	}
}
