/*
 * Builds and drives the map's tile agents from the tiles in M.Game.State.Board. reset must run
 * before update, draw or the extent getters, which all read Tiles. Those getters assume the list
 * is ordered left to right and not empty.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.agent;
using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.tiles;
using BrushwoodBuddies.lib.managers;

namespace BrushwoodBuddies.lib.managers.map {
  public class TileManager {
    /// <summary>
    /// Set from the tile flagged IsTravelTile during reset.
    /// </summary>
    public AgentTile TravelTile;
    public List<AgentTile> Tiles;

    public TileManager() {
      TravelTile  = null;
      Tiles       = new List<AgentTile>();
    }

    public void reset(AgentBoard boardAgent) {
      Tiles.Clear();
      foreach (BrushwoodBuddies.lib.managers.game.Tile tile in M.Game.State.Board.Tiles) {
        Tiles.Add(new AgentTile(boardAgent, tile));
        // Each tile, and any item on it, has its position set right after creation, before the
        // first update.
        Tiles.Last().Log.setPosition();
        if (Tiles.Last().Log.Item != null) {
          Tiles.Last().Log.Item.Log.setPosition();
        }
        if (tile.IsTravelTile) {
          // If several tiles are flagged, the last one wins.
          TravelTile = Tiles.Last();
        }
      }
    }

    public void update(GameTime gameTime) {
      foreach (AgentTile tile in Tiles) {
        tile.update(gameTime);
      }
    }

    public void draw(GameTime gameTime) {
      foreach (AgentTile tile in Tiles) {
        tile.Vis.baseDraw(gameTime);
      }
    }

    /// <summary>
    /// Uses the first and last tiles as the board's left and right extent; the right edge adds the
    /// last tile's width.
    /// </summary>
    public float getLeftMostX() {
      return (Tiles.First().BodilyPart.Position.X);
    }

    public float getRightMostX() {
      return (Tiles.Last().BodilyPart.Position.X + Tiles.Last().BodilyPart.Size.X);
    }
  }
}
