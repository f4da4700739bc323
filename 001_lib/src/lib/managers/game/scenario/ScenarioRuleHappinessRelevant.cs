/*
 * For the affected board indices, sets whether happiness counts on the board; the rule runs in the
 * before-tile-creation phase.
 */
namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleHappinessRelevant : ScenarioRule {

        public bool IsHappinessRelevant;

        public ScenarioRuleHappinessRelevant(int min, int max, bool isHappinessRelevant) : base(ScenarioRuleType.HappinessRelevant, min, max, true) {
            IsHappinessRelevant = isHappinessRelevant;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.IsHappinessRelevant = IsHappinessRelevant;
        }
    }
}
