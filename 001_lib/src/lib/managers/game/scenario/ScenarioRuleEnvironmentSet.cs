/*
 * Chooses a board's environment type after tile creation, for one board index, from weighted
 * samples. Unlike the Environment rule, it passes the sampler only an array of weights and no
 * generator.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario
{
    public class ScenarioRuleEnvironmentSet : ScenarioRule {
        public class EnvironmentSetSample {
            public int EnvironmentTypeIndex;
            public int Tokens;
       
            public EnvironmentSetSample(int environmentTypeIndex, int tokens) {
                EnvironmentTypeIndex = environmentTypeIndex;
                Tokens = tokens;
            }
        }

        public List<EnvironmentSetSample> Samples;

        public ScenarioRuleEnvironmentSet(int boardIndex, List<EnvironmentSetSample> samples) : base(ScenarioRuleType.EnvironmentSet, boardIndex, boardIndex, false) {
            Samples = samples;
        }
        
        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            // Weights are copied in the same order as Samples, so the index the sampler returns
            // selects the matching entry of Samples.
            int[] tokens = new int[Samples.Count];
            for(int i=0; i<tokens.Length; i++) {
                tokens[i] = Samples[i].Tokens;
            }
            board.EnvironmentTypeIndex = sampleEnvironmentType(tokens);
        }

        /// <summary>
        /// Maps the sampled position back to that sample's environment type index.
        /// </summary>
        private int sampleEnvironmentType(int[] tokens) {
            return Samples[UtilRandom.sample(tokens)].EnvironmentTypeIndex;
        }
    }
}
