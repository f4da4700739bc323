/*
 * Second level of decoration choice: sampleSource first picks a DecorationSet by SetTokens, then
 * an entry inside it by that set's own tokens. SetTokens is copied from each set's Tokens at
 * construction, so changing a set's Tokens afterwards does not affect the pick.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using LORDELOR.common;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles.decorations
{
    public class DecorationSuperSet
    {
        public List<DecorationSet> Sets;
        public int[] SetTokens;

        public DecorationSuperSet(List<DecorationSet> sets)
        {
            this.Sets = sets;
            this.SetTokens = new int[this.Sets.Count];
            for (int i = 0; i < this.SetTokens.Length; i++)
            {
                this.SetTokens[i] = this.Sets[i].Tokens;
            }
        }

        /// <summary>
        /// Deep copy: every set is cloned and the token array copied.
        /// </summary>
        public DecorationSuperSet(DecorationSuperSet other)
        {
            this.Sets = new List<DecorationSet>();
            foreach (DecorationSet set in other.Sets)
            {
                this.Sets.Add(set.clone());
            }
            this.SetTokens = new int[other.SetTokens.Length];
            for (int i = 0; i < this.SetTokens.Length; i++)
            {
                this.SetTokens[i] = other.SetTokens[i];
            }
        }

        public DecorationSet sampleSet()
        {
            return this.Sets[UtilRandom.sample(this.SetTokens)];
        }

        public Rectangle sampleSource()
        {
            return sampleSet().sampleSource();
        }

        public DecorationSuperSet clone()
        {
            return new DecorationSuperSet(this);
        }
    }
}
