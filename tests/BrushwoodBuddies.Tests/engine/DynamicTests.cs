using System;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class DynamicTests
    {
        private static GameTime ms(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void singleMovesThroughItsTargetsAndEnds()
        {
            var dyn = new Dynamic(Dynamic.Style.Single, new float[] { 0f, 1f, 0.5f }, 0.25f);
            dyn.update(ms(100));
            Assert.Equal(0f, dyn.Current); // not active yet
            dyn.activate();
            dyn.updateSeveralTimes(2);
            Assert.Equal(0.5f, dyn.Current, 3);
            dyn.updateSeveralTimes(3);
            Assert.Equal(0.75f, dyn.Current, 3);
            dyn.updateSeveralTimes(5);
            Assert.Equal(0.5f, dyn.Current, 3);
            Assert.True(dyn.IsEnded);
            Assert.False(dyn.Active);

            // integer speeds are milliseconds per step
            var timed = new Dynamic(Dynamic.Style.Single, new float[] { 0f, 10f }, 1000);
            timed.activate();
            timed.update(ms(500));
            Assert.Equal(5f, timed.Current, 3);
        }

        [Fact]
        public void stylesRepeatGoBackAndForthOrReturnOnce()
        {
            var repeated = new Dynamic(Dynamic.Style.Repeated, new float[] { 0f, 1f }, 0.25f);
            repeated.activate();
            repeated.updateSeveralTimes(5);
            Assert.Equal(0.25f, repeated.Current, 3);
            Assert.True(repeated.Active);

            var bump = new Dynamic(Dynamic.Style.Bump, new float[] { 0f, 1f }, 0.25f);
            bump.activate();
            bump.updateSeveralTimes(6);
            Assert.Equal(0.5f, bump.Current, 3);
            bump.updateSeveralTimes(4);
            Assert.Equal(0.5f, bump.Current, 3);
            Assert.True(bump.Active);

            var there = new Dynamic(Dynamic.Style.ReverseSingle, new float[] { 0f, 1f }, 0.5f);
            there.reset(true);
            there.updateSeveralTimes(2);
            Assert.Equal(1f, there.Current, 3);
            Assert.Equal(1, there.CurrentStation);
            there.updateSeveralTimes(2);
            Assert.Equal(0f, there.Current, 3);
            Assert.True(there.IsEnded);
            Assert.Equal(3, there.StationCount);
        }

        [Fact]
        public void swappingPlaysTheTargetsBackwards()
        {
            var fade = new Dynamic(Dynamic.Style.Single, new float[] { 0f, 1f }, 0.1f);
            fade.activate();
            fade.updateSeveralTimes(3);
            fade.swapSmart(true); // turns back from where it is
            Assert.True(fade.IsSwapped);
            Assert.Equal(0f, fade.End);
            fade.updateSeveralTimes(1);
            Assert.Equal(0.2f, fade.Current, 3);

            fade.swap(true); // plays forward again from its start
            Assert.False(fade.IsSwapped);
            Assert.Equal(0f, fade.Current);
            fade.setToEnd();
            Assert.Equal(1f, fade.Current);
            Assert.True(fade.IsEnded);
        }

        [Fact]
        public void easedStylesStartSlowAndReachTheTarget()
        {
            foreach (var style in new[] { Dynamic.Style.EasedInOut, Dynamic.Style.Sigmoid, Dynamic.Style.In })
            {
                var eased = new Dynamic(style, new float[] { 0f, 1f }, 0.25f);
                eased.activate();
                eased.updateSeveralTimes(1);
                Assert.InRange(eased.Current, 0.001f, 0.2f);
                eased.updateSeveralTimes(3);
                Assert.Equal(1f, eased.Current, 3);
            }
        }
    }
}
