/*
 * Base class for scenario rules that change a tile board or its creatures for a range of board
 * indices. apply filters a rule twice. First it checks the phase: the caller's beforeTileCreation
 * flag must match the rule's own. Then it checks the inclusive index range, and only after both
 * does it call performApply, which subclasses override. CompareTo orders rules by rule type alone,
 * so sorting a rule list arranges the rules in the declaration order of the enum.
 */
using LORDELOR.common;
using System;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRule: IComparable<ScenarioRule> {

        /// <summary>
        /// Declaration order matters, because CompareTo compares these values when rules are
        /// sorted.
        /// </summary>
        public enum ScenarioRuleType {
            HappinessRelevant,
            Environment,
            EnvironmentSet,
            BoardSize,
            TravelItem,
            Creature,
            TileSet,
            OccuringTiles,
            Tile,
            OccuringItems,
            Item,
            Darkness,
            Clue,
            Loop,
        }

        public ScenarioRuleType RuleType;
        public int AffectedBoardIndexMin;
        public int AffectedBoardIndexMax;
        public bool IsAppliedBeforeTileCreation;
        /// <summary>
        /// Fetched from the game on every access, with the scenario generator type and index 0,
        /// rather than stored in the rule.
        /// </summary>
        public Random Generator {
            get {
                return M.Game.getRandomGenerator(GameStateManagerImpl.RandomGeneratorType.Scenario, 0);
            }
        }

        protected ScenarioRule() {
        }
        protected ScenarioRule(ScenarioRuleType ruleType, int min, int max, bool isAppliedBeforeTileCreation) {
            RuleType = ruleType;
            AffectedBoardIndexMin = min;
            AffectedBoardIndexMax = max;
            IsAppliedBeforeTileCreation = isAppliedBeforeTileCreation;
        }

        public int CompareTo(ScenarioRule other) {
            // A null other makes this rule compare as smaller.
            if(other == null) {
                return -1;
            }
            if(RuleType < other.RuleType) {
                return -1;
            }else if(RuleType> other.RuleType) {
                return 1;
            } else {
                return 0;
            }
        }

        public void apply(TileBoard board, CreatureHandler creatures, int boardIndex, bool beforeTileCreation) {
            // Equivalent to beforeTileCreation == IsAppliedBeforeTileCreation, so a rule runs in
            // exactly one of the two phases.
            if(beforeTileCreation && IsAppliedBeforeTileCreation || !beforeTileCreation && !IsAppliedBeforeTileCreation) {
                if (applicable(boardIndex)) {
                    performApply(board, creatures, boardIndex);
                }
            }
        }

        protected virtual void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {

        }

        public bool applicable(int boardIndex) {
            // Both bounds are inclusive: min 2 and max 4 match boards 2, 3 and 4, while min
            // greater than max matches none.
            return boardIndex >= AffectedBoardIndexMin && boardIndex <= AffectedBoardIndexMax;
        }
    }
}
