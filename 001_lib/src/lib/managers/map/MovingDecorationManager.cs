/*
 * Spawns and updates decorative moving agents (butterflies, crawlers, clouds, birds and fireflies)
 * for the current board. It also drops leaf particles on a timer. notifyBoardCreation clears
 * everything and rebuilds the set from the board's EnvironmentTypeIndex and the hide options.
 * Birds are stored both in Decos and in BirdGroup, so each frame they get the group update
 * followed by their own.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.movingdecoration;

namespace BrushwoodBuddies.lib.managers.map {
  public class MovingDecorationManager {
    public List<AgentMovingDecoration> Decos;
    public BirdGroupManager BirdGroup;
    /// <summary>
    /// Milliseconds left until the next leaf emission; it is allowed to go negative by one frame's
    /// time.
    /// </summary>
    public int NextLeaves;

    public MovingDecorationManager() {
      Decos       = new List<AgentMovingDecoration>();
      BirdGroup   = new BirdGroupManager();
    }

    public void notifyMainMenuCreation() {
    }

    public void notifyBoardCreation() {
      // Starts the first leaf countdown at a random offset, so leaves do not appear at once on
      // every board.
      NextLeaves = UtilRandom.randomInt(M.Params.LeavesInterval);
      Decos.Clear();
      BirdGroup.Birds.Clear();
      BirdGroup.notifyBoardCreation();
      if (!M.Opts.HideCritters) {
        // Butterflies, clouds and birds appear in environments 1-4; crawlers and fireflies appear
        // in 1, 2, 4 and 5.
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 2 || M.Game.State.Board.EnvironmentTypeIndex == 3 || M.Game.State.Board.EnvironmentTypeIndex == 4) {
          for (int i = 0; i < M.Params.ButterflyCount; i++) {
            Decos.Add(new AgentMovingDecoration(MovingDecorationType.Butterflies));
          }
        }
      }
      if (!M.Opts.HideCritters) {
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 2 || M.Game.State.Board.EnvironmentTypeIndex == 4 || M.Game.State.Board.EnvironmentTypeIndex == 5) {
          for (int i = 0; i < M.Params.CrawlerCount; i++) {
            Decos.Add(new AgentMovingDecoration(MovingDecorationType.Crawlers));
          }
        }
      }
      if (!M.Opts.HideClouds) {
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 2 || M.Game.State.Board.EnvironmentTypeIndex == 3 || M.Game.State.Board.EnvironmentTypeIndex == 4) {
          for (int i = 0; i < M.Params.CloudCount; i++) {
            Decos.Add(new AgentMovingDecoration(MovingDecorationType.Clouds));
          }
        }
      }
      if (!M.Opts.HideBirds) {
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 2 || M.Game.State.Board.EnvironmentTypeIndex == 3 || M.Game.State.Board.EnvironmentTypeIndex == 4) {
          for (int i = 0; i < M.Params.BirdCount; i++) {
            AgentMovingDecoration bird = new AgentMovingDecoration(MovingDecorationType.Birds);
            Decos.Add(bird);
            // Also registered with the group, so BirdGroup can act on the same agents that Decos
            // updates.
            BirdGroup.Birds.Add(bird);
          }
        }
      }
      if (!M.Opts.HideCritters) {
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 2 || M.Game.State.Board.EnvironmentTypeIndex == 4 || M.Game.State.Board.EnvironmentTypeIndex == 5) {
          for (int i = 0; i < M.Params.FireflyCount; i++) {
            Decos.Add(new AgentMovingDecoration(MovingDecorationType.Fireflies));
          }
        }
      }
    }

    public enum MovingDecorationType { Butterflies, Crawlers, Clouds, Birds, Fireflies }
    /// <summary>
    /// Enum values cached once, so callers can iterate the types without calling Enum.GetValues
    /// again.
    /// </summary>
    public static MovingDecorationType[] MovingDecorationTypes = (MovingDecorationType[])Enum.GetValues(typeof(MovingDecorationType));

    public void update(GameTime gameTime) {
      if (M.Game.Mode == GameStateManagerImpl.GameMode.Playing) {
        // Leaves fall only while playing, and only in environments 1 and 4.
        if (M.Game.State.Board.EnvironmentTypeIndex == 1 || M.Game.State.Board.EnvironmentTypeIndex == 4) {
          NextLeaves -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
          if (NextLeaves <= 0) {
            // Adding to the counter instead of resetting it carries the overshoot into the next
            // wait. With interval 4000, a counter at -3 becomes 3997 plus a random extra. The
            // timer runs even when emission is disabled.
            NextLeaves += M.Params.LeavesInterval + UtilRandom.randomInt(M.Params.LeavesInterval);
            if (M.Params.EmitLeaves && !M.Opts.HideLeaves) {
              // Emitted at the right screen edge, at a random height.
              M.Draw.Particles.getEmitter(ParticleEmitterName.Leaves).emitAt(new Vector2(M.Screen.RealScreenSize.X, M.Screen.sampleRandomScreenPosition().Y));
            }
          }
        }
      }
      BirdGroup.update(gameTime);
      foreach (AgentMovingDecoration mov in Decos) {
        mov.update(gameTime);
      }
    }
  }
}
