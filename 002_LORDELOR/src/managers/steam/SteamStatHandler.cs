/*
 * Local mirror of the game's Steam stats and achievements. The constructor records each stat's
 * data type. setStats copies current values from SteamUserStats once the user's stats arrive, and
 * the set and change methods update the cache during play. Every write sets
 * HasChangedSinceLastUpload, which SteamManager.uploadStatChanges reads and clears before storing.
 * Entries are created on first write, so reads of unknown flags return 0 or false.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using Steamworks;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.steam {
  public class SteamStatHandler {

    //PUBLIC ENUMS

    public enum DataTypeFlag { Int, Float, Average }

    //PUBLIC VARIABLES

    public bool IsSet;
    public bool HasChangedSinceLastUpload;

    public string[] StatFlags;
    public Dictionary<string, DataTypeFlag> StatTypes;
    public Dictionary<string, SteamStatEntry> StatEntries;

    public string[] AchievementFlags;
    public Dictionary<string, SteamAchievementEntry> AchievementEntries;    

    //CONSTRUCTORS

    public SteamStatHandler(
      string[] statFlags, DataTypeFlag[] statFlagTypes, string[] achievementFlags) {

      IsSet = false;
      HasChangedSinceLastUpload = false;

      StatFlags = statFlags;
      StatTypes = new Dictionary<string, DataTypeFlag>();
      // Types pair with flags by index, and the last type repeats when fewer are given: flags A,
      // B, C with types Int, Float give A Int, B Float, C Float. Duplicate flags make Add throw.
      for (int i = 0; i < StatFlags.Length; i++) {
        StatTypes.Add(
          StatFlags[i], 
          statFlagTypes[
            UtilMath.min(i, statFlagTypes.Length - 1)
          ]
        );
      }      
      StatEntries = new Dictionary<string, SteamStatEntry>();
      
      AchievementFlags = achievementFlags;
      AchievementEntries = new Dictionary<string, SteamAchievementEntry>();
    }

    //PUBLIC METHODS

    private DataTypeFlag getDataType(string flag) {
      DataTypeFlag type = DataTypeFlag.Float;
      StatTypes.TryGetValue(flag, out type);
      return type;
    }

    public void setStats() {

      foreach (string statFlag in StatFlags) {
        int sCi = 0; //for int stats
        float sCf = 0f; //for float stats

        // GetStat returns false when the stat is missing or of another type, and the cached entry
        // is then left untouched.
        switch (getDataType(statFlag)) {
          case DataTypeFlag.Int:
            if (SteamUserStats.GetStat(statFlag, out sCi)) {
              setStatValue(statFlag, sCi);
            }
            break;
          case DataTypeFlag.Float:
          default:
            if (SteamUserStats.GetStat(statFlag, out sCf)) {
              setStatValue(statFlag, sCf);
            }
            break;
          // Average stats are read and cached through the float overload, just like Float.
          case DataTypeFlag.Average:
            if (SteamUserStats.GetStat(statFlag, out sCf)) {
              setStatValue(statFlag, sCf);
            }
            break;
        }
        
      }

      foreach (string achievementFlag in AchievementFlags) {
        bool achieved = false;

        // Achievements Steam cannot read are skipped and keep their cached state.
        if (SteamUserStats.GetAchievement(achievementFlag, out achieved)) {
          setAchievementValue(achievementFlag, achieved);
        }
      }

      // IsSet becomes true after one pass, even if some reads failed.
      IsSet = true;
    }

    public void setStatValue(string flag, float value) {
      SteamStatEntry stat = null;

      // The first write creates the entry, using the flag's configured type.
      if (StatEntries.TryGetValue(flag, out stat)) {
        stat.Value = value;
      } else {
        stat = new SteamStatEntry(getDataType(flag), flag, value);
        StatEntries.Add(flag, stat);
      }
      // Set even when the value did not change, so loading in setStats also makes the next upload
      // store.
      HasChangedSinceLastUpload = true;
    }

    public void changeStatValue(string flag, float offset) {
      SteamStatEntry stat = null;

      if (StatEntries.TryGetValue(flag, out stat)) {
        // A missing entry starts at the offset, as if the old value were 0; two changes of 3 give
        // 6.
        stat.Value += offset;
      } else {
        stat = new SteamStatEntry(getDataType(flag), flag, offset);
        StatEntries.Add(flag, stat);
      }
      HasChangedSinceLastUpload = true;
    }

    public float getStatValue(string flag) {
      SteamStatEntry stat = null;

      if (StatEntries.TryGetValue(flag, out stat)) {
        return stat.Value;
      }

      return 0;
    }

    public void setAchievementValue(string flag, bool achieved) {
      SteamAchievementEntry achievement = null;

      if (AchievementEntries.TryGetValue(flag, out achievement)) {
        achievement.IsAchieved = achieved;
      } else {
        achievement = new SteamAchievementEntry(flag, achieved);
        AchievementEntries.Add(flag, achievement);
      }
      // Also set when setStats loads achievements, not only on unlocks.
      HasChangedSinceLastUpload = true;
    }

    public bool getAchievementValue(string flag) {
      SteamAchievementEntry achievement = null;

      // Unknown flags read as not achieved, so unlockAchievement treats them as new.
      return AchievementEntries.TryGetValue(flag, out achievement) && achievement.IsAchieved;
    }
  }
}
