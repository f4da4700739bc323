using System.IO;
using System.Linq;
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
            File.WriteAllText(Path.Combine(userData, "mods", "nomodxml", "texture_1.png"), "");

            Manager2D.Opts = new Options("BrushwoodBuddiesTests", 800, 600) { UserDataFolderPath = userData };
            ModdingManager modding = new ModdingManager();
            Manager2D.ModdingManager = modding;
            modding.loadMods();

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
    }
}
