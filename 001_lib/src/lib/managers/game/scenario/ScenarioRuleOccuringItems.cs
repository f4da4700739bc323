/*
 * Places a list of item types onto a board's tiles after tile creation, for one board index,
 * visiting tiles in shuffled order. When it respects tile types, each list entry adds at most one
 * item, only to an empty tile (item index 0). It adds only until the board holds as many of that
 * item as the list contains. A tile qualifies if its tile type's item sampler can produce the
 * item, or if it is a village battlefield and the item is a zombie. As a fallback, a tile
 * qualifies if a special rule pairs the item with its tile type. Otherwise, items are written to
 * the first shuffled tiles whatever those tiles hold.
 */
using LORDELOR.common;
using System.Collections.Generic;
using System.Linq;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleOccuringItems : ScenarioRule {
        public class OccuringItemRule {
            public int TileTypeIndex;
            public int ItemTypeIndex;

            public OccuringItemRule(int tileTypeIndex, int itemTypeIndex) {
                TileTypeIndex = tileTypeIndex;
                ItemTypeIndex = itemTypeIndex;
            }
        }

        public bool IsRespectingTileType;
        public List<int> OccuringItemTypes;
        public List<OccuringItemRule> SpecialRules;

        /// <summary>
        /// SpecialRules stays null here, so the special-rule fallback never applies.
        /// </summary>
        public ScenarioRuleOccuringItems(int boardIndex, List<int> occuringItemTypes, bool isRespectingTileType) : base(ScenarioRuleType.OccuringItems, boardIndex, boardIndex, false) {
            IsRespectingTileType = isRespectingTileType;
            OccuringItemTypes = occuringItemTypes;
        }

        /// <summary>
        /// This form always respects tile types.
        /// </summary>
        public ScenarioRuleOccuringItems(int boardIndex, List<int> occuringItemTypes, List<OccuringItemRule> specialRules) : base(ScenarioRuleType.OccuringItems, boardIndex, boardIndex, false) {
            IsRespectingTileType = true;
            OccuringItemTypes = occuringItemTypes;
            SpecialRules = specialRules;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            // The shuffled list is stored back, so the field's order changes on every application.
            OccuringItemTypes = UtilRandom.randomize(OccuringItemTypes);
            List<int> possibleTileIDs = new List<int>();
            // These are positions in board.Tiles, not Tile.ID values.
            for(int i=0; i<board.Tiles.Count; i++) {
                possibleTileIDs.Add(i);
            }
            possibleTileIDs = UtilRandom.randomize(possibleTileIDs);
            
            if (IsRespectingTileType) {                
                // Duplicates are visited once per occurrence, which is how several copies get
                // placed. For list [5,5] on a board without item 5, the first pass finds 0 of 2
                // and places one, and the second finds 1 of 2 and places another. If the board
                // already holds two, neither pass places anything.
                for (int i = 0; i < OccuringItemTypes.Count; i++) {
                    int itemType = OccuringItemTypes[i];
                    int countTotal = 0;
                    foreach (int j in possibleTileIDs) {
                        if (board.Tiles[j].ItemTypeIndex == itemType) {
                            countTotal++;
                        }
                    }
                    int countWanted = 0;
                    foreach(int j in OccuringItemTypes) {
                        if(j == itemType) {
                            countWanted++;
                        }
                    }
                    if (countTotal < countWanted) {
                        bool foundValidTile = false;
                        int specialValue = int.MaxValue;
                        int specialTileID = -1;
                        foreach (int j in possibleTileIDs) {
                            if (board.Tiles[j].ItemTypeIndex == 0) {
                                if (isItemAllowedOnTileBySpecialRule(itemType, board.Tiles[j].TileTypeIndex)) {
                                    int specialRuleValue = getSpecialRuleValue(itemType, board.Tiles[j].TileTypeIndex);
                                    // A lower value means an earlier entry in SpecialRules. Strict
                                    // less-than keeps the first tile, in shuffled order, among
                                    // tiles with the same value.
                                    if(specialRuleValue < specialValue) {
                                        specialTileID = j;
                                        specialValue = specialRuleValue;
                                    }
                                } else if (itemType == (int)ItemHandler.ItemType.Zombie && board.Tiles[j].TileTypeIndex == (int)TileHandler.TileType.VillageBattlefield) {
                                    board.Tiles[j].ItemTypeIndex = itemType;
                                    foundValidTile = true;
                                } else {
                                    foreach (SampleOutcome outcome in M.Game.Tiles.ItemSamplers[board.Tiles[j].TileTypeIndex].Outcomes) {
                                        if (outcome.OutcomeIndex == itemType) {
                                            board.Tiles[j].ItemTypeIndex = itemType;
                                            foundValidTile = true;
                                            break;
                                        }
                                    }
                                }                                
                                if (foundValidTile) {
                                    break;
                                }
                            }
                        }
                        // The special-rule tile is used only when no tile was filled directly, so
                        // sampler and battlefield matches take priority over special rules.
                        if (specialTileID >= 0 && !foundValidTile) {
                            board.Tiles[specialTileID].ItemTypeIndex = itemType;
                        }
                    }
                }
            } else {
                // Overwrites existing items and drops list entries beyond the number of tiles.
                for(int i=0; i<OccuringItemTypes.Count && i<board.Tiles.Count; i++) {
                    board.Tiles[possibleTileIDs.ElementAt(i)].ItemTypeIndex = OccuringItemTypes[i];
                }
            }
        }

        public bool isItemAllowedOnTileBySpecialRule(int item, int tile) {
            if (SpecialRules == null) {
                return false;
            }
            foreach(OccuringItemRule rule in SpecialRules) {
                // The mage tower stair tiles never qualify, even when a rule names them.
                if(rule.ItemTypeIndex == item && rule.TileTypeIndex == tile && tile != (int)TileHandler.TileType.MageTowerStairsUp && tile != (int)TileHandler.TileType.MageTowerStairsDown) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first rule that pairs the item with the tile. performApply
        /// calls this only after isItemAllowedOnTileBySpecialRule succeeds, so the 0 fallback is
        /// not reached from there.
        /// </summary>
        public int getSpecialRuleValue(int item, int tile) {
            if(SpecialRules == null) {
                return 0;
            }
            for(int i=0; i<SpecialRules.Count; i++) {
                if(SpecialRules[i].ItemTypeIndex == item && SpecialRules[i].TileTypeIndex == tile) {
                    return i;
                }
            }
            return 0;
        }
    }
}
