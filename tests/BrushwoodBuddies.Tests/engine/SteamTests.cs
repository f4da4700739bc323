using LORDELOR;
using LORDELOR.managers;
using LORDELOR.managers.sound;
using LORDELOR.managers.steam;
using Microsoft.Xna.Framework;
using Steamworks;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class SteamTests
    {
        static SteamManager start(bool steam)
        {
            Game2D.DoExit = false;
            Manager2D.SoundManager = new SoundManager { Containers = new SoundContainer[0] };
            Manager2D.Opts = new Options("test", 1024, 650) { Steam = steam };
            Manager2D.SteamManager = new SteamManager(true, 434820, new[] { "CraftingPerformed" },
                new[] { SteamStatHandler.DataTypeFlag.Int }, new[] { "ACHIEVEMENT_TURNIP" });
            Manager2D.SteamManager.initialize();
            return Manager2D.SteamManager;
        }

        [Fact]
        public void launchCheckExitsAndWhatIsStoredComesBackFromSteam()
        {
            SteamManager steam = start(true);
            Assert.True(Game2D.DoExit);

            steam.unlockAchievement("ACHIEVEMENT_TURNIP");
            steam.changeStat("CraftingPerformed", 3);
            steam.update(new GameTime());

            SteamManager next = start(true);
            Assert.False(next.Stats.getAchievementValue("ACHIEVEMENT_TURNIP"));
            next.update(new GameTime());
            next.onExit(new GameTime());
            Assert.True(next.Stats.IsSet);
            Assert.True(next.Stats.getAchievementValue("ACHIEVEMENT_TURNIP"));
            Assert.Equal(3, next.Stats.getStatValue("CraftingPerformed"));
        }

        [Fact]
        public void withSteamOffNothingOfSteamIsCalled()
        {
            SteamManager steam = start(false);
            steam.unlockAchievement("ACHIEVEMENT_TURNIP");
            steam.update(new GameTime());

            Assert.False(Game2D.DoExit);
            Assert.False(SteamAPI.IsSteamRunning());
            Assert.False(steam.Stats.getAchievementValue("ACHIEVEMENT_TURNIP"));
        }
    }
}
