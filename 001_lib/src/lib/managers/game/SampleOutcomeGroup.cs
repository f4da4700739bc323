/*
 * Draws one outcome index from a list of SampleOutcome objects, weighted by tokens and using the
 * random generator chosen by type and data index. After each draw it shifts the weights toward the
 * outcomes that were not picked.
 */
using System.Collections.Generic;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
    public class SampleOutcomeGroup
    {
        public GameStateManagerImpl.RandomGeneratorType RandomGenerator;
        public int RandomGeneratorDataIndex;
        public List<SampleOutcome> Outcomes;

        public SampleOutcomeGroup(GameStateManagerImpl.RandomGeneratorType randomGenerator, int randomGeneratorDataIndex, List<SampleOutcome> outcomes)
        {
            init(randomGenerator, randomGeneratorDataIndex, outcomes);
        }

        private void init(GameStateManagerImpl.RandomGeneratorType randomGenerator, int randomGeneratorDataIndex, List<SampleOutcome> outcomes)
        {
            RandomGenerator = randomGenerator;
            RandomGeneratorDataIndex = randomGeneratorDataIndex;
            Outcomes = outcomes;
        }

        public void resetOutcomeWeight()
        {
            foreach (var outcome in Outcomes) {
                outcome.resetSampleWeight();
            }
        }

        public int sampleOutcome()
        {
            // An empty or null list returns 0, the same value a real outcome with OutcomeIndex 0
            // would give.
            if (Outcomes == null || Outcomes.Count == 0)
                return 0;

            var totalTokens = 0;
            var tokensPerOutcome = new int[Outcomes.Count];
            for (var i = 0; i < Outcomes.Count; i++) {
                var tokens = Outcomes[i].Tokens;
                totalTokens += tokens;
                tokensPerOutcome[i] = tokens;
            }
            // The total reaches zero when, for example, every outcome depends on an environment
            // other than the current board's.
            if (totalTokens <= 0)
                return 0; //no tokens - loading should detect this already

            // Tokens are read once into tokensPerOutcome, so the environment check and the
            // rounding are not repeated during sampling.
            var sampleIndex = UtilRandom.sample(M.Game.getRandomGenerator(RandomGenerator, RandomGeneratorDataIndex), tokensPerOutcome);
            resetOutcomeWeight();
            // Every outcome gets offset 1 and the drawn one is set back to 0. With two outcomes of
            // 4 raw tokens and a factor of 0.5, the next draw weighs the one not picked at 6
            // against 4.
            foreach (var outcome in Outcomes) {
                outcome.SampleWeightOffset = 1; //assume change is increase
            }
            Outcomes[sampleIndex].SampleWeightOffset = 0; //back to normal
            return Outcomes[sampleIndex].OutcomeIndex;
        }
    }
}
