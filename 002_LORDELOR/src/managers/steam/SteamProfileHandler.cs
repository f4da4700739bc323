using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.steam {
  public class SteamProfileHandler {

    //PUBLIC DELEGATES

    public delegate void OnSteamProfileRefreshMethod(SteamProfile profile);

    //PUBLIC VARIABLES

    public List<SteamProfile> Profiles;

    public OnSteamProfileRefreshMethod OnSteamProfileRefresh;

    //CONSTRUCTORS

    public SteamProfileHandler() {
      this.Profiles = new List<SteamProfile>();
    }

    //PUBLIC METHODS

    public SteamProfile getProfile(ulong steamID) {
      foreach (SteamProfile profile in Profiles) {
        if (profile.ID == steamID) {
          return profile;
        }
      }

      return null;
    }

    public void notify(Steamworks.CSteamID steamID) {
      /*Notifies this profile handler of a steamid. 
        If this is a known steamid no new profile object will be created 
        and no profile refresh method will be fired.
       */

      ulong searchId = steamID.m_SteamID;

      foreach (SteamProfile profile in Profiles) {
        if (profile.ID == searchId) {
          return;
        }
      }

      // The new profile refreshes in its constructor, so an unseen id fires OnSteamProfileRefresh
      // once.
      this.Profiles.Add(new SteamProfile(steamID));
    }

    public void notify(Steamworks.PersonaStateChange_t raw) {
      /* Notifies this profile handler of a state change in a given profile.
       * This will fire the Refresh method of all given profiles with these steamids
       */
      ulong searchId = raw.m_ulSteamID;

      foreach (SteamProfile profile in Profiles) {
        if (profile.ID == searchId) {
          // No early exit: every matching profile is refreshed, and an unknown id is ignored
          // rather than added.
          profile.refresh();
        }
      }
    }

    //INTERNAL METHODS
  }
}
