/*
 * Before tile creation, picks the board's travel item for a board index range by sampling a
 * weighted item set with the scenario generator.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleTravelItem : ScenarioRule {

        public List<Token<int>> ItemSet;

        /// <summary>
        /// Both single-item constructors build a set holding one token of weight 1; this one covers
        /// only a single board index.
        /// </summary>
        public ScenarioRuleTravelItem(int index, int item) : base(ScenarioRuleType.TravelItem, index, index, true) {
            ItemSet = new List<Token<int>>() { new Token<int>(item, 1) };
        }
        public ScenarioRuleTravelItem(int min, int max, int item) : base(ScenarioRuleType.TravelItem, min, max, true) {
            ItemSet = new List<Token<int>>() { new Token<int>(item, 1) };
        }
        public ScenarioRuleTravelItem(int min, int max, List<Token<int>> itemSet) : base(ScenarioRuleType.TravelItem, min, max, true) {
            ItemSet = itemSet;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.TravelItem = UtilRandom.sample(Generator, ItemSet);
        }
    }
}
