/*
 * For one board index, after tile creation, places a fixed list of tile types in shuffled order
 * onto the board's tiles, one type per tile. Tiles are taken in index order, optionally limited to
 * positions listed in AffectedTileIDs, until either the list or the board runs out. A layer other
 * than -1 is initialized at the board's bounds first and receives the types; layer 0 is also
 * copied into board.Tiles.
 */
using LORDELOR.common;
using System;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleOccuringTiles : ScenarioRule {
        public List<int> AffectedTileIDs;
        public List<int> OccuringTileTypes;
        public int AffectedTileLayer;

        public ScenarioRuleOccuringTiles(int boardIndex, List<int> occuringTileTypes) : base(ScenarioRuleType.OccuringTiles, boardIndex, boardIndex, false) {
            AffectedTileIDs = null;
            OccuringTileTypes = occuringTileTypes;
            AffectedTileLayer = -1;
        }
        public ScenarioRuleOccuringTiles(int boardIndex, List<int> occuringTileTypes, List<int> affectedTileIDs) : base(ScenarioRuleType.OccuringTiles, boardIndex, boardIndex, false) {
            AffectedTileIDs = affectedTileIDs;
            OccuringTileTypes = occuringTileTypes;
            AffectedTileLayer = -1;
        }
        public ScenarioRuleOccuringTiles(int boardIndex, List<int> occuringTileTypes, List<int> affectedTileIDs, int affectedTileLayer) : base(ScenarioRuleType.OccuringTiles, boardIndex, boardIndex, false) {
            AffectedTileIDs = affectedTileIDs;
            OccuringTileTypes = occuringTileTypes;
            AffectedTileLayer = affectedTileLayer;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            for(int i=0; i<OccuringTileTypes.Count; i++) {
                // -1 entries become 0 in place, and the change stays in the list for later
                // applications.
                if(OccuringTileTypes[i] == -1) {
                    OccuringTileTypes[i] = 0;
                }
            }
            if (AffectedTileLayer != -1) {
                board.initializeTileLayers(AffectedTileLayer, board.BoundsX, board.BoundsY);
            }
            // The shuffled list replaces the field, so its stored order changes on each
            // application.
            OccuringTileTypes = UtilRandom.randomize(OccuringTileTypes);
            int count = 0;
            // Example: types [4,7] with affected IDs [2,5,9] might shuffle to [7,4]. Tile 2 then
            // gets 7, tile 5 gets 4 and tile 9 is left alone; with a null ID list, tiles 0 and 1
            // would be used.
            for (int i = 0; count < OccuringTileTypes.Count && i < board.Tiles.Count; i++) {
                // Contains checks the position i in board.Tiles, not Tile.ID.
                if (AffectedTileIDs == null || AffectedTileIDs.Contains(i)) {
                    if (AffectedTileLayer == -1) {
                        board.Tiles[i].TileTypeIndex = OccuringTileTypes[count];
                    } else {
                        board.TileLayers[AffectedTileLayer].Tiles[i].TileTypeIndex = OccuringTileTypes[count];
                        if(AffectedTileLayer == 0) {
                            board.Tiles[i].TileTypeIndex = OccuringTileTypes[count];
                        }
                    }
                    count++;
                }
            }           
        }
    }
}
