// Stands in for Steamworks.NET (SteamUser, SteamFriends, SteamUtils, SteamApps, SteamUserStats): one signed-in
// user; stats, achievements and leaderboard scores are kept in memory and read back; results of requests come
// through SteamAPI.RunCallbacks.
using System.Collections.Generic;

namespace Steamworks {
  public static class SteamUser {
    public static CSteamID GetSteamID() { return new CSteamID { m_SteamID = 76561197960265729UL }; }
  }

  public static class SteamFriends {
    public static string GetPersonaName() { return System.Environment.UserName; }

    public static string GetFriendPersonaName(CSteamID steamIDFriend) {
      return steamIDFriend.m_SteamID == SteamUser.GetSteamID().m_SteamID ? GetPersonaName() : "";
    }

    /// <summary>0: the user has no avatar image.</summary>
    public static int GetSmallFriendAvatar(CSteamID steamIDFriend) { return 0; }

    /// <summary>False: what there is to know about the user is at hand, nothing is downloaded.</summary>
    public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly) { return false; }
  }

  public static class SteamUtils {
    static string entered;

    /// <summary>No image stands behind any handle (no avatars).</summary>
    public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight) {
      pnWidth = pnHeight = 0;
      return false;
    }

    public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) { return false; }

    /// <summary>The player confirms the text as it stands; the dismissal comes through RunCallbacks.</summary>
    public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode,
      string pchDescription, uint unCharMax, string pchExistingText) {
      entered = pchExistingText;
      SteamAPI.post(new GamepadTextInputDismissed_t { m_bSubmitted = true });
      return true;
    }

    public static uint GetEnteredGamepadTextLength() { return (uint)(entered ?? "").Length; }

    public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText) {
      pchText = entered ?? "";
      return entered != null;
    }
  }

  public static class SteamApps {
    public static string GetCurrentGameLanguage() { return "english"; }
  }

  public static class SteamUserStats {
    static readonly Dictionary<string, double> stats = new Dictionary<string, double>();
    static readonly HashSet<string> achievements = new HashSet<string>();
    static readonly Dictionary<string, ulong> leaderboards = new Dictionary<string, ulong>();
    static readonly Dictionary<ulong, int> bestScores = new Dictionary<ulong, int>();
    static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

    public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser) {
      return SteamAPI.call(new UserStatsReceived_t {
        m_nGameID = SteamAPI.AppID, m_eResult = EResult.k_EResultOK, m_steamIDUser = steamIDUser });
    }

    public static bool GetStat(string pchName, out int pData) {
      pData = (int)stats.GetValueOrDefault(pchName);
      return true;
    }

    public static bool GetStat(string pchName, out float pData) {
      pData = (float)stats.GetValueOrDefault(pchName);
      return true;
    }

    public static bool SetStat(string pchName, int nData) { stats[pchName] = nData; return true; }

    public static bool SetStat(string pchName, float fData) { stats[pchName] = fData; return true; }

    /// <summary>The one user's stats are the totals of all users.</summary>
    public static bool GetGlobalStat(string pchStatName, out double pData) {
      return stats.TryGetValue(pchStatName, out pData);
    }

    public static bool GetGlobalStat(string pchStatName, out long pData) {
      pData = (long)stats.GetValueOrDefault(pchStatName);
      return stats.ContainsKey(pchStatName);
    }

    public static bool GetAchievement(string pchName, out bool pbAchieved) {
      pbAchieved = achievements.Contains(pchName);
      return true;
    }

    public static bool SetAchievement(string pchName) { achievements.Add(pchName); return true; }

    public static bool StoreStats() {
      SteamAPI.post(new UserStatsStored_t { m_nGameID = SteamAPI.AppID, m_eResult = EResult.k_EResultOK });
      return true;
    }

    public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) {
      lock (leaderboards) {
        if (!leaderboards.TryGetValue(pchLeaderboardName, out ulong handle)) {
          leaderboards.Add(pchLeaderboardName, handle = (ulong)leaderboards.Count + 1);
        }
        return SteamAPI.call(new LeaderboardFindResult_t {
          m_hSteamLeaderboard = new SteamLeaderboard_t { m_SteamLeaderboard = handle }, m_bLeaderboardFound = 1 });
      }
    }

    /// <summary>Keeps the user's best score; with one user its rank is 1.</summary>
    public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard,
      ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount) {
      lock (leaderboards) {
        bool had = bestScores.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out int best);
        if (!had || nScore > best) bestScores[hSteamLeaderboard.m_SteamLeaderboard] = nScore;
        return SteamAPI.call(new LeaderboardScoreUploaded_t {
          m_bSuccess = 1, m_nGlobalRankNew = 1, m_nGlobalRankPrevious = had ? 1 : 0 });
      }
    }

    /// <summary>The user's entry (rank 1) if it lies in the asked ranks: global from nRangeStart to nRangeEnd,
    /// around the user from nRangeStart to nRangeEnd relative to it, or among friends.</summary>
    public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard,
      ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd) {
      lock (leaderboards) {
        int rank = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal ? 1 : 0;
        bool inRange = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends
          || nRangeStart <= rank && rank <= nRangeEnd;
        List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
        if (inRange && bestScores.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out int score)) {
          entries.Add(new LeaderboardEntry_t { m_steamIDUser = SteamUser.GetSteamID(), m_nScore = score });
        }
        downloads.Add(entries.ToArray());
        return SteamAPI.call(new LeaderboardScoresDownloaded_t {
          m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = (ulong)downloads.Count },
          m_cEntryCount = entries.Count });
      }
    }

    public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index,
      out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax) {
      LeaderboardEntry_t[] entries;
      lock (leaderboards) entries = downloads[(int)hSteamLeaderboardEntries.m_SteamLeaderboardEntries - 1];
      pLeaderboardEntry = index < entries.Length ? entries[index] : default(LeaderboardEntry_t);
      return index < entries.Length;
    }
  }
}
