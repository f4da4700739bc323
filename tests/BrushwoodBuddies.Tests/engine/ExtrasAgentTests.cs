using System;
using System.Collections.Generic;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.collision;
using LORDELOR.agent.logical;
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using LORDELOR.agent.movable.platformer;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrushwoodBuddies.lib.managers;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    /// <summary>The shared game with its own managers joined again, as Game1 joins them (other tests put stand-ins in their place).</summary>
    internal static class ExtrasGame
    {
        public static void join()
        {
            _ = GameRun.Game;
        }

        public static GameTime ms(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }
    }

    /// <summary>The platformer movement, escapes and collision parts the game does not use.</summary>
    public class ExtrasAgentTests
    {
        private static GameTime tick { get { return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(Game2D.TimeBetweenTicks)); } }

        private static Agent agent(float x, float y, int w, int h, Collisionable collisionable, Movable movable)
        {
            ExtrasGame.join(); // visuals need the draw manager
            return new Agent("a", null, new Bodily(x, y, w, h), collisionable, movable, new Visual(new Visual.EffectProperties(), 0), null);
        }

        private static Dynamic dyn(float from, float to, float step)
        {
            return new Dynamic(Dynamic.Style.Single, new[] { from, to }, step);
        }

        private class Ground : Tile
        {
            public Ground(Agent holder) : base(holder, "ground") { }
        }

        [Fact]
        public void jumpRisesFallsBackAndLandingAllowsTheNextJump()
        {
            var components = new List<MovableComponent>();
            var movable = new MovableSimple(0f, null, components);
            Agent hero = agent(0, 0, 10, 10, null, movable);
            var ground = new CollisionState();
            var fall = new Fall(movable, ground, dyn(1, 4, 0.25f));
            var jump = new Jump(movable, fall, dyn(6, 0, 0.1f), 1f, 1);
            components.AddRange(new MovableComponent[] { fall, jump });

            jump.jump();
            jump.jump(); // one jump only until landing
            Assert.Equal(1, jump.JumpCounter);
            ground.resetCollidedBorders();
            float highest = 0;
            for (int i = 0; i < 70; i++)
            {
                movable.update(tick);
                highest = Math.Min(highest, hero.BodilyPart.Position.Y);
            }
            Assert.True(highest < -5 && fall.IsFalling && hero.BodilyPart.Position.Y > 0); // rose, then fell below the start

            ground.collideBottom(null);
            movable.update(tick);
            jump.jump(); // landed: jumps again
            Assert.True(jump.IsJumping);
        }

        [Fact]
        public void moveTurnAndMovingSpeedSteerTheWalker()
        {
            var movable = new MovableSimple(0f);
            Agent walker = agent(0, 0, 10, 10, null, movable);
            var move = new Move(movable, 3f, 2f);
            var turn = new Turn(movable, move);

            move.moveHorizontally(1f);
            move.update(tick);
            Assert.Equal(SpriteEffects.None, walker.VisualPart.UsedSpriteEffect);
            turn.turn();
            Assert.Equal(SpriteEffects.FlipHorizontally, walker.VisualPart.UsedSpriteEffect);
            move.moveForwards(); // now to the left
            move.moveDown(1f);
            Assert.Equal(new Vector2(0, 2), movable.NextTranslation);
            movable.MovableComponents.Add(move);
            Movable copy = movable.clone();
            ((Move)copy.MovableComponents[0]).moveDown(1f);
            Assert.Equal(new Vector2(0, 2), copy.NextTranslation); // the copy's move steers the copy
            Assert.Equal(new Vector2(0, 2), movable.NextTranslation);

            var speeds = new[] { new MovingSpeed(100), new MovingSpeed(1000) };
            var steps = new List<int>();
            for (int i = 0; i < 3; i++)
                foreach (MovingSpeed speed in speeds)
                {
                    speed.update(ExtrasGame.ms(16));
                    steps.Add(speed.CurrentStep);
                }
            Assert.Equal(new[] { 1, 2, 2, 2, 1, 2 }, steps); // 1.6 px a tick, and never more than 2
        }

        [Fact]
        public void wallJumpPushesAwayFromTheWallForItsDuration()
        {
            var movable = new MovableSimple(0f);
            var wall = new CollisionState();
            var fall = new Fall(movable, wall, dyn(1, 4, 0.25f));
            var wallJump = new WallJump(movable, fall, dyn(6, 0, 0.1f), 1f, 1, wall, 32, 6f);

            wall.collideRight(null);
            wallJump.jump();
            var pushes = new List<float>();
            for (int i = 0; i < 3; i++)
            {
                wallJump.update(ExtrasGame.ms(16));
                pushes.Add(movable.NextTranslation.X);
            }
            Assert.Equal(new[] { -6f, -4f, -4f }, pushes); // away from the wall, weaker, then over
            Assert.False(wallJump.Walljumping);
        }

        [Fact]
        public void simpleEscapeStopsAtTheWallAndSmoothEscapeSlidesUpToIt()
        {
            foreach (bool smooth in new[] { false, true })
            {
                var movable = new MovableSimple(5f, smooth ? new SmoothEscape(null, a => true, true) : (EscapeComponent)new SimpleEscape(null, a => true, false));
                Agent mover = agent(0, 0, 10, 10, new CollisionableBoxed(), movable);
                Agent floor = agent(0, 10, 40, 10, new CollisionableBoxed(), null);
                mover.CollisionablePart.CollisionTargets = new List<Agent> { agent(22, 0, 10, 10, new CollisionableBoxed(), null), floor };
                for (int i = 0; i < 3; i++)
                {
                    movable.moveRight();
                    movable.update(tick);
                }
                Assert.Equal(new Vector2(smooth ? 12 : 10, 0), mover.BodilyPart.Position);
                if (smooth)
                {
                    CollisionState state = ((SmoothEscape)movable.escapeStrategy).CurrentCollisionState;
                    Assert.True(state.CollidedBottom && state.CollidedRight);
                    Assert.Same(floor, state.getCollidedAgent(UtilFlags.Border.Bottom));
                }
            }
        }

        [Fact]
        public void multiBoxCollidesOnlyWithItsBoxesAndSemiPlatformsOnlyFromAbove()
        {
            // two 5 px wide boxes at both sides of a 20 px body
            Agent gate = agent(0, 0, 20, 20, new CollisionableMultiBoxed(new List<Point4> { new Point4(0, -15, 0, 0), new Point4(0, 0, 0, 15) }), null);
            Agent pole = agent(8, 0, 4, 20, new CollisionableBoxed(), null);
            Assert.False(pole.CollisionablePart.collideTargets(new List<Agent> { gate }, Vector2.Zero));
            Assert.True(gate.CollisionablePart.collideTargets(new List<Agent> { pole }, new Vector2(-5, 0)));

            Agent platform = agent(0, 20, 40, 5, new CollisionableBoxed(), null);
            var semi = new CollisionableBoxedSemi();
            Agent jumper = agent(0, 30, 10, 10, semi, new MovableSimple(0f));
            semi.registerGroundAgents(new Ground(platform));
            foreach (var (y, step, hits) in new[] { (30f, -15f, false), (0f, 15f, true), (10f, 2f, true) }) // jumps up through it, lands and stands on it
            {
                jumper.BodilyPart.Position = new Vector2(0, y);
                jumper.MovablePart.NextTranslation = new Vector2(0, step);
                Assert.Equal(hits, semi.collideTargets(semi.CollisionTargets, jumper.MovablePart.NextTranslation));
            }
        }

        [Fact]
        public void behaviorSetRunsEachBehaviorItsTimesAfterEveryChange()
        {
            Behavior idle = new Behavior("idle", null, 2), walk = new Behavior("walk", null, 1);
            idle.setFollower(walk);
            walk.setFollower(idle);
            var set = new BehaviorSet(new[] { idle, walk });
            var log = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                set.update(tick);
                log.Add(set.CurrentBehavior.Signal ? set.CurrentBehavior.Name : "-");
            }
            Assert.Equal(new[] { "idle", "idle", "-", "walk", "-", "idle", "idle", "-", "walk", "-" }, log);
        }

        [Fact]
        public void aSpawnEntrySpawnsNoMoreThanItsCount()
        {
            var entry = new SpawnEntry("bird", 1f, 2, 10);
            int spawned = 0;
            for (int i = 0; i < 5; i++)
                if (entry.shouldSpawn(ExtrasGame.ms(10))) spawned++;
            Assert.Equal(2, spawned);
        }
    }
}
