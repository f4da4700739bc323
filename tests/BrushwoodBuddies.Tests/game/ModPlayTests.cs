using System.IO;
using System.Linq;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR;
using LORDELOR.managers;
using LORDELOR.managers.modding;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    /// <summary>
    /// A mod as a player uses it. The mods live outside the mods folders and are registered and processed as
    /// ModdingManagerImpl.loadMods does, then taken out again, so ModTests' loadMods sees only its own.
    /// </summary>
    public class ModPlayTests
    {
        static Mod register(string identifier, string processor, params string[] files)
        {
            string folder = Directory.CreateTempSubdirectory("bb_playmod").FullName;
            for (int i = 0; i < files.Length; i += 2)
                File.WriteAllText(Path.Combine(folder, files[i]), files[i + 1]);
            File.WriteAllBytes(Path.Combine(folder, "texture_1.png"), System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            Mod mod = new Mod { Identifier = identifier, ProcessorIdentifier = processor };
            M.Modding.registerMod(mod, new FileContainer(folder));
            return mod;
        }

        [Fact]
        public void theModdedScenarioStartsFromScoreAttackWithItsTilesAndItemsAndOnlyThereCraftsItsRecipe()
        {
            GameRun.frames(1);
            Mod mod = register("playberries", "brushmod",
                "items.xml", "<ItemSetModDescriptor><ItemTextureId>1</ItemTextureId><ItemTextureItemsPerRow>2</ItemTextureItemsPerRow><Items>"
                + "<ItemModDescriptor><Flag>PLAYBERRY</Flag><Name>Berry</Name><SoundTheme>Wood</SoundTheme><IsListed>true</IsListed></ItemModDescriptor>"
                + "<ItemModDescriptor><Flag>PLAYJAM</Flag><Name>Jam</Name><SoundTheme>Water</SoundTheme><IsListed>true</IsListed></ItemModDescriptor></Items></ItemSetModDescriptor>",
                "tiles.xml", "<TileSetModDescriptor><TileTextureId>1</TileTextureId><TileTextureTilesPerRow>1</TileTextureTilesPerRow><Tiles><TileModDescriptor>"
                + "<Flag>PLAYBUSH</Flag><DecorationReference>FORESTTREES</DecorationReference><FloorReference>1</FloorReference>"
                + "<Outcomes><TileOutcomeModDescriptor><Outcome>PLAYBERRY</Outcome><Tokens>1</Tokens></TileOutcomeModDescriptor></Outcomes></TileModDescriptor></Tiles></TileSetModDescriptor>",
                "recipes.xml", "<RecipeSetModDescriptor><Recipes><RecipeModDescriptor><Incomes><string>PLAYBERRY</string></Incomes><Protections />"
                + "<Outcomes><RecipeOutcomeModDescriptor><Outcome>PLAYJAM</Outcome><Tokens>1</Tokens></RecipeOutcomeModDescriptor></Outcomes></RecipeModDescriptor></Recipes></RecipeSetModDescriptor>",
                "scenario.xml", "<ScenarioModDescriptor><Identifier>playland</Identifier><Name>Berry land</Name><CanBeSaved>true</CanBeSaved><AreRecipesAvailable>true</AreRecipesAvailable>"
                + "<Creatures><CreatureDescriptor><Creature>WOODY</Creature><StartBoardIndex>0</StartBoardIndex><EndBoardIndex>1</EndBoardIndex></CreatureDescriptor></Creatures>"
                + "<Boards><BoardModDescriptor><SizeX>3</SizeX><SizeY>3</SizeY><Environment>FOREST</Environment><ClueItems /><TilesAreRandomized>true</TilesAreRandomized>"
                + "<Tiles><string>PLAYBUSH</string></Tiles><ItemsAreRandomized>true</ItemsAreRandomized><Items><string>PLAYBERRY</string></Items></BoardModDescriptor></Boards></ScenarioModDescriptor>");
            Scenario scenario = null;
            try
            {
                mod.process();
                scenario = M.Game.Scenarios.getByIdentifier("playland");
                Recipe recipe = M.Game.Recipes.AllRecipes.Single(r => r.ModIdentifier == "playberries");
                int berry = M.Game.ItemMap.get2("PLAYBERRY");

                M.Gui.MainMenu.ScoreBoardSelection.hide();
                M.Gui.MainMenu.ScoreBoardSelection.show();
                Assert.True(M.Game.Scenarios.Scenarios[M.Gui.MainMenu.ScoreBoardSelection.BoardButtons[0].Tag].IsModded);
                M.Gui.MainMenu.ScoreBoardSelection.BoardButtons.First(b => b.Tag == scenario.TypeIndex).click();
                GameRun.frames(30);

                Assert.Same(scenario, M.Game.State.Scenario);
                TileBoard board = M.Game.State.Board;
                Assert.Contains(board.Tiles, t => t.TileTypeIndex == M.Game.TileMap.get2("PLAYBUSH"));
                Assert.True(recipe.isValid());
                board.Tiles.First(t => t.ItemTypeIndex == berry).IsSelected = true;
                GameRun.frames(2);
                board.performCrafting();
                GameRun.frames(30);
                Assert.Contains(board.Tiles, t => t.ItemTypeIndex == M.Game.ItemMap.get2("PLAYJAM"));
                Assert.Empty(GameRun.CrashLogs);

                M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
                GameRun.frames(2);
                Assert.False(recipe.isValid());
            }
            finally
            {
                M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
                GameRun.frames(2);
                M.Modding.Mods.Remove(mod);
                M.Modding.HighestGlobalTextureIdAssigned -= mod.Content.AssetTextureCount;
                M.Game.Scenarios.Scenarios.Remove(scenario);
            }
        }

        [Fact]
        public void aMalformedDescriptorEndsInLoadModsOwnCatchInTheCrashLogAndTheGameGoesOn()
        {
            GameRun.frames(1);
            string userData = M.Opts.UserDataFolderPath;
            bool loadMods = M.Opts.LoadMods, doExit = Game2D.DoExit;
            Mod[] mods = M.Modding.Mods.ToArray();
            int items = M.Game.Items.ItemsByType.Count;
            M.Opts.UserDataFolderPath = Directory.CreateTempSubdirectory("bb_badmod").FullName;
            string folder = M.Opts.getOrCreateUserDataPath("mods") + "broken";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "mod.xml"), "<Mod><Identifier>broken</Identifier><ProcessorIdentifier>brushmod</ProcessorIdentifier></Mod>");
            File.WriteAllText(Path.Combine(folder, "items.xml"), "<ItemSetModDescriptor><Items><ItemModDescriptor>");
            try
            {
                M.Opts.LoadMods = true;
                // a debug manager of its own, so the game's own one still writes the first crash log of a later frame
                Manager2D.DebugManager = new DebugManagerImpl();
                M.Modding.loadMods();

                string log = File.ReadAllText(Directory.GetFiles(M.Opts.getOrCreateUserDataPath("crashlogs")).Single());
                Assert.Contains("BrushmodProcessor.process", log);
                Assert.Equal(items, M.Game.Items.ItemsByType.Count);
            }
            finally
            {
                GameRun.join();
                M.Opts.UserDataFolderPath = userData;
                M.Opts.LoadMods = loadMods;
                Game2D.DoExit = doExit;
                M.Modding.Mods.Clear();
                M.Modding.Mods.AddRange(mods);
            }
            GameRun.frames(2);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void aLanguageModIsReadForItsCode()
        {
            GameRun.frames(1);
            string english = File.ReadAllText("Content/languages/language_english.xml");
            Mod mod = register("language_pirate", "language",
                "language_pirate.xml", english.Replace(">Campaign<", ">Voyage<"));
            try
            {
                M.Gui.Localization.load("pirate");
                Assert.Equal("Voyage", M.Gui.Localization.get(TextFlag.MainMenu, 0));
            }
            finally
            {
                M.Modding.Mods.Remove(mod);
                M.Gui.resetLanguage();
            }
        }
    }
}
