/*
 * Keeps the map's creature agents in step with the creatures in M.Game.State. recreate() rebuilds
 * the whole list, and addCreature pairs each state creature with a visual, a logical and a movable
 * part. Lookups scan the list in order and return the first match by UID. The per-frame update
 * forwards to every agent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.text;
using BrushwoodBuddies.lib;
using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.creatures;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.managers.map {
  public class CreatureManager {
    public List<AgentCreature>      Creatures;

    public CreatureManager() {
      Creatures = new List<AgentCreature>();
    }

    /// <summary>
    /// Drops all agents before re-adding from state, so a repeated call leaves no duplicates.
    /// </summary>
    public void recreate() {
      Creatures.Clear();
      foreach (Creature stateCreature in M.Game.State.Creatures.Creatures) {
        addCreature(stateCreature);
      }
    }

    public void addCreature(Creature creatureReference) {
      // create visual and logical component based on creature type
      VisualCreature visual = null;
      LogicalCreature logical = null;
      // The visual class is chosen by creature type; Ghost uses VisualCreatureDigger. A type not
      // listed here leaves visual null.
      switch (creatureReference.CreatureType.EnumType) {
      case CreatureHandler.CreatureType.Woody:    visual = new VisualCreatureWoody();     break;
      case CreatureHandler.CreatureType.Turnip:   visual = new VisualCreatureTurnip();    break;
      case CreatureHandler.CreatureType.Ghost:    visual = new VisualCreatureDigger();    break;
      case CreatureHandler.CreatureType.Witch:    visual = new VisualCreatureWitch();     break;
      case CreatureHandler.CreatureType.Machicken:visual = new VisualCreatureMachicken(); break;
      case CreatureHandler.CreatureType.BossSkull:visual = new VisualCreatureBossSkull(); break;
      }
      // BossSkull has its own logical class; all other types share LogicalCreature built from
      // their type.
      if (creatureReference.CreatureType.EnumType == CreatureHandler.CreatureType.BossSkull) {
        logical = new LogicalCreatureBossSkull();
      } else {
        logical = new LogicalCreature(creatureReference.CreatureType.EnumType);
      }
      AgentCreature add = new AgentCreature(creatureReference, new MovableCreature(), visual, logical);
      // Places the new agent at its target at once, rather than moving it there over time.
      add.Mov.moveDirectlyToTarget();
      Creatures.Add(add);
    }

    /// <summary>
    /// The argument is compared with the logical creature type cast to int, so every agent of that
    /// type is removed. Iterating backwards keeps indices valid while removing.
    /// </summary>
    public void removeCreature(int creatureIndex) {
      for (int agentCreatureIndexIterator=Creatures.Count-1;agentCreatureIndexIterator>=0;agentCreatureIndexIterator--) {
        if ((int)Creatures[agentCreatureIndexIterator].Log.Type == creatureIndex) {
          Creatures.Remove(Creatures[agentCreatureIndexIterator]);
        }
      }
    }

    public void update(GameTime gameTime) {
      foreach (AgentCreature agentCreature in Creatures) {
        agentCreature.update(gameTime);
      }
    }

    public void draw(GameTime gameTime) {
    }

    public AgentCreature getCreature(int id) {
      foreach (AgentCreature agentCreature in Creatures) {
        if (agentCreature.Reference.UID == id) {
          return agentCreature;
        }
      }
      return null;
    }

    /// <summary>
    /// Same as getCreature, but only matches creatures controlled by the player.
    /// </summary>
    public AgentCreature getControlledCreature(int id) {
      foreach (AgentCreature agentCreature in Creatures) {
        if (agentCreature.Reference.UID == id && agentCreature.Reference.IsControlledByPlayer) {
          return agentCreature;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the highest texture alpha among player-controlled creatures, scaled to 0..1. For
    /// example, A = 128 gives about 0.502; with no such creature it returns 0.
    /// </summary>
    public float getMaxAlpha() {
      float maxAlpha = 0.0f;
      foreach (AgentCreature creature in Creatures) {
        if (creature.Reference.IsControlledByPlayer) {
          maxAlpha = UtilMath.max(maxAlpha, ((Visual)creature.Vis).TextureColor.A / 255.0f);
        }
      }
      return maxAlpha;
    }
  }
}
