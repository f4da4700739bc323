/*
 * Holds the cached unlock state of one achievement, keyed by its API name in SteamStatHandler, and
 * prints it as "name = true/false".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.steam {
  public class SteamAchievementEntry {

    //PUBLIC VARIABLES

    public string Flag;
    /// <summary>
    /// Loaded from Steam by setStats and set to true locally by unlockAchievement.
    /// </summary>
    public bool IsAchieved;

    //CONSTRUCTORS

    public SteamAchievementEntry(string flag, bool isAchieved) {
      this.Flag = flag;
      this.IsAchieved = isAchieved;
    }

    //PUBLIC METHODS

    public override string ToString() {
      return this.Flag + " = " + (this.IsAchieved ? "true" : "false");
    }
  }
}
