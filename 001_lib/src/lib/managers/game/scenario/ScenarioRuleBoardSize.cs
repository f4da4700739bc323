/*
 * Sets the board's X and Y bounds for the affected board indices. It runs in the
 * before-tile-creation phase, so the bounds are in place before any after-creation rule reads
 * them.
 */
namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleBoardSize : ScenarioRule {

        public int BoundsX;
        public int BoundsY;

        /// <summary>
        /// Single-board form: min and max both equal index.
        /// </summary>
        public ScenarioRuleBoardSize(int index, int boundsX, int boundsY) : base(ScenarioRuleType.BoardSize, index, index, true) {
            BoundsX = boundsX;
            BoundsY = boundsY;
        }

        public ScenarioRuleBoardSize(int min, int max, int boundsX, int boundsY) : base(ScenarioRuleType.BoardSize, min, max, true) {
            BoundsX = boundsX;
            BoundsY = boundsY;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.BoundsX = BoundsX;
            board.BoundsY = BoundsY;
        }        
    }
}
