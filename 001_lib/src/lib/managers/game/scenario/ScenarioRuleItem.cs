/*
 * Sets item types on tiles after tile creation by sampling a weighted item set with the scenario
 * generator. When a tile ID list is given, only tiles with a matching ID change; when the list is
 * null, every tile changes. Each changed tile draws its own sample.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario
{
    public class ScenarioRuleItem : ScenarioRule {
        public List<int> AffectedTileIDs;
        public List<Token<int>> ItemTypeIndexSet;

        public ScenarioRuleItem(int boardIndex, int tileIndex, int itemTypeIndex) : base(ScenarioRuleType.Item, boardIndex, boardIndex, false) {
            AffectedTileIDs = new List<int>() { tileIndex };
            ItemTypeIndexSet = new List<Token<int>>() { new Token<int>(itemTypeIndex, 1) };
        }
        public ScenarioRuleItem(int min, int max, List<int> affectedTileIDs, List<Token<int>> itemTypeIndexSet) : base(ScenarioRuleType.Item, min, max, false) {
            AffectedTileIDs = affectedTileIDs;
            ItemTypeIndexSet = itemTypeIndexSet;
        }
        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            if (AffectedTileIDs != null) {
                // IDs are matched against Tile.ID, not against list position. An ID with no
                // matching tile changes nothing, and a repeated ID samples again and overwrites.
                foreach (int i in AffectedTileIDs) {
                    foreach (Tile t in board.Tiles) {
                        if (i == t.ID) {
                            t.ItemTypeIndex = UtilRandom.sample(Generator, ItemTypeIndexSet);
                        }
                    }
                }
            } else {
                foreach (Tile t in board.Tiles) {
                    t.ItemTypeIndex = UtilRandom.sample(Generator, ItemTypeIndexSet);
                }
            }
        }
    }
}
