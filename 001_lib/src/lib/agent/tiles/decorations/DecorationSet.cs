/*
 * Weighted group of decoration sprite regions. Each entry's token count is copied into EntryTokens
 * at construction and passed to UtilRandom.sample to pick an entry. The set's own Tokens value is
 * what DecorationSuperSet reads when choosing between sets.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using LORDELOR.common;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles.decorations
{
    public class DecorationSet
    {
        public List<DecorationSetEntry> Entries;
        /// <summary>
        /// Left at 0 by the list constructor; copy is how a set gets a nonzero value.
        /// </summary>
        public int Tokens;
        public int[] EntryTokens;

        public DecorationSet(List<DecorationSetEntry> entries)
        {
            this.Entries = entries;
            this.EntryTokens = new int[this.Entries.Count];
            for (int i = 0; i < this.EntryTokens.Length; i++)
            {
                this.EntryTokens[i] = this.Entries[i].Tokens;
            }
            this.Tokens = 0;
        }

        /// <summary>
        /// Deep copy: entries are cloned and both token values copied.
        /// </summary>
        public DecorationSet(DecorationSet other)
        {
            this.Entries = new List<DecorationSetEntry>();
            foreach (DecorationSetEntry entry in other.Entries)
            {
                this.Entries.Add(entry.clone());
            }
            this.Tokens = other.Tokens;
            this.EntryTokens = new int[other.EntryTokens.Length];
            for (int i = 0; i < this.EntryTokens.Length; i++)
            {
                this.EntryTokens[i] = other.EntryTokens[i];
            }
        }

        /// <summary>
        /// The new set shares this set's Entries list and rebuilds EntryTokens from it, unlike
        /// clone, which copies each entry.
        /// </summary>
        public DecorationSet copy(int tokens)
        {
            return new DecorationSet(this.Entries)
            {
                Tokens = tokens
            };
        }

        public DecorationSetEntry sampleEntry()
        {
            // EntryTokens has one slot per entry, so the sampled index addresses Entries; tokens
            // changed on entries afterwards are not seen here.
            return this.Entries[UtilRandom.sample(this.EntryTokens)];
        }

        public Rectangle sampleSource()
        {
            return sampleEntry().Source;
        }

        public DecorationSet clone()
        {
            return new DecorationSet(this);
        }
    }
}
