/*
 * Sets tile types after tile creation, for a board index range, by sampling a weighted tile type
 * set with the scenario generator. Tiles are chosen by matching Tile.ID against AffectedTileIDs,
 * or all tiles are chosen when that list is null, and each chosen tile draws its own sample. With
 * AffectedTileLayer other than -1, the layer is initialized at the board's bounds and written at
 * index t.ID; layer 0 also copies the result to the tile itself. Three of the constructors fix the
 * layer at -1, and the single-type constructors build a one-token set of weight 1.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleTile : ScenarioRule {
        public List<int> AffectedTileIDs;        
        public List<Token<int>> TileTypeIndexSet;
        public int AffectedTileLayer;

        public ScenarioRuleTile(int boardIndex, int tileIndex, int tileType) : base(ScenarioRuleType.Tile, boardIndex, boardIndex, false) {
            AffectedTileIDs = new List<int>() { tileIndex };
            TileTypeIndexSet = new List<Token<int>>() { new Token<int>(tileType, 1) };
            AffectedTileLayer = -1;
        }
        public ScenarioRuleTile(int boardIndex, List<int> tileIndices, int tileType) : base(ScenarioRuleType.Tile, boardIndex, boardIndex, false) {
            AffectedTileIDs = tileIndices;
            TileTypeIndexSet = new List<Token<int>>() { new Token<int>(tileType, 1) };
            AffectedTileLayer = -1;
        }
        public ScenarioRuleTile(int min, int max, List<int> affectedTileIDs, List<Token<int>> tileTypeIndexSet) : base(ScenarioRuleType.Tile, min, max, false) {            
            AffectedTileIDs = affectedTileIDs;
            TileTypeIndexSet = tileTypeIndexSet;
            AffectedTileLayer = -1;
        }
        public ScenarioRuleTile(int boardIndex, int tileIndex, int tileType, int affectedTileLayer) : base(ScenarioRuleType.Tile, boardIndex, boardIndex, false) {
            AffectedTileIDs = new List<int>() { tileIndex };
            TileTypeIndexSet = new List<Token<int>>() { new Token<int>(tileType, 1) };
            AffectedTileLayer = affectedTileLayer;
        }
        
        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            if(AffectedTileLayer != -1) {
                // Runs before any write, using the board's bounds as they stand at this point.
                board.initializeTileLayers(AffectedTileLayer, board.BoundsX, board.BoundsY);
            }
            if (AffectedTileIDs != null) {
                // Nested loops match each ID against Tile.ID, so an ID with no matching tile
                // changes nothing and a repeated ID samples again and overwrites.
                foreach (int i in AffectedTileIDs) {
                    foreach (Tile t in board.Tiles) {
                        if (i == t.ID) {
                            if (AffectedTileLayer == -1) {
                                t.TileTypeIndex = UtilRandom.sample(Generator, TileTypeIndexSet);
                            } else {
                                // The layer is indexed by t.ID, not by position in board.Tiles, so
                                // the layer's tiles must be laid out by ID.
                                board.TileLayers[AffectedTileLayer].Tiles[t.ID].TileTypeIndex = UtilRandom.sample(Generator, TileTypeIndexSet);
                                if(AffectedTileLayer == 0) {
                                    // Copies the layer's value instead of sampling again, so the
                                    // tile and layer 0 always agree.
                                    t.TileTypeIndex = board.TileLayers[AffectedTileLayer].Tiles[t.ID].TileTypeIndex;
                                }
                            }
                        }
                    }
                }
            } else {
                foreach (Tile t in board.Tiles) {
                    if (AffectedTileLayer == -1) {
                        t.TileTypeIndex = UtilRandom.sample(Generator, TileTypeIndexSet);
                    } else {
                        board.TileLayers[AffectedTileLayer].Tiles[t.ID].TileTypeIndex = UtilRandom.sample(Generator, TileTypeIndexSet);
                        if (AffectedTileLayer == 0) {
                            t.TileTypeIndex = board.TileLayers[AffectedTileLayer].Tiles[t.ID].TileTypeIndex;
                        }
                    }
                }
            }
        }
    }
}
