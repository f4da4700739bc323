/*
 * Before tile creation, picks the board's environment type for the index range by sampling a
 * weighted token list with the scenario generator. The single-type constructor builds a list
 * holding just that type with weight 1.
 */
using LORDELOR.common;
using System;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario
{
    public class ScenarioRuleEnvironment : ScenarioRule {
        public List<Token<int>> EnvironmentSet;

        public ScenarioRuleEnvironment(int min, int max, int environmentTypeIndex) : base(ScenarioRuleType.Environment, min, max, true) {
            EnvironmentSet = new List<Token<int>>() { new Token<int>(environmentTypeIndex, 1) };
        }
        public ScenarioRuleEnvironment(int min, int max, List<Token<int>> environmentSet) : base(ScenarioRuleType.Environment, min, max, true) {
            EnvironmentSet = environmentSet;
        }
        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            board.EnvironmentTypeIndex = UtilRandom.sample(Generator, EnvironmentSet);
        }
    }
}
