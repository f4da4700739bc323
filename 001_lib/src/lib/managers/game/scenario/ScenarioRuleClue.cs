/*
 * For one board index, after tile creation, assigns the given list of item IDs as the board's
 * clues; the board holds the same list object, not a copy.
 */
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleClue : ScenarioRule {

        public List<int> ItemIDs;

        public ScenarioRuleClue(int boardIndex, List<int> itemIDs) : base(ScenarioRuleType.Clue, boardIndex, boardIndex, false) {
            ItemIDs = itemIDs;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.Clues = ItemIDs;
        }
    }
}
