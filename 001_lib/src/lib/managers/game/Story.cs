/*
 * Plays a timed sequence of icon entries and loops it without end. Story is a state machine
 * advanced by update once per frame. It waits through a startup delay, then lets the current entry
 * count down its own duration. After that it pauses before the next entry or, after the last
 * entry, pauses longer and then rewinds every entry and restarts at index zero. Each StoryEntry
 * only tracks its own remaining time, while Story decides which entry is live; all times are
 * milliseconds taken from GameTime.ElapsedGameTime.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers.game
{
    using M = BrushwoodBuddies.lib.managers.M;

    public class Story
    {
        public List<StoryEntry> Entries;

        public int CurrentIndex;

        /// <summary>
        /// True only while an entry is counting down, and false during startup and both pauses.
        /// </summary>
        public bool IsVisible { get { return !IsStartingUp && !IsBetweenEntries && !IsAfterStory; } }
        /// <summary>
        /// Throws if Entries is empty, because the index starts at zero.
        /// </summary>
        public StoryEntry Current { get { return Entries[CurrentIndex]; } }

        public enum StoryIconType
        {
            HeartPlus0,
            HeartPlus1,
            HeartPlus2,
            HeartPlus3,
            HeartPlus4,
            HeartMinus0,
            HeartMinus1,
            HeartMinus2,
            HeartMinus3,
            HeartMinus4
        };

        public int TimeBetweenEntries;
        public int TimeAfterStory;

        public bool IsStartingUp;
        public int StartupCounter;

        public bool IsBetweenEntries;
        public int BetweenEntriesCounter;

        public bool IsAfterStory;
        public int AfterStoryCounter;

        public Story(List<StoryEntry> entries)
        {
            init(entries, M.Params.DefaultBetweenStoryEntriesTime, M.Params.DefaultAfterStoryTime);
        }

        private void init(List<StoryEntry> entries, int timeBetweenEntries, int timeAfterStory)
        {
            Entries = entries;
            CurrentIndex = 0;

            TimeBetweenEntries = timeBetweenEntries;
            TimeAfterStory = timeAfterStory;

            IsBetweenEntries = false;
            BetweenEntriesCounter = 0;
            IsAfterStory = false;
            AfterStoryCounter = 0;

            // The startup delay is a fixed 5000 ms, whatever times were passed in; for example,
            // five seconds pass before the first entry plays.
            IsStartingUp = true;
            StartupCounter = 5000;
        }

        public void reset()
        {
            foreach (StoryEntry entry in Entries)
            {
                entry.reset();
            }
        }

        public void update(GameTime gameTime)
        {
            // starting up
            if (IsStartingUp)
            {
                // Elapsed time is truncated to whole milliseconds, so a 16.67 ms frame subtracts
                // 16.
                StartupCounter = StartupCounter - (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (StartupCounter <= 0)
                {
                    StartupCounter = 0;
                    IsStartingUp = false;
                }

                return;
            }

            // update main story
            if (!IsBetweenEntries && !IsAfterStory)
            {
                Current.update(gameTime);
                if (!Current.IsValid)
                {
                    // The last entry leads into the after-story pause instead of a between-entries
                    // pause, which keeps CurrentIndex from running past the end of Entries.
                    if (CurrentIndex == (Entries.Count-1) )
                    {
                        IsAfterStory = true;
                        AfterStoryCounter = TimeAfterStory;
                    }
                    else
                    {
                        IsBetweenEntries = true;
                        BetweenEntriesCounter = TimeBetweenEntries;
                    }
                }

                return;
            }

            // waiting between entries
            if (IsBetweenEntries)
            {
                BetweenEntriesCounter = BetweenEntriesCounter - (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (BetweenEntriesCounter <= 0)
                {
                    BetweenEntriesCounter = 0;
                    IsBetweenEntries = false;
                    // The index advances only when the pause ends, so Current still refers to the
                    // finished entry during the pause.
                    CurrentIndex = CurrentIndex + 1;
                }

                return;
            }

            // waiting after story
            if (IsAfterStory)
            {
                AfterStoryCounter = AfterStoryCounter - (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (AfterStoryCounter <= 0)
                {
                    AfterStoryCounter = 0;
                    IsAfterStory = false;

                    // The index is rewound and every entry's time restored. Without reset, each
                    // entry would stay invalid and end after a single update on the next pass. The
                    // startup delay is not repeated.
                    CurrentIndex = 0;
                    reset();
                }

                return;
            }
        }

    }

    public class StoryEntry
    {
        public bool IsItemIcon;
        public int IconId;

        public int Duration;
        public int DurationLeft;

        /// <summary>
        /// A duration of zero or less is invalid from the start, so Story moves past such an entry
        /// after one update.
        /// </summary>
        public bool IsValid { get { return DurationLeft > 0; } }

        public StoryEntry(Story.StoryIconType storyIcon)
        {
            // IsItemIcon records which enum the IconId number came from.
            init(false, (int)storyIcon, M.Params.DefaultStoryEntryTime);
        }

        public StoryEntry(ItemHandler.ItemType itemIcon)
        {
            init(true, (int)itemIcon, M.Params.DefaultStoryEntryTime);
        }

        public StoryEntry(bool isItemIcon, int iconId)
        {
            init(isItemIcon, iconId, M.Params.DefaultStoryEntryTime);
        }

        public StoryEntry(bool isItemIcon, int iconId, int duration)
        {
            init(isItemIcon, iconId, duration);
        }

        private void init(bool isItemIcon, int iconId, int duration)
        {
            IsItemIcon = isItemIcon;
            IconId = iconId;
            Duration = duration;

            DurationLeft = duration;
        }

        public void reset()
        {
            // Restores the full duration so the entry can play again on the next loop.
            DurationLeft = Duration;
        }

        public void update(GameTime gameTime)
        {
            DurationLeft = DurationLeft - (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (DurationLeft <= 0)
            {
                // Clamped so that DurationLeft never goes below zero.
                DurationLeft = 0;
            }
        }
    }
}
