using System.Collections.Generic;
using LORDELOR.common.condition;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class ConditionTests
    {
        private static readonly Condition T = new Condition();
        private static readonly Condition F = new ConditionNot(new Condition());

        [Fact]
        public void orAndXorFollowTheirTruthTables()
        {
            Assert.False(new ConditionOr(F, F).isTrue());
            Assert.True(new ConditionOr(T, F).isTrue());
            Assert.True(new ConditionOr(T, T).isTrue());

            Assert.False(new ConditionXor(F, F).isTrue());
            Assert.True(new ConditionXor(F, T).isTrue());
            Assert.False(new ConditionXor(T, T).isTrue());

            Assert.False(new ConditionOrs(new List<Condition> { F, F, F }).isTrue());
            Assert.True(new ConditionOrs(new List<Condition> { F, T, F }).isTrue());
            Assert.True(new ConditionOrs(new List<Condition> { F, T, F }).clone().isTrue());
        }
    }
}
