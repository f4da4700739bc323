/*
 * For one board index, after tile creation, sets the board's loop target to a fixed board index.
 */
namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleLoop : ScenarioRule {

        public int TargetBoardIndex;

        public ScenarioRuleLoop(int boardIndex, int targetBoardIndex) : base(ScenarioRuleType.Loop, boardIndex, boardIndex, false) {
            TargetBoardIndex = targetBoardIndex;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.LoopTarget = TargetBoardIndex;
        }
    }
}
