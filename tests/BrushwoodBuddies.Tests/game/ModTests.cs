using System.IO;
using System.Linq;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.managers;
using LORDELOR.managers.modding;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    public class ModTests
    {
        static void writeMod(string folder, string identifier)
        {
            Directory.CreateDirectory(folder);
            if (identifier != null)
                File.WriteAllText(Path.Combine(folder, "mod.xml"),
                    "<Mod><Identifier>" + identifier + "</Identifier><ProcessorIdentifier>language</ProcessorIdentifier></Mod>");
        }

        [Fact]
        public void modFoldersWithModXmlAreFoundAndOthersSkipped()
        {
            string userData = Directory.CreateTempSubdirectory("bb_mods").FullName;
            writeMod(Path.Combine(userData, "mods", "b"), "modtest_b");
            writeMod(Path.Combine(userData, "mods", "a"), "modtest_a");
            writeMod(Path.Combine(userData, "mods", "_hidden"), "modtest_hidden");
            writeMod(Path.Combine(userData, "mods", "nomodxml"), null);

            Options gameOptions = Manager2D.Opts;
            ModdingManager gameModding = Manager2D.ModdingManager;
            Manager2D.Opts = new Options("BrushwoodBuddiesTests", 800, 600) { UserDataFolderPath = userData };
            ModdingManager modding = new ModdingManager();
            Manager2D.ModdingManager = modding;
            modding.loadMods();
            Manager2D.Opts = gameOptions;
            Manager2D.ModdingManager = gameModding;

            string[] found = modding.Mods.Select(m => m.Identifier).Where(i => i.StartsWith("modtest_")).ToArray();
            Assert.Equal(new[] { "modtest_a", "modtest_b" }, found);
            Mod b = modding.getMod("language", "modtest_b");
            Assert.Equal(Path.Combine(userData, "mods", "b"), b.Files.ContainerPath);
            Assert.Equal(modding.Mods.IndexOf(b), b.UID);
        }

        [Fact]
        public void aSecondModWithTheSameIdentifierIsIgnored()
        {
            string first = Directory.CreateTempSubdirectory("bb_mod").FullName;
            string second = Directory.CreateTempSubdirectory("bb_mod").FullName;
            ModdingManager modding = new ModdingManager();
            modding.registerMod(new Mod { Identifier = "same", ProcessorIdentifier = "language" }, new FileContainer(first));
            modding.registerMod(new Mod { Identifier = "same", ProcessorIdentifier = "language" }, new FileContainer(second));

            Assert.Single(modding.Mods);
            Assert.Equal(first, modding.Mods[0].Files.ContainerPath);
        }

        [Fact]
        public void aBrushmodFolderPutsItsItemsRecipesScenarioAndTextureIntoTheGame()
        {
            GameRun.frames(1);
            string folder = Path.Combine(M.Opts.getOrCreateUserDataPath("mods"), "berries");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "mod.xml"), "<Mod><Identifier>berries</Identifier><ProcessorIdentifier>brushmod</ProcessorIdentifier></Mod>");
            File.WriteAllBytes(Path.Combine(folder, "texture_1.png"), System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            File.WriteAllText(Path.Combine(folder, "items.xml"), "<ItemSetModDescriptor><ItemTextureId>1</ItemTextureId><ItemTextureItemsPerRow>1</ItemTextureItemsPerRow><Items><ItemModDescriptor>"
                + "<Flag>BERRY</Flag><Name>Berry</Name><SoundTheme>Wood</SoundTheme><IsListed>true</IsListed></ItemModDescriptor></Items></ItemSetModDescriptor>");
            File.WriteAllText(Path.Combine(folder, "recipes.xml"), "<RecipeSetModDescriptor><Recipes><RecipeModDescriptor><Incomes><string>BERRY</string><string>ROCK</string></Incomes>"
                + "<Outcomes><RecipeOutcomeModDescriptor><Outcome>BERRY</Outcome><Tokens>1</Tokens></RecipeOutcomeModDescriptor></Outcomes><Protections /></RecipeModDescriptor></Recipes></RecipeSetModDescriptor>");
            File.WriteAllText(Path.Combine(folder, "scenario.xml"), "<ScenarioModDescriptor><Identifier>berryland</Identifier><Name>Berry land</Name><Creatures />"
                + "<Boards><BoardModDescriptor><SizeX>3</SizeX><SizeY>3</SizeY><Environment>FOREST</Environment><ClueItems /><TilesAreRandomized>true</TilesAreRandomized>"
                + "<Tiles><string>FORESTTREES</string></Tiles><ItemsAreRandomized>true</ItemsAreRandomized><Items><string>BERRY</string></Items></BoardModDescriptor></Boards></ScenarioModDescriptor>");

            M.Opts.LoadMods = true;
            try
            {
                M.Modding.loadMods();

                Item berry = M.Game.Items.ItemsByType[M.Game.ItemMap.get2("BERRY")];
                Assert.Equal("Berry", berry.ModdedName);
                Assert.Equal(1, M.Draw.Textures.get(berry.getTextureId()).Width);
                Assert.Contains(M.Game.Recipes.AllRecipes, r => r.IsModded && r.ModIdentifier == "berries");
                Assert.Contains(M.Game.Scenarios.Scenarios, s => s != null && s.IsModded && s.Identifier == "berryland");
            }
            finally
            {
                // the shared game goes on without the mod (its item stays registered, unlisted outside its scenario)
                M.Opts.LoadMods = false;
                Directory.Delete(folder, true);
                M.Game.Recipes.AllRecipes.RemoveAll(r => r.IsModded && r.ModIdentifier == "berries");
                M.Game.Scenarios.Scenarios.RemoveAll(s => s != null && s.IsModded && s.Identifier == "berryland");
            }
        }
    }
}
