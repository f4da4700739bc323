using LORDELOR.common;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class CommonTests
    {
        [Fact]
        public void regionBoxContainsItsEdgesAndNothingOutside()
        {
            RegionBox box = new RegionBox(10, 20, 30, 40);
            Assert.True(box.IsInRegion(new Vector2(10, 20)));
            Assert.True(box.IsInRegion(new Vector2(40, 60)));
            Assert.False(box.IsInRegion(new Vector2(41, 30)));
            Assert.False(box.IsInRegion(new Vector2(20, 19)));
        }

        [Fact]
        public void delayedBoolFlagExpiresAfterItsTurns()
        {
            DelayedBoolFlag flag = new DelayedBoolFlag(true, 2);
            Assert.False(flag.CurrentValue);
            flag.activate();
            Assert.True(flag.CurrentValue);
            flag.tick();
            Assert.True(flag.CurrentValue);
            flag.tick();
            Assert.False(flag.CurrentValue);
            Assert.False(flag.IsActive);
        }
    }
}
