using BrushwoodBuddies.lib.managers;
using LORDELOR.managers;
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
            Assert.Same(M.Gui, Manager2D.GuiManager);
            Assert.Same(M.Draw, Manager2D.DrawManager);
            Assert.Same(M.Input, Manager2D.InputManager);
            Assert.Equal("Campaign", M.Gui.Localization.get(TextFlag.MainMenu, 0));
        }
    }
}
