/*
 * Holds one LeaderboardManager per mode id, created on demand. Only that list is serialized, and
 * every XmlIgnore member is transient sync state. addEntry records an own score, and
 * uploadAndRefresh then starts a thread. If the last own entry is unsent, the thread uploads it to
 * Steam. Otherwise it downloads entries. Steam work chains through callbacks: find the board,
 * upload, then find it again and download the top ten plus the entries around the user, or friends
 * only. SteamDownloadingCounter counts outstanding downloads and WaitingForSteamUploadEntry marks
 * a pending upload. Together with the thread's liveness, these drive IsSyncing.
 */
using System.Xml.Serialization;
using LORDELOR.common;
using System.Collections.Generic;
using LORDELOR.managers.steam;
using System.Threading;
using System;

using Steamworks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace BrushwoodBuddies.lib.managers.game {
    public class LeaderboardCollectionManager {

        public List<LeaderboardManager> Leaderboards;

        [XmlIgnore]
        public LeaderboardEntry LastAddedOwnEntry;
        [XmlIgnore]
        public bool LastEntryUploadSuccessful;
        [XmlIgnore]
        public int LastEntryUploadId;

        [XmlIgnore]
        public Thread SyncThread;
        [XmlIgnore]
        public int ThreadModeId;

        [XmlIgnore]
        public LeaderboardEntry WaitingForSteamUploadEntry;
        [XmlIgnore]
        public int SteamResultRank;
        [XmlIgnore]
        public int SteamResultPrevRank;
        [XmlIgnore]
        public bool IsSteamFriendsOnly;
        [XmlIgnore]
        public int SteamDownloadingCounter;
        /// <summary>
        /// Always false while online sync is off. Otherwise it is true while the thread runs, or
        /// while Steam is active and an upload or download is outstanding.
        /// </summary>
        public bool IsSyncing { get { return M.Opts.SyncLeaderboardsOnline && (SyncThread != null && SyncThread.IsAlive || (M.Steam.IsActive && (IsWaitingForSteamUpload || IsSteamDownloading))); } }
        public bool IsWaitingForSteamUpload { get { return WaitingForSteamUploadEntry != null; } }
        [XmlIgnore]
        public bool IsSteamDownloading { get { return SteamDownloadingCounter > 0; } }



        public LeaderboardCollectionManager() {
            LastEntryUploadSuccessful = false;
            LastEntryUploadId = -1;

            ThreadModeId = -1;

            IsSteamFriendsOnly = false;
            SteamDownloadingCounter = 0;

            // Hooks profile refreshes so that names and avatars fetched later are patched into
            // entries that were listed as unknown.
            M.Steam.Profiles.OnSteamProfileRefresh = new SteamProfileHandler.OnSteamProfileRefreshMethod(refreshSteamProfileData);
        }
        /// <summary>
        /// After deserialization, re-sorts each board to recompute Medal, Rank and Place, then
        /// trims it. Trimming after sorting keeps the 1000 best entries.
        /// </summary>
        public void notifyLoad() {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                leaderboard.sortByScore();
                leaderboard.trim();
            }
        }
        /// <summary>
        /// Needs Leaderboards to exist already and returns 0 when the mode has no board.
        /// </summary>
        public int getMedal(int scenarioId) {
            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == scenarioId) {
                    return leaderboard.BestMedalEver;
                }
            }
            return 0;
        }
        /// <summary>
        /// Counts boards whose best-ever medal is gold (3) and whose mode id indexes a non-modded
        /// scenario. For example, gold in modes 2 and 7 and silver in mode 3 give a total of 2. The
        /// count is set with notifyState without onlyIncreasing, so it can also go down.
        /// </summary>
        public void refreshMedalAchievement() {
            int total = 0;

            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                int scenarioId = leaderboard.ModeId;
                if (scenarioId >= 0) {
                    if (scenarioId < M.Game.Scenarios.Scenarios.Count) {
                        if (!M.Game.Scenarios.Scenarios[scenarioId].IsModded) {
                            if (leaderboard.BestMedalEver >= 3) {
                                total++;
                            }
                        }
                    }
                }
            }

            M.Game.Player.Achievements.notifyState(AchievementManager.AchievementType.Challenger, total);
            M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.TotalGoldMedalsEarned.ToString(), total);
        }


        /// <summary>
        /// A call made while the previous thread is still alive is ignored, and its modeId is
        /// dropped. Setting the counter before Start makes IsSyncing true at once.
        /// </summary>
        public void uploadAndRefresh(int modeId) {
            if (SyncThread == null || !SyncThread.IsAlive) {
                ThreadModeId = modeId;
                SyncThread = new Thread(uploadAndRefresh);
                if (M.Steam.IsActive) {
                    SteamDownloadingCounter = 1;
                }
                SyncThread.Start();
            }
        }
        /// <summary>
        /// Thread body. It either uploads the pending own entry or, with upload results reset, only
        /// downloads. When Steam is not active for the game, it clears the mode and the counter so
        /// IsSyncing ends.
        /// </summary>
        private void uploadAndRefresh() {
            if (M.Opts.SyncLeaderboardsOnline && ThreadModeId >= 0) {
                if (M.Steam.IsActiveByGame) {
                    if (LastAddedOwnEntry != null && !LastAddedOwnEntry.WasUploaded) {
                        syncEntrySteam(LastAddedOwnEntry);
                    } else {
                        SteamResultRank = -1;
                        SteamResultPrevRank = -1;
                        WaitingForSteamUploadEntry = null;

                        gatherSteamEntries(ThreadModeId);
                    }
                } else {
                    ThreadModeId = -1;
                    SteamDownloadingCounter = 0;
                }
            }
        }

        // Steam
        private void gatherSteamEntries(int modeId) {
            // Resetting the counter first means an unmapped mode or inactive Steam leaves nothing
            // pending.
            SteamDownloadingCounter = 0;

            if (M.Opts.SyncLeaderboardsOnline && M.Steam.IsActive) {
                // Empties all of this mode's entries, own ones included, before the download
                // refills them. BestScoreEver and BestMedalEver survive because clear only empties
                // Entries.
                getOrCreateLeaderboard(modeId).clear();

                string steamLeaderboardId = modeToSteamLeaderboardId(modeId);

                if (steamLeaderboardId != "") {
                    SteamDownloadingCounter = 1;
                    
                    M.Steam.perform<LeaderboardFindResult_t>(SteamUserStats.FindLeaderboard(steamLeaderboardId), onFindLeaderboardForRetrieveSteam);
                }
            }
        }
        /// <summary>
        /// Sets the counter to the number of downloads issued: 1 for friends, or 2 for global ranks
        /// 1 to 10 plus ranks from 5 above to 5 below the user. Each download callback decrements
        /// it. Clearing WaitingForSteamUploadEntry here, found or not, ends the upload phase.
        /// </summary>
        private void onFindLeaderboardForRetrieveSteam(LeaderboardFindResult_t pCallback, bool bIOFailure) {
            SteamDownloadingCounter = 0;

            if (!bIOFailure && pCallback.m_bLeaderboardFound != 0 && ThreadModeId >= 0) {
                SteamLeaderboard_t leaderboardSteamId = pCallback.m_hSteamLeaderboard;

                if (IsSteamFriendsOnly) {
                    SteamDownloadingCounter = 1;

                    M.Steam.perform<LeaderboardScoresDownloaded_t>(SteamUserStats.DownloadLeaderboardEntries(leaderboardSteamId, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 1, 10), onDownloadLeaderboardEntriesSteam);
                } else {
                    SteamDownloadingCounter = 2;

                    M.Steam.perform<LeaderboardScoresDownloaded_t>(SteamUserStats.DownloadLeaderboardEntries(leaderboardSteamId, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10), onDownloadLeaderboardEntriesSteam);

                    M.Steam.perform<LeaderboardScoresDownloaded_t>(SteamUserStats.DownloadLeaderboardEntries(leaderboardSteamId, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -5, 5), onDownloadLeaderboardEntriesSteam);
                }
            }
            WaitingForSteamUploadEntry = null;
        }
        /// <summary>
        /// Each downloaded row becomes a foreign entry that is not sorted individually. The board
        /// is sorted once at the end. The counter is decremented even on IO failure so that it can
        /// reach 0.
        /// </summary>
        private void onDownloadLeaderboardEntriesSteam(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {

            if (!bIOFailure && ThreadModeId >= 0) {

                for (int i = 0; i < pCallback.m_cEntryCount; i++) {

                    LeaderboardEntry_t entryResult;
                    if (SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out entryResult, null, 0)) {

                        // True means the profile is not cached yet. The row then gets "???" and no
                        // avatar, and refreshSteamProfileData fills them in later.
                        bool anyTexturesLoading = SteamFriends.RequestUserInformation(entryResult.m_steamIDUser, false);

                        M.Steam.Profiles.notify(entryResult.m_steamIDUser);

                        string name = "???";
                        Texture2D avatar = null;

                        if (!anyTexturesLoading) {
                            SteamProfile userProfile = M.Steam.Profiles.getProfile(entryResult.m_steamIDUser.m_SteamID);
                            if (userProfile != null) {
                                if (userProfile.Name != null) {
                                    name = userProfile.Name;
                                }
                                avatar = userProfile.Avatar;
                            }
                        }

                        string uid = "";
                        // Only the local Steam user's row gets the local id, so isOwnEntry
                        // recognizes it.
                        if (entryResult.m_steamIDUser.m_SteamID == M.Steam.SteamID) {
                            uid = M.Game.Player.LocalID;
                        }

                        // A user returned by both the top-ten and around-user downloads is added
                        // once, because LeaderboardManager skips a repeated positive SteamID.
                        addForeignEntry(ThreadModeId, uid, name, entryResult.m_nScore, 0, -1, false, entryResult.m_steamIDUser.m_SteamID, avatar);
                    }
                }

            }

            SteamDownloadingCounter--;
            getOrCreateLeaderboard(ThreadModeId).sortByScore();
        }

        // Online
        private void gatherOnlineEntries() {

        }
        
        /// <summary>
        /// Requires Leaderboards to exist.
        /// </summary>
        public void clear() {
            foreach (LeaderboardManager leaderboard in Leaderboards) {
                leaderboard.clear();
            }
        }

        private void reuploadFailedEntries() {

        }

        // Specific
        private void syncEntrySteam(LeaderboardEntry entry) {
            // Clears the mode's board and resets upload results before the chain starts. The entry
            // is marked uploaded whether or not the upload is started or succeeds, so
            // uploadAndRefresh will not pick it again.
            getOrCreateLeaderboard(entry.ModeId).clear();

            SteamResultRank = -1;
            SteamResultPrevRank = -1;
            WaitingForSteamUploadEntry = null;
            SteamDownloadingCounter = 0;

            if (M.Opts.SyncLeaderboardsOnline && M.Steam.IsActive) {
                string steamLeaderboardId = modeToSteamLeaderboardId(entry.ModeId);
                if (steamLeaderboardId != "") {
                    WaitingForSteamUploadEntry = entry;

                    M.Steam.perform<LeaderboardFindResult_t>(SteamUserStats.FindLeaderboard(steamLeaderboardId), onFindLeaderboardForSendSteam);
                }
            }

            entry.WasUploaded = true;
        }
        private void onFindLeaderboardForSendSteam(LeaderboardFindResult_t pCallback, bool bIOFailure) {

            if (!bIOFailure && pCallback.m_bLeaderboardFound != 0 && WaitingForSteamUploadEntry != null) {
                SteamLeaderboard_t leaderboardSteamId = pCallback.m_hSteamLeaderboard;

                // KeepBest makes Steam keep the higher of the stored and submitted score.
                M.Steam.perform<LeaderboardScoreUploaded_t>(SteamUserStats.UploadLeaderboardScore(leaderboardSteamId, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, WaitingForSteamUploadEntry.Score, null, 0), onUploadLeaderboardScoreSteam);
            } else {
                WaitingForSteamUploadEntry = null;
                SteamDownloadingCounter = 0;
            }
        }
        /// <summary>
        /// On success, stores the new and previous global ranks and then downloads.
        /// WaitingForSteamUploadEntry stays set until the find callback of that download clears it,
        /// so IsSyncing stays true in between.
        /// </summary>
        private void onUploadLeaderboardScoreSteam(LeaderboardScoreUploaded_t pCallback, bool bIOFailure) {
            if (!bIOFailure && pCallback.m_bSuccess != 0 && WaitingForSteamUploadEntry != null) {
                SteamResultRank = pCallback.m_nGlobalRankNew;
                SteamResultPrevRank = pCallback.m_nGlobalRankPrevious;

                gatherSteamEntries(ThreadModeId);
            } else {
                WaitingForSteamUploadEntry = null;
                SteamDownloadingCounter = 0;
            }
        }

        /// <summary>
        /// Maps modes 2 to 11 to Steam leaderboard names. Every other mode returns "", which
        /// callers check before any Steam call.
        /// </summary>
        public string modeToSteamLeaderboardId(int mode) {
            switch (mode) {
                default: return "";

                case 2: return "DiscardForest_0";
                case 3: return "DiscardSteppe_0";
                case 4: return "DiscardVillage_0";
                case 5: return "DiscardMagicalForest_0";
                case 6: return "DiscardMageTower_0";
                case 7: return "TimeForest_0";
                case 8: return "TimeSteppe_0";
                case 9: return "TimeVillage_0";
                case 10: return "TimeMagicalForest_0";
                case 11: return "TimeMageTower_0";
            }
        }
        private void syncEntryOnline(LeaderboardEntry entry) {

        }
        private void webPost(string data) {
            string feedback = "";
            LastEntryUploadSuccessful = false;
            LastEntryUploadId = -1;

            try {
                string targetServer = "";

                if (M.Params.CheckLeaderboardsLocal) {
                    targetServer = "http://localhost/brushwoodbuddies/main/leaderboards/add_entry.php";
                } else {
                    targetServer = "http://brushwood-buddies.example/leaderboards/add_entry.php";
                }

                WebRequest req = WebRequest.Create(targetServer);
                req.Method = "POST";
                byte[] postBytes = Encoding.UTF8.GetBytes(data);

                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = postBytes.Length;

                Stream stream = req.GetRequestStream();
                stream.Write(postBytes, 0, postBytes.Length);
                stream.Close();

                Stream reqStream = req.GetResponse().GetResponseStream();

                string returnedLine = "";
                using (StreamReader reader = new StreamReader(reqStream)) {
                    returnedLine = reader.ReadToEnd();
                }

                LastEntryUploadId = -1;
                if (UtilFormat.tryParseInt(returnedLine, out LastEntryUploadId)) {
                    if (LastEntryUploadId > 0) {
                        LastEntryUploadSuccessful = true;
                    }
                }
            } catch (WebException e) {
                feedback += e.Message;
                LastEntryUploadId = -1;
                LastEntryUploadSuccessful = false;
            }
        }
        private string hashString(string _value) {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            // convert input string to byte[]
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(_value);

            return UtilText.toLower(BitConverter.ToString(md5Hasher.ComputeHash(inputBytes)).Replace("-", ""));
        }

        private void addForeignEntry(int modeId, string uid, string name, int score, int timestamp, int onlineId, bool doSort, ulong steamId = 0, Texture2D avatar = null) {
            getOrCreateLeaderboard(modeId).addForeignEntry(uid, name, score, timestamp, onlineId, doSort, steamId, avatar);
        }
        /// <summary>
        /// Keeps the new entry as LastAddedOwnEntry, so the next uploadAndRefresh uploads it.
        /// </summary>
        public void addEntry(int modeId, int score) {
            LeaderboardManager leaderboard = getOrCreateLeaderboard(modeId);
            leaderboard.addEntry(score);
            LastAddedOwnEntry = leaderboard.LastAddedOwnEntry;
        }

        /// <summary>
        /// Finds the first board with the mode id and appends a new empty one if there is none.
        /// </summary>
        private LeaderboardManager getOrCreateLeaderboard(int modeId) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            LeaderboardManager output = null;

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    output = leaderboard;
                    break;
                }
            }
            if (output == null) {
                output = new LeaderboardManager(modeId);
                Leaderboards.Add(output);
            }
            return output;
        }
        /// <summary>
        /// Unlike getOrCreateLeaderboard, this and the following getters never add a board. They
        /// return null, 0 or an empty list when the mode has none. A rank of 0 cannot occur for a
        /// real entry because ranks start at 1.
        /// </summary>
        public LeaderboardEntry getBestOwnEntry(int modeId) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    return leaderboard.getBestOwnEntry();
                }
            }
            return null;
        }
        public int getBestOwnScore(int modeId) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    return leaderboard.getBestOwnScore();
                }
            }
            return 0;
        }
        public int getBestOwnRank(int modeId) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    return leaderboard.getBestOwnRank();
                }
            }
            return 0;
        }
        public List<LeaderboardEntry> getBest(int modeId, int count) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    return leaderboard.getBest(count);
                }
            }
            return new List<LeaderboardEntry>();
        }
        public List<LeaderboardEntry> getBestFromPlace(int modeId, int place, int count) {
            if (Leaderboards == null) {
                Leaderboards = new List<LeaderboardManager>();
            }

            foreach (LeaderboardManager leaderboard in Leaderboards) {
                if (leaderboard.ModeId == modeId) {
                    return leaderboard.getBestFromPlace(place, count);
                }
            }
            return new List<LeaderboardEntry>();
        }

        // Steam
        public void refreshSteamProfileData(SteamProfile profile) {
            foreach (LeaderboardManager leaderboard in Leaderboards) {
                foreach (LeaderboardEntry entry in leaderboard.Entries) {
                    if (entry.SteamID > 0 && entry.SteamID == profile.ID) {
                        entry.Name = profile.Name;
                        entry.Avatar = profile.Avatar;
                    }
                }
            }
        }
    }
}
