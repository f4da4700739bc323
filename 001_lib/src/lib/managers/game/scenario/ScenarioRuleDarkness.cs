/*
 * Turns on darkness for boards in the index range, after tile creation, and sets which layers it
 * affects. The two-argument constructor leaves AffectedLayers null, and null is then assigned to
 * the board as is.
 */
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleDarkness : ScenarioRule {

        public List<int> AffectedLayers;

        public ScenarioRuleDarkness(int min, int max) : base(ScenarioRuleType.Darkness, min, max, false) {
        }
        public ScenarioRuleDarkness(int min, int max, List<int> affectedLayers) : base(ScenarioRuleType.Darkness, min, max, false) {
            AffectedLayers = affectedLayers;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.IsDarknessEnabled = true;
            board.LayersAffectedByDarkness = AffectedLayers;
        }
    }
}
