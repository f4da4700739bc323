/*
 * Represents one weighted outcome for a random draw. Its weight is RawTokens scaled by
 * SampleWeightOffset, which the owning group changes after each draw, and it falls to zero when
 * the outcome is tied to an environment other than the current board's.
 */
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
    public class SampleOutcome
    {
        public int SampleWeightOffset;
        public int OutcomeIndex;
        public int RawTokens;
        public bool DependsOnEnvironment;
        public int EnvironmentTypeIndex;

        public int Tokens {
            get { return calculateTokens(); }
        }

        public SampleOutcome(int outcomeType, int rawTokens)
        {
            init(outcomeType, rawTokens, false, 0);
        }

        public SampleOutcome(int outcomeType, int rawTokens, bool dependsOnEnvironment, int environmentTypeIndex)
        {
            init(outcomeType, rawTokens, dependsOnEnvironment, environmentTypeIndex);
        }

        private void init(int outcomeType, int rawTokens, bool dependsOnEnvironment, int environmentTypeIndex)
        {
            SampleWeightOffset = 0;
            OutcomeIndex = outcomeType;
            // Clamping to at least 1 keeps an outcome that does not depend on the environment
            // drawable.
            RawTokens = rawTokens > 0 ? rawTokens : 1; //must be > 0
            DependsOnEnvironment = dependsOnEnvironment;
            EnvironmentTypeIndex = environmentTypeIndex;
        }

        public void resetSampleWeight()
        {
            SampleWeightOffset = 0;
        }

        public virtual int calculateTokens()
        {
            if (DependsOnEnvironment && M.Game.State.Board.EnvironmentTypeIndex != EnvironmentTypeIndex)
                return 0; //no tokens, because won't cause the sample change that the scenario rule wants
            // With RawTokens 4, an offset of 1 and a change factor of 0.5, this gives round(4 ×
            // 1.5) = 6. With offset 0 it gives 4.
            return UtilMath.round(RawTokens * (1.0f + SampleWeightOffset * M.Params.SampleWeightChangeFactor));
        }
    }
}
