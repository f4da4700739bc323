/*
 * Represents one score on a mode's leaderboard. Its medal is derived from the scenario's
 * thresholds, while Rank and Place are assigned by LeaderboardManager.sortByScore. SteamID and
 * Avatar are not serialized. Entries sort by higher score first, and ties go to the earlier
 * timestamp.
 */
using System.Xml.Serialization;
using System;
using LORDELOR.common;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.game {
    public class LeaderboardEntry : IComparable<LeaderboardEntry> {

        public string UID;
        public int OnlineId;
        public string Name;
        public int Rank;
        public int Place;
        public int Medal;
        public int Score;
        public long Timestamp;
        public int ModeId;
        public bool WasUploaded;

        [XmlIgnore]
        public ulong SteamID;
        [XmlIgnore]
        public Texture2D Avatar;

        /// <summary>
        /// Indexes the scenario list by ModeId, so ModeId must be a valid index before the
        /// constructor or refresh runs.
        /// </summary>
        public Scenario Scenario { get { return M.Game.Scenarios.Scenarios[ModeId]; } }



        protected LeaderboardEntry() { }
        public LeaderboardEntry(string uid, int onlineId, string name, int score, long timestamp, int modeId, ulong steamId = 0, Texture2D avatar = null) {
            UID = uid;
            OnlineId = onlineId;
            Name = name;
            Score = score;
            Timestamp = timestamp;
            ModeId = modeId;
            WasUploaded = false;
            SteamID = steamId;
            Avatar = avatar;
            refresh();
        }
        /// <summary>
        /// Checks thresholds from highest to lowest. For example, with gold at 1000, silver at 500
        /// and bronze at 200, a score of 600 gets medal 2.
        /// </summary>
        public void refresh() {
            if (Score >= Scenario.PointsForGold) {
                Medal = 3;
            } else if (Score >= Scenario.PointsForSilver) {
                Medal = 2;
            } else if (Score >= Scenario.PointsForBronze) {
                Medal = 1;
            } else {
                Medal = 0;
            }
        }

        /// <summary>
        /// Matches on a non-empty local id or on the signed-in Steam id. Rows downloaded for the
        /// local Steam user carry the local id, so they match both ways.
        /// </summary>
        public bool isOwnEntry() {
            return (UID != "" && UID == M.Game.Player.LocalID) || (M.Steam.SteamID > 0 && M.Steam.SteamID == SteamID);
        }

        /// <summary>
        /// Descending by score: 500 against 300 returns -1, so 500 comes first. Equal scores put
        /// the earlier Timestamp first. This entry sorts before null.
        /// </summary>
        public int CompareTo(LeaderboardEntry other) {
            if (other == null) {
                return -1;
            }
            if (Score < other.Score) {
                return 1;
            } else if (Score > other.Score) {
                return -1;
            } else {
                if (Timestamp < other.Timestamp) {
                    return -1;
                } else if (Timestamp > other.Timestamp) {
                    return 1;
                }
                return 0;
            }
        }

        public override string ToString() {
            // A trailing " !" marks an entry that has not been uploaded.
            return UtilFormat.toString(Score) + " Score by " + Name + " (Rank " + UtilFormat.toString(Rank) + ")" + (WasUploaded ? "" : " !");
        }
    }
}
