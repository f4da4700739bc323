/*
 * Keeps one progress entry per achievement type, each holding a float State that is bounded by a
 * Min and Max computed from current game data. Callers report progress through notifyProgress,
 * which adds to the state, or notifyState, which sets it and can be told never to lower it. Both
 * go through getOrRegisterEntry, which creates a missing entry on demand. Only each entry's type
 * and State are serialized. Min and Max are recomputed by validate, so validate has to run after
 * loading before the bounds or IsUnlocked mean anything.
 */
using System.Xml.Serialization;
using LORDELOR.common;
using System.Collections.Generic;
using System.Linq;

namespace BrushwoodBuddies.lib.managers.game {
    public class AchievementManager {

        public enum AchievementType {
            Vagabond, Challenger, Explorer, Named, Modder
        }

        /// <summary>
        /// Holds every enum value in declaration order. Because the values are the defaults 0 to 4,
        /// an achievement's int value is also its index here.
        /// </summary>
        public static AchievementType[] AchievementTypes = (AchievementType[]) typeof(AchievementType).GetEnumValues();

        public List<AchievementEntry> Entries;



        public AchievementManager() {
            Entries = new List<AchievementEntry>();
        }

        /// <summary>
        /// Run after loading. It refreshes each stored entry's bounds and then adds an entry for
        /// every type that no stored entry covers. A duplicate entry is left in place: the second
        /// Remove of its type finds nothing.
        /// </summary>
        public void validate() {
            List<AchievementType> types = AchievementTypes.ToList();
            
            foreach (AchievementEntry entry in Entries) {
                entry.validate();
                types.Remove(entry.Achievement);
            }
            
            foreach (AchievementType type in types) {
                Entries.Add(new AchievementEntry(type));
            }
        }
        /// <summary>
        /// Adds the delta to the current State and stores the result through set. For example,
        /// State 2 plus progress 1 becomes 3, subject to the entry's bounds.
        /// </summary>
        public void notifyProgress(AchievementType achievement, float progress) {
            AchievementEntry entry = getOrRegisterEntry(achievement);
            entry.set(entry.State + progress, false);
        }
        public void notifyState(AchievementType achievement, float state) {
            notifyState(achievement, state, false);
        }
        /// <summary>
        /// With onlyIncreasing, a lower value never replaces the current State. For example, State
        /// 4 given 2 stays 4.
        /// </summary>
        public void notifyState(AchievementType achievement, float state, bool onlyIncreasing) {
            AchievementEntry entry = getOrRegisterEntry(achievement);
            entry.set(state, onlyIncreasing);
        }

        public AchievementEntry getOrRegisterEntry(AchievementType achievement) {
            return getOrRegisterEntry((int) achievement);
        }
        /// <summary>
        /// Searches Entries linearly by type value and appends a new entry if none matches. The int
        /// is used as an index into AchievementTypes, so it must lie from 0 to 4.
        /// </summary>
        public AchievementEntry getOrRegisterEntry(int achievement) {
            foreach (AchievementEntry entry in Entries) {
                if ((int) entry.Achievement == achievement) {
                    return entry;
                }
            }

            Entries.Add(new AchievementEntry(AchievementTypes[achievement]));
            return Entries.Last();
        }


        public class AchievementEntry {

            public AchievementType Achievement;

            public float State;

            /// <summary>
            /// Compares against Max as last set by validate. An entry whose bounds were never
            /// computed has Max 0, so it reads as unlocked.
            /// </summary>
            public bool IsUnlocked { get { return State >= Max; } }

            [XmlIgnore]
            public float Min;
            [XmlIgnore]
            public float Max;



            /// <summary>
            /// Leaves Min and Max at 0 until validate runs.
            /// </summary>
            protected AchievementEntry() {}
            public AchievementEntry(AchievementType achievement) {
                Achievement = achievement;
                State = 0;
                validate();
            }

            /// <summary>
            /// Max must already be set. The final value goes through force with this entry's Min
            /// and Max.
            /// </summary>
            public void set(float state, bool onlyIncreasing) {
                if (onlyIncreasing) {
                    state = state.max(State);
                }
                State = state.force(Min, Max);
            }

            /// <summary>
            /// Bounds come from live game data, so they are only as current as the last call. Named
            /// and Modder have a Max of 1.
            /// </summary>
            public void validate() {
                switch (Achievement) {
                    case AchievementType.Vagabond:
                        Min = 0;
                        Max = M.Game.Scenarios.Scenarios[(int)ScenarioHandler.ScenarioType.Campaign1].MaxBoardCount;
                        break;
                    case AchievementType.Challenger:
                        Min = 0;
                        Max = 0;
                        // Counts every scenario that is in score mode and not modded. For example,
                        // ten such scenarios give a Max of 10, which matches the gold-medal total
                        // reported by the leaderboard collection.
                        foreach (Scenario scenario in M.Game.Scenarios.Scenarios) {
                            if (scenario.IsScoreMode && !scenario.IsModded) {
                                Max++;
                            }
                        }
                        break;
                    case AchievementType.Explorer:
                        Min = 0;
                        Max = M.Game.Items.getItemCountForAchievement();
                        break;
                    case AchievementType.Named:
                        Min = 0;
                        Max = 1;
                        break;
                    case AchievementType.Modder:
                        Min = 0;
                        Max = 1;
                        break;
                }
            }
        }
    }
}
