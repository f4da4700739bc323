// Stands in for Steamworks.NET's ids, callback structs and enums: only the members the project uses.
namespace Steamworks {
  public struct CSteamID { public ulong m_SteamID; }

  public struct AppId_t {
    public uint m_AppId;
    public AppId_t(uint value) { m_AppId = value; }
  }

  public struct SteamAPICall_t { public ulong m_SteamAPICall; }
  public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }
  public struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }

  public struct UserStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; public CSteamID m_steamIDUser; }
  public struct UserStatsStored_t { public ulong m_nGameID; public EResult m_eResult; }
  public struct GlobalStatsReceived_t { public ulong m_nGameID; public EResult m_eResult; }
  public struct PersonaStateChange_t { public ulong m_ulSteamID; }
  public struct GamepadTextInputDismissed_t { public bool m_bSubmitted; }

  public struct LeaderboardFindResult_t { public SteamLeaderboard_t m_hSteamLeaderboard; public byte m_bLeaderboardFound; }
  public struct LeaderboardScoresDownloaded_t { public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries; public int m_cEntryCount; }
  public struct LeaderboardScoreUploaded_t { public byte m_bSuccess; public int m_nGlobalRankNew; public int m_nGlobalRankPrevious; }
  public struct LeaderboardEntry_t { public CSteamID m_steamIDUser; public int m_nScore; }

  public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }
  public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends }
  public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }
  public enum EGamepadTextInputMode { k_EGamepadTextInputModeNormal }
  public enum EGamepadTextInputLineMode { k_EGamepadTextInputLineModeSingleLine }
}
