/*
 * Holds the entries for one mode and keeps them in LeaderboardEntry order through sortByScore,
 * which also recomputes each Medal, Rank and Place. addEntry adds own scores and raises
 * BestScoreEver and BestMedalEver. Those two fields survive clear and trim. addForeignEntry
 * deduplicates foreign scores before adding them. The getters read the sorted list, so the best
 * own entry is the first own entry in it.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using LORDELOR.common;
using System.Linq;

using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.game {
    public class LeaderboardManager {

        public int ModeId;
        public int BestScoreEver;
        public int BestMedalEver;

        public List<LeaderboardEntry> Entries;

        [XmlIgnore]
        public LeaderboardEntry LastAddedOwnEntry;


        protected LeaderboardManager() { }
        public LeaderboardManager(int modeId) {
            ModeId = modeId;
            Entries = new List<LeaderboardEntry>();
        }

        /// <summary>
        /// When Steam is inactive, an own entry matches either of two cases. In the first, both
        /// online ids are set and equal. In the second, the own entry has no online id, the
        /// incoming one has an id, mode, name and score are the same, and the own entry is not
        /// uploaded yet. A matched own entry takes the incoming timestamp and the foreign one is
        /// dropped. Any other entry matches on the same set online id and uid, or on the same
        /// positive SteamID.
        /// </summary>
        public void addForeignEntry(string uid, string name, int score, int timestamp, int onlineId, bool doSort, ulong steamId = 0, Texture2D avatar = null) {
            LeaderboardEntry foreignEntry = new LeaderboardEntry(uid, onlineId, name, score, timestamp, ModeId, steamId, avatar);

            bool isAlreadyListed = false;
            foreach (LeaderboardEntry entry in Entries) {
                if (entry.isOwnEntry() && !M.Steam.IsActive) {
                    if ((entry.OnlineId == -1 || onlineId == -1 || entry.OnlineId != onlineId) && (entry.OnlineId != -1 || onlineId == -1 || entry.ModeId != ModeId || entry.Name != name || entry.Score != score || entry.WasUploaded)) {
                        continue;
                    }

                    entry.Timestamp = timestamp;
                    isAlreadyListed = true;

                    BestScoreEver = UtilMath.max(BestScoreEver, entry.Score);
                    BestMedalEver = UtilMath.max(BestMedalEver, entry.Medal);
                    break;
                } else {

                    if ((onlineId != -1 && entry.OnlineId == onlineId && entry.UID == uid) || (entry.SteamID > 0 && entry.SteamID == steamId)) {
                        isAlreadyListed = true;
                        break;
                    }
                }
            }

            if (!isAlreadyListed) {
                // Added foreign entries count as already uploaded, so they never show the " !"
                // mark.
                foreignEntry.WasUploaded = true;
                Entries.Add(foreignEntry);

                if (doSort) {
                    sortByScore();
                }
            }
        }
        public void addEntry(int score) {
            // Called before Player.Name is read into the new entry.
            M.Game.Player.validatePlayerName();
            // An own entry starts with online id -1, the current timestamp and a medal computed by
            // the constructor.
            Entries.Add(new LeaderboardEntry(M.Game.Player.LocalID, -1, M.Game.Player.Name, score, Util.getTimestamp(), ModeId));
            LastAddedOwnEntry = Entries.Last();

            BestScoreEver = UtilMath.max(BestScoreEver, Entries.Last().Score);
            BestMedalEver = UtilMath.max(BestMedalEver, Entries.Last().Medal);

            sortByScore();
        }
        /// <summary>
        /// Assigns dense ranks and zero-based places. For example, scores 900, 900, 700 and 500 get
        /// ranks 1, 1, 2, 3 and places 0 to 3.
        /// </summary>
        public void sortByScore() {
            if (Entries.Count > 0) {
                Entries.Sort();

                int rank = 1;
                int lastScore = Entries[0].Score;
                for (int i = 0; i < Entries.Count; i++) {
                    Entries[i].refresh();
                    if (Entries[i].Score < lastScore) {
                        lastScore = Entries[i].Score;
                        rank++;
                    }
                    Entries[i].Rank = rank;
                    Entries[i].Place = i;
                }
            }
        }
        /// <summary>
        /// After sorting, removing from the end drops the lowest scores first, and the latest
        /// timestamp among equal scores.
        /// </summary>
        public void trim() {
            while (Entries.Count > 1000) {
                Entries.RemoveAt(Entries.Count - 1);
            }
        }
        public void clear() {
            Entries.Clear();
        }

        public LeaderboardEntry getBestOwnEntry() {
            foreach (LeaderboardEntry entry in Entries) {
                if (entry.isOwnEntry()) {
                    return entry;
                }
            }
            return null;
        }
        public int getBestOwnScore() {
            foreach (LeaderboardEntry entry in Entries) {
                if (entry.isOwnEntry()) {
                    return entry.Score;
                }
            }
            return 0;
        }
        public int getBestOwnRank() {
            foreach (LeaderboardEntry entry in Entries) {
                if (entry.isOwnEntry()) {
                    return entry.Rank;
                }
            }
            return 0;
        }
        public List<LeaderboardEntry> getBest(int count) {
            List<LeaderboardEntry> output = new List<LeaderboardEntry>();
            for (int i = 0; i < UtilMath.min(count, Entries.Count); i++) {
                if (i >= 0) {
                    output.Add(Entries.ElementAt(i));
                }
            }
            return output;
        }
        /// <summary>
        /// Place is zero-based and negative indices are skipped. For example, place -2 with count 5
        /// returns indices 0 to 2, and a place past the end returns an empty list.
        /// </summary>
        public List<LeaderboardEntry> getBestFromPlace(int place, int count) {
            List<LeaderboardEntry> output = new List<LeaderboardEntry>();
            for (int i = place; i < UtilMath.min(place + count, Entries.Count); i++) {
                if (i >= 0) {
                    output.Add(Entries.ElementAt(i));
                }
            }
            return output;
        }
    }
}
