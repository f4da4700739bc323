using System;
using System.Collections.Generic;
using System.Reflection;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.collision;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class AgentTests
    {
        private class StepRight : Logical
        {
            public override void update(GameTime gameTime) { ((MovableSimple)Parent.MovablePart).moveRight(); }
        }

        private static Agent boxed(float x, float y)
        {
            return new Agent("box", null, new Bodily(x, y, 10, 10), new CollisionableBoxed(), new MovableSimple(3f), null, null);
        }

        [Fact]
        public void agentGivesItselfToItsPartsAndMovesItsBodyOnUpdate()
        {
            typeof(Game2D).GetField("timeBetweenTicks", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 16);
            Agent agent = new Agent("walker", null, new Bodily(0f, 0f, 10, 20), null, new MovableSimple(3f), null, new StepRight());
            Assert.Same(agent, agent.BodilyPart.Parent);
            Assert.Same(agent, agent.MovablePart.Parent);
            Assert.Same(agent, agent.LogicalPart.Parent);

            agent.update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
            agent.update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
            Assert.Equal(new Vector2(6, 0), agent.BodilyPart.Position);
            Assert.Equal(new Vector2(11, 20), agent.BodilyPart.BottomCenter);

            agent.BodilyPart.Center = new Vector2(100, 100);
            Assert.Equal(new Rectangle(95, 90, 10, 20), agent.BodilyPart.Body);
        }

        [Fact]
        public void boxesCollideOnlyWhenTheTranslationMakesThemOverlap()
        {
            Agent mover = boxed(0, 0), wall = boxed(20, 0);
            List<Agent> targets = new List<Agent> { mover, wall };

            Assert.False(mover.CollisionablePart.collideTargets(targets, new Vector2(10, 0)));
            List<CollisionResult> hits = mover.CollisionablePart.collideGetTargets(targets, new Vector2(15, 0));
            Assert.Same(wall, Assert.Single(hits).Holder);
            Assert.Equal(UtilFlags.Border.Left, hits[0].Border);
            Assert.Equal(UtilFlags.Border.Top, mover.CollisionablePart.collideGetTargets(targets, new Vector2(18, -5))[0].Border);

            wall.CollisionablePart.IsActive = false;
            Assert.False(mover.CollisionablePart.collideTargets(targets, new Vector2(15, 0)));
        }

        [Fact]
        public void boxAndLineCollideWhenTheLineCrossesTheBox()
        {
            Agent mover = boxed(0, 0);
            Agent fence = new Agent("fence", null, new Bodily(40f, -10f, 0, 0), new CollisionableLine(new List<Line> { new Line(0, 0, 0, 30) }), null, null, null);
            List<Agent> targets = new List<Agent> { fence };

            Assert.False(mover.CollisionablePart.collideTargets(targets, new Vector2(20, 0)));
            Assert.Same(fence, Assert.Single(mover.CollisionablePart.collideGetTargets(targets, new Vector2(35, 0))).Holder);
            Assert.True(fence.CollisionablePart.collideTargets(new List<Agent> { mover }, new Vector2(-35, 0)));
            Assert.False(fence.CollisionablePart.collideTargets(new List<Agent> { mover }, new Vector2(-20, 0)));
        }
    }
}
