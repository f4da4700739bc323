using BrushwoodBuddies.lib.managers;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    public class StartTests
    {
        [Fact]
        public void gameStartsIntoTheMainMenuWithItsManagersJoined()
        {
            Game1 game = GameRun.Game;

            Assert.Empty(GameRun.CrashLogs);
            Assert.Equal(GameStateManagerImpl.GameMode.MainMenu, GameRun.FirstMode);
            Assert.True(GameRun.FirstMainMenuActive);
            Assert.True(GameRun.FirstManagersJoined);
            Assert.Equal("Campaign", M.Gui.Localization.get(TextFlag.MainMenu, 0));
        }
    }
}
