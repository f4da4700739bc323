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
            GameRun.frames(30);

            Assert.Empty(GameRun.CrashLogs);
            Assert.Equal(GameStateManagerImpl.GameMode.MainMenu, M.Game.Mode);
            Assert.True(M.Gui.MainMenu.IsActive);
            Assert.Same(M.Gui, Manager2D.GuiManager);
            Assert.Same(M.Draw, Manager2D.DrawManager);
            Assert.Same(M.Input, Manager2D.InputManager);
            Assert.Equal("Campaign", M.Gui.Localization.get(TextFlag.MainMenu, 0));
        }
    }
}
