using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using LORDELOR.common.condition;
using LORDELOR.common.graph;
using LORDELOR.managers.draw.particle;
using LORDELOR.managers.draw.particle.behavior;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    /// <summary>Common helpers of the engine the game does not use.</summary>
    public class ExtrasCommonTests
    {
        [Fact]
        public void bezierPathRunsThroughItsCurvesFromStartToEnd()
        {
            var curve = new BezierCurve(new Vector2(0, 0), new Vector2(0, 10), new Vector2(10, 10), new Vector2(10, 0));
            Assert.Equal(new Vector2(5, 7.5f), curve.getPointOnCurve(0.5f));
            Assert.Equal(3f, curve.advanceDistance(3f).Length(), 0); // starts upwards, 30 px per t

            var path = new BezierPath("0,0, 0,10, 10,10, 10,0, 10,-10, 20,-10, 20,0");
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(10, 0), new Vector2(20, 0) }, new[] { 0f, 0.5f, 1f }.Select(path.getPointOnPath));
            for (int i = 0; i < 200 && path.CurrentT < 1f; i++) path.advanceDistance(1f);
            Assert.Equal(1f, path.CurrentT);
            Assert.Equal(new Vector2(20, 0), path.CachedPointOnPath);
        }

        [Fact]
        public void pieChartSlicesShareTheWholeCircle()
        {
            ExtrasGame.join();
            var pie = new Pie(Vector2.Zero, Color.White, 10f, MathHelper.PiOver2, 0f, 8, 0);
            Assert.True(pie.inRange(new Vector2(5, 5), 0f)); // first quarter, counter-clockwise from +x (y down)
            Assert.False(pie.inRange(new Vector2(5, -5), 0f) || pie.inRange(new Vector2(20, 1), 0f));

            var chart = new PieChart(Vector2.Zero, Color.Black, 0, new[] { Color.Red, Color.Green, Color.Blue }, new[] { Color.Red, Color.Green, Color.Blue }, 50f, 10f, 2f, 16, 0);
            chart.setPieValues(new[] { 1, 1, 2 });
            Assert.Equal(new[] { 0.25f, 0.25f, 0.5f }, Enumerable.Range(0, 3).Select(chart.getPieValue));
            Assert.Equal(-52f, chart.CenterVectors[2].Y, 2); // the half circle's middle points up
            chart.setPieOverlayValues(new[] { 1, 0, 1 });
            Assert.Equal(new[] { 0.25f, 0f, 0.25f }, Enumerable.Range(0, 3).Select(chart.getPieOverlayValue));
            chart.setPieBackValue(0, 0.9f); // never more than the others leave
            Assert.Equal(0.25f, chart.getPieValue(0), 4);
        }

        [Fact]
        public void conditionsCombineComparisonsAndCloneDeeply()
        {
            var low = new ConditionComparison(ConditionComparison.ComparisonType.Less, 5) { Value = 3 };
            var inRange = new ConditionComparison(ConditionComparison.ComparisonType.InRange, 0, 10) { Value = 12 };
            var rising = new ConditionComparison(ConditionComparison.BehaviorType.Increasing, 2) { PrevValue = 1, Value = 4 };
            var both = new ConditionAnd(low, rising);
            var all = new ConditionAnds(new List<Condition> { both, inRange });
            Assert.True(both.isTrue());
            Assert.False(all.isTrue());
            Assert.True(new ConditionNot(inRange).isTrue());
            Assert.Equal(new Condition[] { low, rising, inRange }, all.traverseSubConditions());

            Condition copy = both.clone();
            low.Value = 7;
            Assert.False(both.isTrue());
            Assert.True(copy.isTrue());
        }

        [Fact]
        public void timedQueueGivesOneElementPerInterval()
        {
            var queue = new TimedQueue<string>(100);
            queue.Elements.AddRange(new[] { "a", "b" });
            queue.update(ExtrasGame.ms(60));
            queue.update(ExtrasGame.ms(60));
            Assert.False(queue.Ready);
            queue.update(ExtrasGame.ms(10));
            Assert.True(queue.Ready);
            Assert.Equal("a", queue.pop());
            Assert.False(queue.Ready);
        }

        [Fact]
        public void breadthSearchBuildsTheTreeOfReachableNodes()
        {
            UndirectedNode a = new UndirectedNode(), b = new UndirectedNode(), c = new UndirectedNode(), d = new UndirectedNode(), lone = new UndirectedNode();
            foreach (var (x, y) in new[] { (a, b), (b, c), (a, d), (c, a) }) x.connect(y);

            TreeNode root = UtilAlgo.breadthSearch(a, new[] { a, b, c, d, lone });
            Assert.Equal(new[] { b, c, d }, root.Children.Select(n => n.Holder));
            Assert.False(root.holderInAllChildren(lone));
            b.connect(lone);
            root = UtilAlgo.breadthSearch(a, new[] { a, b, c, d, lone });
            Assert.True(root.holderInAllChildren(lone));
            Assert.Equal(new[] { a, b, lone }, root.getPathToChild(lone).Select(n => n.Holder));
        }

        [Fact]
        public void particleBehavioursBounceAndRotate()
        {
            var particle = new Particle { Location = new Vector2(0, 0), Velocity = new Vector2(1, 4) };
            var bounce = new BouncingParticleBehavior(10, 1);
            var spin = new RotationParticleBehavior(0.01f, UtilFlags.LeftOrRight.Left);
            var velocities = new List<float>();
            for (int i = 0; i < 8; i++)
            {
                bounce.update(ExtrasGame.ms(16), particle);
                spin.update(ExtrasGame.ms(16), particle);
                velocities.Add(particle.Velocity.Y);
                particle.Location += particle.Velocity;
            }
            Assert.Equal(new float[] { 4, 4, 4, -2, -2, -2, -2, -2 }, velocities); // bounced once at 10 px below its start
            Assert.Equal(-8 * 16 * 0.01f, particle.Rotation, 3);
        }
    }
}
