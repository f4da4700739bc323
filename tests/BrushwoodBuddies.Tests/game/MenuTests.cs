using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.gui;
using BrushwoodBuddies.lib.managers.gui.recipescreen;
using LORDELOR.managers;
using LORDELOR.managers.gui.localization;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    /// <summary>
    /// The main menu's jobs besides the game modes: options, recipes screen, credits, exit, localization, crash log.
    /// </summary>
    public class MenuTests
    {
        private static MainMenuHandler menu()
        {
            Game1 game = GameRun.Game;
            if (M.Gui.RecipeScreen.IsActive) M.Gui.RecipeScreen.hide();
            M.Gui.MainMenu.show();
            GameRun.frames(30);
            return M.Gui.MainMenu;
        }

        [Fact]
        public void optionsPanelChangesTheOptionsWhenItCloses()
        {
            MainMenuHandler mainMenu = menu();
            OptionsManager options = mainMenu.Options;
            string name = M.Game.Player.Name;
            mainMenu.OptionsButton.click();
            GameRun.frames(5);
            Assert.True(options.IsActive);

            options.SliderMusicVolume.Progress = 0.7f;
            options.CheckHideBirds.IsChecked = true;
            options.EditMaximalParticleCount.Text = "123";
            options.EditHeartChangeDuration.Text = "2000000";
            options.EditPlayerName.Text = "Tester";
            options.CheckVSync.FontId = (int)FontName.BigText;
            GameRun.frames(1);
            Assert.Same(M.Draw.Fonts.get((int)FontName.BigText), ((LORDELOR.managers.gui.text.textelements.TextElementText)options.CheckVSync.Block.Lines[0].Elements[0]).Font);
            options.CheckVSync.FontId = (int)FontName.Normal;
            Assert.False(M.Opts.HideBirds);
            mainMenu.CreditsButton.click(); // any other main-menu button closes the panel
            GameRun.frames(5);

            Assert.False(options.IsActive);
            Assert.Equal(0.7f, M.Opts.VolumeMusic);
            Assert.True(M.Opts.HideBirds);
            Assert.Equal(123, M.Opts.MaximalParticleCount);
            Assert.Equal(1000000, M.Opts.HeartShownAfterChangeMs);
            Assert.Equal("Tester", M.Game.Player.Name);
            Assert.True(M.Game.Player.Achievements.getOrRegisterEntry(AchievementManager.AchievementType.Named).IsUnlocked);
            Assert.Empty(GameRun.CrashLogs);

            M.Opts.HideBirds = false;
            M.Game.Player.Name = name;
            mainMenu.hideCredits();
        }

        [Fact]
        public void exitSavesProfileAndSettingsWhichTheNextStartReads()
        {
            menu();
            string name = M.Game.Player.Name;
            float volume = M.Opts.VolumeMusic;
            M.Game.Player.Name = "Exiter";
            M.Opts.VolumeMusic = 0.25f;
            M.Opts.FullScreen = true;

            // the program's own exit path, as MonoGame calls it when the window closes (Game1, Game2D, Manager2D.onExit)
            typeof(Microsoft.Xna.Framework.Game).GetMethod("OnExiting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GameRun.Game, new object[] { null, EventArgs.Empty });
            string settings = Options.getDefaultHomeFolder(M.Params.GameTag) + "settings.xml";
            Assert.True(File.Exists(settings));
            Assert.Equal("Exiter", M.Game.PlayerProfileFile.load(M.Params.PlayerIdentifier).Name);
            OptionsImpl read = M.loadOptions();
            Assert.Equal(0.25f, read.VolumeMusic);
            Assert.True(read.FullScreen);

            // a settings file lacking fields keeps the defaults for them
            File.WriteAllText(settings, "<OptionsImpl><VolumeSound>0.9</VolumeSound></OptionsImpl>");
            read = M.loadOptions();
            Assert.Equal(0.9f, read.VolumeSound);
            Assert.Equal(new OptionsImpl().MouseWheelWeight, read.MouseWheelWeight);
            Assert.Equal("English", read.Language);

            // a broken settings file gives the defaults
            File.WriteAllText(settings, "<OptionsImpl><VolumeSound>");
            Assert.Equal(new OptionsImpl().VolumeSound, M.loadOptions().VolumeSound);

            File.Delete(settings);
            M.Game.Player.Name = name;
            M.Opts.VolumeMusic = volume;
            M.Opts.FullScreen = false;
            M.Game.saveProfile();
        }

        [Fact]
        public void validateOptionsClampsOutOfRangeValues()
        {
            GameRun.Game.ToString();
            OptionsImpl opts = new OptionsImpl
            {
                Language = "", ResolutionX = 10, ResolutionY = 100000, VolumeMusic = 3f, VolumeAmbient = -1f,
                GamepadTriggerZone = 2f, MaximalParticleCount = -5, DiscardKeyPressesUntilExecution = 0,
                DiscardKeyPressTimeWindowMs = 100000, MouseWheelWeight = 0f, UserDataFolderPath = "-1"
            };
            opts.validateOptions();

            Assert.Equal("English", opts.Language);
            Assert.Equal(1024, opts.ResolutionX);
            Assert.Equal(16000, opts.ResolutionY);
            Assert.Equal(1f, opts.VolumeMusic);
            Assert.Equal(0f, opts.VolumeAmbient);
            Assert.Equal(1f, opts.GamepadTriggerZone);
            Assert.Equal(0, opts.MaximalParticleCount);
            Assert.Equal(1, opts.DiscardKeyPressesUntilExecution);
            Assert.Equal(60000, opts.DiscardKeyPressTimeWindowMs);
            Assert.Equal(1f, opts.MouseWheelWeight);
            Assert.Equal(Options.getDefaultHomeFolder(M.Params.GameTag), opts.UserDataFolderPath);
        }

        [Fact]
        public void recipesScreenOpensFromTheMainMenuAndBrowsesRecipes()
        {
            MainMenuHandler mainMenu = menu();
            RecipeScreenHandler screen = M.Gui.RecipeScreen;
            mainMenu.RecipesButton.click();
            GameRun.frames(60);
            Assert.True(screen.IsActive);
            Assert.False(mainMenu.IsActive);
            Assert.Equal(M.Game.Items.generateItemIndexList().Count, screen.RecipeButtons.Count);

            // an item whose recipe has an ingredient that is crafted itself (the recipe line leaves out the stairs)
            RecipeButton item = screen.RecipeButtons.First(b => M.Game.Recipes.getIngredients(b.ItemIndex)
                .All(i => i != (int)ItemHandler.ItemType.Upstairs && i != (int)ItemHandler.ItemType.Downstairs)
                && M.Game.Recipes.getIngredients(b.ItemIndex).Any(i => i != b.ItemIndex && M.Game.Recipes.getIngredients(i).Count > 0));
            item.click();
            GameRun.frames(2);
            Assert.Equal(item.ItemIndex, screen.ShownIngredientIndex);
            ButtonItem ingredient = screen.Recipe.ItemButtons.First(b => b.ItemID != item.ItemIndex && M.Game.Recipes.getIngredients(b.ItemID).Count > 0);
            Assert.Equal(M.Game.Recipes.getIngredients(item.ItemIndex).Count + 1, screen.Recipe.ItemButtons.Count);

            ingredient.click();
            GameRun.frames(2);
            Assert.Equal(ingredient.ItemID, screen.ShownIngredientIndex);
            Assert.True(screen.BackButton.Visible);
            screen.BackButton.click();
            GameRun.frames(2);
            Assert.Equal(item.ItemIndex, screen.ShownIngredientIndex);

            screen.CloseButton.click();
            GameRun.frames(5);
            Assert.False(screen.IsActive);
            Assert.True(mainMenu.IsActive);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void creditsAreToggledFromTheMainMenu()
        {
            MainMenuHandler mainMenu = menu();
            mainMenu.CreditsButton.click();
            GameRun.frames(20);
            Assert.True(mainMenu.AreCreditsShown);
            Assert.True(mainMenu.FadeCredits.Current > 0.5f);

            mainMenu.CreditsButton.click();
            GameRun.frames(120);
            Assert.False(mainMenu.AreCreditsShown);
            Assert.Equal(0f, mainMenu.FadeCredits.Current);
        }

        private static string writeLanguage(string code, Func<XDocument, XDocument> change)
        {
            XDocument english = XDocument.Load("./Content/languages/language_english.xml");
            string file = M.Opts.getOrCreateUserDataPath("languages") + "language_" + code + ".xml";
            change(english).Save(file);
            return file;
        }

        private static LocalizationManager newLocalization()
        {
            return new LocalizationManager("./Content/languages", "language_", Enum.GetNames(typeof(TextFlag)), "english");
        }

        [Fact]
        public void switchingTheLanguageInOptionsReloadsTheTexts()
        {
            MainMenuHandler mainMenu = menu();
            string file = writeLanguage("german", doc =>
            {
                doc.Descendants("string").First(s => s.Value == "Campaign").Value = "Kampagne";
                return doc;
            });
            M.Gui.Localization = newLocalization(); // the language files are looked up at the start
            M.Gui.resetLanguage();
            mainMenu.OptionsButton.click();
            GameRun.frames(5);
            LORDELOR.managers.gui.LabeledSelector selector = mainMenu.Options.SelectorLanguage;
            selector.StateId = Array.IndexOf(selector.States, "German");
            mainMenu.OptionsButton.click();
            GameRun.frames(5);

            Assert.Equal("German", M.Opts.Language);
            Assert.Equal("Kampagne", M.Gui.Localization.get(TextFlag.MainMenu, 0));
            Assert.Empty(GameRun.CrashLogs);

            File.Delete(file);
            M.Opts.Language = "English";
            M.Gui.Localization = newLocalization();
            M.Gui.resetLanguage();
            Assert.Equal("Campaign", M.Gui.Localization.get(TextFlag.MainMenu, 0));
        }

        [Fact]
        public void languageFilesAreReadInTextFlagOrderWithEnglishAsFallback()
        {
            GameRun.Game.ToString();
            string file = writeLanguage("backwards", doc =>
            {
                XElement entries = doc.Root.Element("Entries");
                entries.ReplaceNodes(entries.Elements().Reverse().ToList());
                entries.Elements().First(e => e.Element("Name").Value == "Labels").Remove(); // the later entries keep their places
                entries.Elements().First(e => e.Element("Name").Value == "MainMenu").Element("Data").Elements().First().Value = "Backwards";
                return doc;
            });
            LocalizationManager localization = newLocalization();
            Assert.Contains("Backwards", localization.getLanguageIdentifiers());

            localization.load("backwards");
            Assert.Equal("Backwards", localization.get(TextFlag.MainMenu, 0));
            Assert.Equal("Recipes", localization.get(TextFlag.MainMenu, 2));
            Assert.Equal("Missing Language Variable (MainMenu;99)", localization.get(TextFlag.MainMenu, 99));
            localization.load("klingon");
            Assert.Equal("Campaign", localization.get(TextFlag.MainMenu, 0));
            File.Delete(file);
        }

        [Fact]
        public void anExceptionInAFrameIsWrittenToOneCrashLog()
        {
            menu();
            DebugManager debug = Manager2D.DebugManager;
            string userData = M.Opts.UserDataFolderPath;
            var buttons = M.Gui.RecipeScreen.RecipeButtons;
            DebugManagerImpl fresh = new DebugManagerImpl();
            fresh.initialize();
            Manager2D.DebugManager = fresh;
            M.Opts.UserDataFolderPath = Directory.CreateTempSubdirectory("bb_crash").FullName;
            try
            {
                M.Gui.RecipeScreen.RecipeButtons = null; // breaks every update
                GameRun.frames(3);
                string[] logs = Directory.GetFiles(M.Opts.getOrCreateUserDataPath("crashlogs"));
                Assert.Single(logs);
                Assert.StartsWith("crashlog_", Path.GetFileName(logs[0]));
                Assert.Contains("Exception", File.ReadAllText(logs[0]));
            }
            finally
            {
                M.Gui.RecipeScreen.RecipeButtons = buttons;
                Manager2D.DebugManager = debug;
                M.Opts.UserDataFolderPath = userData;
            }
        }
    }
}
