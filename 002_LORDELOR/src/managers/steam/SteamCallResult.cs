/*
 * Binds one asynchronous Steam call to a handler. The constructor creates a Steamworks CallResult
 * and sets it on the call. When Steam reports the result during RunCallbacks, onCall forwards it
 * and marks the wrapper invalid, so SteamCallResultManager drops it on its next update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

using Steamworks;

namespace LORDELOR.managers.steam {
  public class SteamCallResult<T> : ISteamCallResult {

    //PUBLIC VARIABLES

    public CallResult<T> MCallResult;

    public CallResult<T>.APIDispatchDelegate OnCallResult;

    public bool IsValid { get; set; }

    //CONSTRUCTORS

    public SteamCallResult(
      SteamAPICall_t call, CallResult<T>.APIDispatchDelegate onCallResult) {

      this.IsValid = true;

      this.OnCallResult = onCallResult;
      this.MCallResult = CallResult<T>.Create(
        new CallResult<T>.APIDispatchDelegate(onCall));
      this.MCallResult.Set(
        call, null);
    }

    //PUBLIC METHODS

    public void onCall(
      T pCallback, bool bIOFailure) {

      OnCallResult.Invoke(pCallback, bIOFailure);
      // Cleared only after the handler returns, so a handler that throws leaves the entry valid.
      IsValid = false;
    }

    //INTERNAL METHODS
  }
}
