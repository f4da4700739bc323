using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LORDELOR;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.gui;
using Microsoft.Xna.Framework;
using Steamworks;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    public class ScoreTests
    {
        /// <summary>From the main menu, opens Score Attack and clicks the given board, as a player does.</summary>
        static Scenario startScoreBoard(ScenarioHandler.ScenarioType board)
        {
            M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
            GameRun.frames(2);
            if (!M.Gui.MainMenu.ScoreBoardSelection.IsActive)
                M.Gui.MainMenu.ScoreAttackButton.click();
            M.Gui.MainMenu.ScoreBoardSelection.BoardButtons.First(b => b.Tag == (int)board).click();
            GameRun.frames(2);
            Assert.Equal(GameStateManagerImpl.GameMode.Playing, M.Game.Mode);
            Assert.Equal((int)board, M.Game.State.ScenarioTypeIndex);
            return M.Game.State.Scenario;
        }

        [Fact]
        public void aTimeAttackRunEndsWithItsScoreMedalAndRankInTheLocalLeaderboardKeptInTheProfile()
        {
            GameRun.frames(1);
            Scenario scenario = startScoreBoard(ScenarioHandler.ScenarioType.ScoreTimeForest);
            Assert.Equal("Forest Time Attack", scenario.Name);
            EndingScreenManager ending = M.Gui.EndingScreen;
            Assert.False(ending.IsActive);

            M.Game.State.Score = scenario.PointsForGold;
            M.Game.State.ScoreModeTimeStarted = true;
            M.Game.State.ScoreModeData = 20;
            GameRun.frames(3);

            LeaderboardEntry entry = M.Game.Player.Leaderboards.LastAddedOwnEntry;
            Assert.True(ending.IsActive);
            Assert.Equal(EndingScreenManager.EndingScreenModeType.Scoring, ending.Mode);
            Assert.Equal(scenario.PointsForGold, entry.Score);
            Assert.Equal(3, ending.Medal);
            Assert.Equal(entry.Rank, ending.Rank);
            Assert.True(ending.NewPersonalBest);

            ending.YesButton.click();
            GameRun.frames(5);
            Assert.False(M.Game.Player.Leaderboards.IsSyncing);
            Assert.Equal(EndingScreenManager.EndingScreenModeType.Leaderboard, ending.Mode);
            Assert.Contains(ending.Entries, e => e.Parent == entry && e.Color == new Color(91, 255, 133));

            ending.YesButton.click();
            GameRun.frames(3);
            Assert.Equal(GameStateManagerImpl.GameMode.MainMenu, M.Game.Mode);
            Assert.True(M.Gui.MainMenu.ScoreBoardSelection.IsActive);
            Assert.True(M.Game.Player.Achievements.getOrRegisterEntry(AchievementManager.AchievementType.Challenger).State >= 1);

            M.Game.loadProfile();
            Assert.True(File.Exists(Path.Combine(GameRun.UserData, "BrushwoodBuddies", "profiles", "profile_player.hash")));
            Assert.Contains(M.Game.Player.Leaderboards.getBest((int)ScenarioHandler.ScenarioType.ScoreTimeForest, 1000),
                e => e.Timestamp == entry.Timestamp && e.Score == entry.Score);
            Assert.Equal(3, M.Game.Player.Leaderboards.getMedal((int)ScenarioHandler.ScenarioType.ScoreTimeForest));
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void aDiscardAttackRunEndsWhenItsDiscardsAreSpent()
        {
            GameRun.frames(1);
            startScoreBoard(ScenarioHandler.ScenarioType.ScoreDiscardForest);
            TileBoard board = M.Game.State.Board;
            M.Game.State.ScoreModeData = 0;
            board.Tiles.First(t => t.ItemTypeIndex != (int)ItemHandler.ItemType.None && board.canBeDiscarded(t.ItemTypeIndex)).IsSelected = true;

            board.discardSelectedItems();
            GameRun.frames(2);

            Assert.True(M.Gui.EndingScreen.IsActive);
            Assert.Equal(EndingScreenManager.EndingScreenModeType.Scoring, M.Gui.EndingScreen.Mode);
            Assert.Equal((int)ScenarioHandler.ScenarioType.ScoreDiscardForest, M.Game.Player.Leaderboards.LastAddedOwnEntry.ModeId);
            M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
            GameRun.frames(2);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void theLeaderboardButtonOfABoardShowsItsLeaderboardWithoutASpinnerLeftUp()
        {
            GameRun.frames(1);
            M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
            GameRun.frames(2);
            if (!M.Gui.MainMenu.ScoreBoardSelection.IsActive)
                M.Gui.MainMenu.ScoreAttackButton.click();
            M.Gui.MainMenu.ScoreBoardSelection.AttachedButtons.First(b => b != null && b.Tag == (int)ScenarioHandler.ScenarioType.ScoreTimeSteppe).click();
            GameRun.frames(5);

            Assert.True(M.Gui.EndingScreen.IsActive);
            Assert.Equal(EndingScreenManager.EndingScreenModeType.Leaderboard, M.Gui.EndingScreen.Mode);
            Assert.Equal((int)ScenarioHandler.ScenarioType.ScoreTimeSteppe, M.Gui.EndingScreen.ModeId);
            M.Gui.EndingScreen.YesButton.click();
            GameRun.frames(2);
            Assert.Equal(GameStateManagerImpl.GameMode.MainMenu, M.Game.Mode);
            Assert.Empty(GameRun.CrashLogs);
        }

        [Fact]
        public void theStandInServerAnswersANewerVersionAndTheMainMenuShowsTheNotice()
        {
            GameRun.frames(1);
            M.Game.Version.checkForUpdate();

            Assert.True(M.Game.Version.IsNewerAvailable, "python3 stubs/versionserver/versionserver.py must answer on localhost:80");
            Assert.Equal("1.1.6", M.Game.Version.Newest.ToString());
            Assert.Equal("Version 1.1.6 is available!", M.Gui.Localization.get(TextFlag.Labels, 12).Replace("#", M.Game.Version.Newest.ToString()));
        }

        [Fact]
        public void theVersionAnswerIsParsedNewerSameOrMalformed()
        {
            GameRun.frames(1);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
            try
            {
                foreach ((string answer, string newest, bool isNewer) in new[] {
                    ("1;1;6", "1.1.6", true), ("1;1;5", "1.1.5", false), ("1;1", "1.1.5", false), ("1;x;7", "1.1.5", false) })
                {
                    Task.Run(() => { using TcpClient client = server.AcceptTcpClient();
                        client.GetStream().Read(new byte[4096]);
                        client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n" + answer)); });
                    VersionManager version = new VersionManager();
                    version.checkForUpdate();

                    Assert.Equal(newest, version.Newest.ToString());
                    Assert.Equal(isNewer, version.IsNewerAvailable);
                }
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
            }
        }

        [Fact]
        public void behindTheSteamLaunchCheckAnUploadedScoreComesBackAndUnlocksAreStored()
        {
            GameRun.frames(1);
            Scenario scenario = startScoreBoard(ScenarioHandler.ScenarioType.ScoreTimeVillage);
            M.Opts.Steam = true;
            try
            {
                M.Steam.initialize();
                Assert.True(Game2D.DoExit);
                Game2D.DoExit = false; // the game as Steam starts it again
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.ItemAppears, (float)ItemHandler.ItemType.Rabbit);
                M.Game.State.Score = scenario.PointsForGold;
                M.Game.State.ScoreModeTimeStarted = true;
                M.Game.State.ScoreModeData = 20;
                GameRun.frames(3);
                for (int i = 0; i < 50 && M.Game.Player.Leaderboards.IsSyncing; i++)
                    GameRun.frames(1);

                Assert.False(M.Game.Player.Leaderboards.IsSyncing);
                Assert.Contains(M.Game.Player.Leaderboards.getBest(scenario.TypeIndex, 10), e => e.SteamID == M.Steam.SteamID && e.Score == scenario.PointsForGold);
                M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
                GameRun.frames(2);
                SteamUserStats.GetAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_CUTERABBIT.ToString(), out bool rabbit);
                SteamUserStats.GetStat(SteamManagerImpl.SteamStatFlagType.TotalGoldMedalsEarned.ToString(), out float golds);
                Assert.True(rabbit);
                Assert.True(golds >= 1);
                Assert.Equal(M.Game.Player.Achievements.getOrRegisterEntry(AchievementManager.AchievementType.Challenger).State, golds);
                Assert.Empty(GameRun.CrashLogs);
            }
            finally
            {
                M.Steam.onExit(new GameTime());
                M.Opts.Steam = false;
                M.Steam.initialize();
                Game2D.DoExit = false;
            }
        }

        [Fact]
        public void leaderboardsRankByScoreOldestFirstAndKeepTheBest()
        {
            GameRun.frames(1);
            LeaderboardManager board = new LeaderboardManager((int)ScenarioHandler.ScenarioType.ScoreTimeForest);
            Scenario scenario = M.Game.Scenarios.Scenarios[board.ModeId];
            foreach (int score in new[] { 100, scenario.PointsForSilver, scenario.PointsForSilver, 50 })
                board.addEntry(score);

            Assert.Equal(new[] { scenario.PointsForSilver, scenario.PointsForSilver, 100, 50 }, board.Entries.Select(e => e.Score));
            Assert.Equal(new[] { 1, 1, 2, 3 }, board.Entries.Select(e => e.Rank));
            Assert.True(board.Entries[0].Timestamp <= board.Entries[1].Timestamp);
            Assert.Equal(scenario.PointsForSilver, board.BestScoreEver);
            Assert.Equal(2, board.BestMedalEver);
        }

        [Fact]
        public void medalsFollowTheScenariosBronzeSilverAndGoldPoints()
        {
            GameRun.frames(1);
            Scenario scenario = M.Game.Scenarios.Scenarios[(int)ScenarioHandler.ScenarioType.ScoreDiscardSteppe];
            int[] scores = { scenario.PointsForBronze - 1, scenario.PointsForBronze, scenario.PointsForSilver - 1, scenario.PointsForSilver, scenario.PointsForGold };
            Assert.Equal(new[] { 0, 1, 1, 2, 3 },
                scores.Select(s => new LeaderboardEntry("u", -1, "n", s, 0, scenario.TypeIndex).Medal));
        }
    }
}
