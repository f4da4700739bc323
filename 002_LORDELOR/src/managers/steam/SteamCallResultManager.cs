/*
 * Keeps pending Steam call-result wrappers referenced in a list. perform creates and stores one
 * per call, and update removes those whose result was already delivered.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

using Steamworks;

namespace LORDELOR.managers.steam {
  public class SteamCallResultManager {

    //PUBLIC VARIABLES

    public List<ISteamCallResult> SteamCallResults;

    //CONSTRUCTORS

    public SteamCallResultManager() {
      this.SteamCallResults = new List<ISteamCallResult>();
    }

    //PUBLIC METHODS

    public void update(GameTime gameTime) {
      // Walking backwards keeps RemoveAt from skipping the entry after a removed one.
      for (int i = SteamCallResults.Count - 1; i >= 0; i--) {
        if (!SteamCallResults[i].IsValid) {
          SteamCallResults.RemoveAt(i);
        }
      }
    }

    public void perform<T>(
      SteamAPICall_t call, CallResult<T>.APIDispatchDelegate onCallResult) {

      SteamCallResult<T> callResult = new SteamCallResult<T>(call, onCallResult);
      SteamCallResults.Add(callResult);
    }

    //INTERNAL METHODS
  }
}
