using System.IO;
using System.Linq;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.gui;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    public class CampaignTests
    {
        private const string Campaign = "Campaign1";
        private static int Tree = (int)ItemHandler.ItemType.Tree, Apple = (int)ItemHandler.ItemType.Apple;

        private static TileBoard Board { get { return M.Game.State.Board; } }

        /// <summary>Back to the main menu with no campaign saved, then Campaign: the board selection, faded in.</summary>
        private static CampaignBoardSelectionManager openBoardSelection()
        {
            GameRun.frames(1);
            M.Game.startGameSession(0);
            M.Gui.MainMenu.show();
            M.Gui.MainMenu.deleteCampaign(1);
            M.Gui.MainMenu.CampaignButton.click();
            CampaignBoardSelectionManager selection = M.Gui.MainMenu.CampaignBoardSelection;
            for (int i = 0; i < 200 && selection.Alpha < 1; i++)
                GameRun.frames(1);
            return selection;
        }

        private static void startBoard1()
        {
            openBoardSelection().BoardButtons[0].click();
            GameRun.frames(1);
        }

        private static Creature creature(CreatureHandler.CreatureType type)
        {
            return M.Game.State.Creatures.Creatures.First(c => c.CreatureTypeIndex == (int)type);
        }

        [Fact]
        public void boardSelectionStartsANewCampaignOnBoard1AndKeepsLaterBoardsLocked()
        {
            CampaignBoardSelectionManager selection = openBoardSelection();
            Assert.Equal(46, selection.BoardButtons.Count);
            selection.RightButton.click();
            Assert.Equal(1, selection.Index);
            selection.LeftButton.click();
            selection.BoardButtons[1].click();
            Assert.Equal(GameStateManagerImpl.GameMode.MainMenu, M.Game.Mode);

            selection.BoardButtons[0].click();
            Assert.Equal(GameStateManagerImpl.GameMode.Playing, M.Game.Mode);
            Assert.Equal(Campaign, M.Game.State.Scenario.Identifier);
            Assert.Equal(1, M.Game.State.BoardIndex);
            Assert.Equal(Tree, Board.Tiles.Single().ItemTypeIndex);
            Assert.Equal(2, M.Gui.Hints.Hints.Count);
            GameRun.frames(2);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void craftingNeedsEnoughHappyCreaturesAndPutsTheOutcomeOnTheTile()
        {
            startBoard1();
            Tile tile = Board.Tiles[0];
            Creature woody = creature(CreatureHandler.CreatureType.Woody);
            tile.IsSelected = true;
            Assert.True(Board.IsSelectionPerfect);
            Assert.Contains(Apple, Board.PotentialOutcomeItems);

            woody.modifyHearts(-M.Params.MaxHearts, true, false);
            M.Gui.IngameMenu.CraftButton.click();
            Assert.Equal(Tree, tile.ItemTypeIndex);
            Assert.False(tile.IsSelected);

            woody.modifyHearts(1, true, false);
            tile.IsSelected = true;
            M.Gui.IngameMenu.CraftButton.click();
            Assert.Equal(Apple, tile.ItemTypeIndex);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void discardingEmptiesTheTilesWoodyGainsAHeartTheOthersLoseOne()
        {
            startBoard1();
            M.Game.State.changeBoard(5, false);
            Creature woody = creature(CreatureHandler.CreatureType.Woody), turnip = creature(CreatureHandler.CreatureType.Turnip);
            woody.modifyHearts(-2, true, false);
            Board.Tiles[0].IsSelected = true;
            M.Gui.IngameMenu.DiscardButton.click();
            Assert.Equal((int)ItemHandler.ItemType.None, Board.Tiles[0].ItemTypeIndex);
            Assert.Equal(M.Params.MaxHearts - 1, woody.Hearts);
            Assert.Equal(M.Params.MaxHearts - 1, turnip.Hearts);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void solvingABoardBuildsAndSavesTheNextOneAndTheLastEndsOnTheCredits()
        {
            startBoard1();
            Board.Tiles[0].IsSelected = true;
            Board.performCrafting();
            GameRun.frames(1);
            Assert.True(Board.IsInTravelingMode);
            Board.travel();
            Assert.Equal(2, M.Game.State.BoardIndex);
            Assert.Equal(2, M.Game.tempLoadSaveGame().BoardIndexPlayedMax);
            Assert.True(File.Exists(M.Game.GameStateFile.buildFullPath(new[] { Campaign }, "hash")));

            M.Game.State.changeBoard(46, false);
            Board.travel();
            GameRun.frames(1);
            Assert.True(M.Gui.MainMenu.IsActive);
            Assert.True(M.Gui.MainMenu.AreCreditsShown);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void menuSavesTheBoardAndTheBoardSelectionContinuesIt()
        {
            startBoard1();
            M.Game.State.changeBoard(7, false);
            string[] items = Board.Tiles.Select(t => t.Item.EnumType.ToString()).ToArray();
            M.Gui.IngameMenu.menuMessageEvent(1);
            Assert.True(M.Gui.MainMenu.IsActive);
            Assert.True(M.Gui.MainMenu.CampaignDeleteButton.Visible);

            M.Gui.MainMenu.CampaignButton.click();
            for (int i = 0; i < 200 && M.Gui.MainMenu.CampaignBoardSelection.Alpha < 1; i++)
                GameRun.frames(1);
            M.Gui.MainMenu.CampaignBoardSelection.BoardButtons[6].click();
            Assert.Equal(7, M.Game.State.BoardIndex);
            Assert.Equal(items, Board.Tiles.Select(t => t.Item.EnumType.ToString()).ToArray());
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void aMouseClickOnYesGoesBackToTheMainMenuOnlyAndTheNextBoardTakesTileClicks()
        {
            startBoard1();
            M.Gui.IngameMenu.MenuButton.click();
            for (int i = 0; i < 100 && M.Gui.Messages.Fade.Current < 1; i++)
                GameRun.frames(1);
            GameRun.click(M.Gui.Messages.YesButton.Position); // the main menu's Options button lies beneath it
            GameRun.frames(5);
            Assert.True(M.Gui.MainMenu.IsActive);
            Assert.False(M.Gui.MainMenu.Options.IsActive);

            M.Gui.MainMenu.ScoreAttackButton.click();
            M.Gui.MainMenu.ScoreBoardSelection.BoardButtons.First(b => b.Tag == (int)ScenarioHandler.ScenarioType.ScoreTimeForest).click();
            for (int i = 0; i < 100 && !M.Gui.IsIngameInteractionAllowed; i++)
                GameRun.frames(1);
            GameRun.click(M.Map.Board.Tiles.Tiles[0].BodilyPart.Center);
            Assert.True(Board.Tiles[0].IsSelected);
        }

        [Fact]
        public void theTravelBubbleTakesClicksWhereItFollowsItsTile()
        {
            startBoard1();
            var bubble = M.Gui.TravelTileBubble;
            M.Map.Board.Tiles.TravelTile.BodilyPart.Position += new Microsoft.Xna.Framework.Vector2(100, 50);
            bubble.update(new Microsoft.Xna.Framework.GameTime());
            Assert.True(bubble.Log.InputClick.InputMouse.Area.IsInRegion(bubble.BodilyPart.Center));
            Assert.True(bubble.Log.InputHover.InputMouse.Area.IsInRegion(bubble.BodilyPart.Center));
        }

        [Fact]
        public void restartRebuildsTheBoardWithoutSaving()
        {
            startBoard1();
            Board.Tiles[0].IsSelected = true;
            Board.performCrafting();
            M.Gui.IngameMenu.restartMessageEvent(1);
            Assert.Equal(1, M.Game.State.BoardIndex);
            Assert.Equal(Tree, Board.Tiles[0].ItemTypeIndex);
            Assert.False(M.Game.GameStateFile.exists(Campaign));
        }

        [Fact]
        public void aBoardSavedWithoutATravelItemIsLoadedWithoutOne()
        {
            startBoard1();
            Board.TravelItem = -1;
            M.Game.save();
            M.Game.loadSaveGame(Campaign);
            Assert.Equal(-1, Board.TravelItem); // not 0, the empty tile's item, which travels at once
            M.Gui.MainMenu.deleteCampaign(1);
        }

        [Fact]
        public void aSaveWithAWrongHashIsRefused()
        {
            startBoard1();
            M.Game.save();
            File.WriteAllText(M.Game.GameStateFile.buildFullPath(new[] { Campaign }, "hash"), "0");
            Assert.Throws<FileLoadException>(() => M.Game.tempLoadSaveGame());
            M.Game.GameStateFile.IsInvalidated = false;
            M.Gui.MainMenu.deleteCampaign(1);
        }
    }
}
