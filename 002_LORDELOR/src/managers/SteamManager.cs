/*
 * Wraps the Steamworks API for the game. The constructor builds the profile, call-result and stat
 * helpers. initialize decides whether Steam is used and starts it. update must then run every
 * frame: it prunes finished call results and pumps SteamAPI.RunCallbacks, which is what delivers
 * every callback and call result handled here. Steam counts as active only when the game allows
 * it, SteamAPI.Init succeeded and the client is running; every stat and achievement method does
 * nothing otherwise. Stat writes go to the local SteamStatHandler cache and to SteamUserStats, and
 * reach the server only through uploadStatChanges.
 */
using System;

using Steamworks;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers {
  #region SteamManager

  public class SteamManager {

    //PUBLIC VARIABLES

    public bool IsActive { 
      get {
        // Checked on every read, so if the Steam client closes mid-session, stat calls, callback
        // pumping and shutdown stop without any flag changing.
        return IsActiveByGame && IsActiveByServer && SteamAPI.IsSteamRunning();
      }
    }

    /// <summary>
    /// Set by initialize from the game options and cleared again when a sanity check or
    /// SteamAPI.Init fails.
    /// </summary>
    public bool IsActiveByGame;
    /// <summary>
    /// Holds the result of SteamAPI.Init and stays false until initialize runs.
    /// </summary>
    public bool IsActiveByServer;

    /// <summary>
    /// Gate from the constructor: when false, the Steam option in Manager2D.Opts is ignored and
    /// Steam is never started.
    /// </summary>
    public bool IsActiveByGameAllowed;

    /// <summary>
    /// Gains one CRLF-terminated line per failure and is never cleared by this class.
    /// </summary>
    public string ErrorLog;

    public bool IsInBigPictureMode { 
      get {
        // Steam sets SteamTenfoot to "1" when the game is launched from Big Picture mode.
        return System.Environment.GetEnvironmentVariable("SteamTenfoot") == "1";
      }
    }

    public int AppID;

    /// <summary>
    /// Filled only after a successful start; SteamID holds the same 64-bit value in raw form for
    /// comparing against callback data.
    /// </summary>
    public CSteamID SteamIDWrapper;
    public ulong SteamID;

    public managers.steam.SteamProfileHandler Profiles;

    public managers.steam.SteamCallResultManager SteamCallResults;

    public managers.steam.SteamStatHandler Stats;

    //PROTECTED VARIABLES

    protected Callback<PersonaStateChange_t> CallbackPersonaStateChanged;
    /// <summary>
    /// The callback objects are kept in fields so they stay referenced for the manager's lifetime;
    /// their handlers run only inside SteamAPI.RunCallbacks.
    /// </summary>
    protected Callback<GamepadTextInputDismissed_t> CallbackGamepadTextInputDismissed;
    protected Callback<UserStatsStored_t> CallbackUserStatsStored;

    //CONSTRUCTOR METHODS

    public SteamManager(
      bool allowed, int appId,
      string[] statFlags, managers.steam.SteamStatHandler.DataTypeFlag[] statFlagTypes, string[] achievementFlags) {
     
      // Only stores configuration; no Steam call is made until initialize.
      this.IsActiveByGameAllowed = allowed;
      this.AppID = appId;
      this.IsActiveByGame = false;
      this.IsActiveByServer = false;

      this.ErrorLog = "";

      this.Profiles = new managers.steam.SteamProfileHandler();

      this.SteamCallResults = new managers.steam.SteamCallResultManager();

      // statFlagTypes is paired with statFlags by index inside SteamStatHandler.
      this.Stats = 
        new managers.steam.SteamStatHandler(statFlags, statFlagTypes, achievementFlags);
    }

    public virtual void initialize() {
      // Reset first, so a failed start leaves no id from an earlier call.
      SteamID = 0;

      this.IsActiveByGame = this.IsActiveByGameAllowed ? Manager2D.Opts.Steam : false;

      if (IsActiveByGame) {
        try {
          // sanityChecks only logs and clears IsActiveByGame; the Init call below is still made,
          // and its result decides IsActiveByServer.
          sanityChecks();

          this.IsActiveByServer = SteamAPI.Init();
        }
        catch (DllNotFoundException dllException) {
          //If the game is started with wrong dlls present after compile-time this exception will fire
          addToErrorLog("Could not load SteamAPI:" + dllException.ToString());
          // DoExit only requests an exit. Execution continues, IsActiveByServer is still false,
          // and so the block below also logs an initialization error.
          Game2D.DoExit = true;
        }

        if (!IsActiveByServer) {          
          addToErrorLog("Steam initialization error.");
          // Clearing this keeps IsActive false, so none of the setup below runs.
          this.IsActiveByGame = false;
        }
      }

      // Reached only when both flags are set and the client is running; every Steam call below
      // needs a successful SteamAPI.Init.
      if (IsActive) {
        try {
          // True when Steam is relaunching the game through its client, so this instance asks to
          // exit; the rest of the setup still runs this frame.
          if (SteamAPI.RestartAppIfNecessary(new AppId_t((uint)this.AppID))) {
            Game2D.DoExit = true;
          }

          // Big Picture launches force full screen in the options; other launches keep their
          // window setting.
          if (IsInBigPictureMode && !Manager2D.Opts.FullScreen) {
            Manager2D.Opts.FullScreen = true;
          }

          //Get request steamId
          this.SteamIDWrapper = SteamUser.GetSteamID();
          this.SteamID = SteamIDWrapper.m_SteamID;

          // Registering the local user creates its profile first, so the getProfile call below
          // finds an entry instead of null.
          Profiles.notify(SteamIDWrapper);

          // Overwrites the name the profile read during its own refresh with the local user's
          // persona name.
          this.Profiles.getProfile(SteamID).Name =
            SteamFriends.GetPersonaName();

          //These API calls CAN seem to return false during initialization, which forces them to an asynchronous route
          perform<UserStatsReceived_t>(
            SteamUserStats.RequestUserStats(SteamIDWrapper),
            new CallResult<UserStatsReceived_t>.APIDispatchDelegate(onUserStatsReceived));

          // Persona changes refresh cached profiles, dismissed gamepad keyboards deliver typed
          // text, and store results may trigger a stat reload.
          this.CallbackPersonaStateChanged =
            Callback<PersonaStateChange_t>.Create(new Callback<PersonaStateChange_t>.DispatchDelegate(onPersonaStateChangeCallback));
          this.CallbackGamepadTextInputDismissed =
            Callback<GamepadTextInputDismissed_t>.Create(new Callback<GamepadTextInputDismissed_t>.DispatchDelegate(onGamepadTextInputDismissedCallback));
          this.CallbackUserStatsStored = 
            Callback<UserStatsStored_t>.Create(new Callback<UserStatsStored_t>.DispatchDelegate(onUserStatsStored));
 
          // Subclass hook that runs last, after the stats request is queued and the callbacks are
          // registered.
          onInitialization();
 
        }
        catch (DllNotFoundException dllException) {
          //If the game is started with wrong dlls present after compile-time this exception will fire
          addToErrorLog("Could not load SteamAPI:" + dllException.ToString());
          Game2D.DoExit = true;
        }

      }
    }
    
    protected virtual void onInitialization() {
      
    }

    //Call when a steamid is selfupdated by steam (maybe when obtaining profile info?)
    private void onPersonaStateChangeCallback(PersonaStateChange_t pCallback) {
      // Only steam ids the handler already knows are refreshed; the Impl hook is called for
      // unknown ids too.
      Profiles.notify(pCallback);
      
      //call impl
      onPersonaStateChangeCallbackImpl(pCallback);
    }

    //Override this and include base call to get a call when a steamid is refreshed
    protected virtual void onPersonaStateChangeCallbackImpl(PersonaStateChange_t pCallback) {

    }

    /// <summary>
    /// Handler for the RequestUserStats query made in initialize; onUserStatsStored also calls it
    /// directly to force a reload.
    /// </summary>
    private void onUserStatsReceived(
      UserStatsReceived_t pCallback, bool bIOFailure) {
      // On IO failure, or a reply for another app or user, the cache is left as it was and the
      // Impl hook is not called.
      if (!bIOFailure) {


        if ((int)pCallback.m_nGameID == AppID && pCallback.m_steamIDUser.m_SteamID == SteamID) {
          if (pCallback.m_eResult == EResult.k_EResultOK) {
            // Copies every configured stat and achievement from Steam's local copy into the cache;
            // this also sets HasChangedSinceLastUpload.
            Stats.setStats();
            
            onUserStatsReceivedImpl(pCallback);          
          }
           
        }

       }
    }

    protected virtual void onUserStatsReceivedImpl(UserStatsReceived_t pCallback) {

    }

    /// <summary>
    /// Call-result handler for global stats. It reads each configured stat as a double, falls back
    /// to a 64-bit integer, and writes the results into a local text string.
    /// </summary>
    private void onGlobalUserStatsReceived(
      GlobalStatsReceived_t pCallback, bool bIOFailure) {

      string debugtext = "";

      if (!bIOFailure) {
        if (pCallback.m_nGameID == (ulong)AppID) {
          if (pCallback.m_eResult == EResult.k_EResultOK) {

            foreach (string statFlag in this.Stats.StatFlags) {
              double gC = 0;
              long gCs = 0;

              // GetGlobalStat returns false when the stat is not of the requested type, which is
              // what moves a stat on to the long overload.
              if (SteamUserStats.GetGlobalStat(statFlag, out gC)) { //gets double stats
                debugtext += statFlag + ": " + gC.toString() + "\r\n";
              } else if (SteamUserStats.GetGlobalStat(statFlag, out gCs)) { //gets long stats
                debugtext += statFlag + ": " + UtilFormat.toString((float)gCs) + "\r\n";
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Receives the outcome of the StoreStats call made in uploadStatChanges.
    /// </summary>
    private void onUserStatsStored(UserStatsStored_t pCallback) {
      if (pCallback.m_nGameID == (ulong)AppID) {

        // InvalidParam means Steam rejected some values and reverted them. A successful
        // UserStatsReceived_t for this app and user is built by hand so that the normal reload
        // path rereads every stat.
        if (pCallback.m_eResult == EResult.k_EResultInvalidParam) {
          //Rejected stats were reverted by steam, reload them
          UserStatsReceived_t statsReceivedCallback = new UserStatsReceived_t();
          statsReceivedCallback.m_eResult = EResult.k_EResultOK;
          statsReceivedCallback.m_nGameID = (ulong)AppID;
          statsReceivedCallback.m_steamIDUser = this.SteamIDWrapper;

          onUserStatsReceived(statsReceivedCallback, false);
        }

      }
    }

    /// <summary>
    /// Text is read only when the player submitted a non-empty entry; a cancelled or empty entry
    /// reaches no hook.
    /// </summary>
    private void onGamepadTextInputDismissedCallback(GamepadTextInputDismissed_t pCallback) {
      if (pCallback.m_bSubmitted) {
        uint chars = SteamUtils.GetEnteredGamepadTextLength();

        if (chars > 0) {
          string text = "";
          // The extra 1 leaves room for the string terminator in the buffer size.
          SteamUtils.GetEnteredGamepadTextInput(out text, chars + 1);

          onGamepadTextInputDismissedCallbackImpl(text);
        }
      }
    }

    protected virtual void onGamepadTextInputDismissedCallbackImpl(string text) {

    }

    /// <summary>
    /// Both checks always run, so each mismatch gets its own log line; either one clears
    /// IsActiveByGame.
    /// </summary>
    private void sanityChecks() {
      // Did we get the right Steamworks version?
      if (!Packsize.Test()) {
        addToErrorLog("Wrong Steamworks.NET version.");
        IsActiveByGame = false;
      }

      // Did we get the right Steamworks binary?
      if (!DllCheck.Test()) {
        addToErrorLog("Wrong Steamworks binary version.");
        IsActiveByGame = false;
      }
    }

    private void addToErrorLog(string error) {
      ErrorLog += error + "\r\n";
    }

    //INTERNAL METHODS

    public virtual void onExit(GameTime gameTime) {
      // Shutdown is skipped when Steam is no longer active, including when the client has already
      // exited.
      if (IsActive) {
        SteamAPI.Shutdown();
      }
    }

    /// <summary>
    /// Must run each frame. Delivered call results are pruned first, then RunCallbacks dispatches
    /// pending callbacks, which may register new call results.
    /// </summary>
    public virtual void update(GameTime gameTime) {
      if (IsActive) {
        SteamCallResults.update(gameTime);

        SteamAPI.RunCallbacks();
      }
    }

    public virtual void draw(GameTime gameTime) {
      if (IsActive) {
        
      }
    }

    /// <summary>
    /// The handler runs during a later RunCallbacks in update, never inside this call; IsActive is
    /// not checked here.
    /// </summary>
    public void perform<T>(
      SteamAPICall_t call, CallResult<T>.APIDispatchDelegate onCallResult) {

      SteamCallResults.perform<T>(call, onCallResult);
    }

    /// <summary>
    /// Sets both the local cache and Steam's stat, but nothing reaches the server until
    /// uploadStatChanges.
    /// </summary>
    public void setStat(string flag, float state) {
      if (IsActive) {
        this.Stats.setStatValue(flag, state);
        SteamUserStats.SetStat(flag, state);
      }
    }

    public void setStat(string flag, int state) {
      if (IsActive) {
        this.Stats.setStatValue(flag, state);
        SteamUserStats.SetStat(flag, state);
      }
    }

    /// <summary>
    /// The offset is applied to the cached value and the new total is sent. If the stat was never
    /// cached, the entry starts at the offset, so changeStat of 2 sends 2.
    /// </summary>
    public void changeStat(string flag, float offset) {
      if (IsActive) {
        this.Stats.changeStatValue(flag, offset);
        SteamUserStats.SetStat(flag, Stats.getStatValue(flag));
      }
    }

    public void changeStat(string flag, int offset) {
      if (IsActive) {
        this.Stats.changeStatValue(flag, offset);
        // The float total is truncated before sending; a cached 7.9 sends 7.
        SteamUserStats.SetStat(flag, (int)Stats.getStatValue(flag));
      }
    }

    /// <summary>
    /// Flags already achieved are skipped, so repeated calls upload nothing; a new unlock is stored
    /// at once.
    /// </summary>
    public void unlockAchievement(string flag) {
      if (IsActive) {
        if (!Stats.getAchievementValue(flag)) {
          Stats.setAchievementValue(flag, true);
          SteamUserStats.SetAchievement(flag);

          uploadStatChanges();
        }
      }
    }

    public void uploadStatChanges() {
      if (IsActive) {
        // The flag is cleared before StoreStats, so changes made afterwards are tracked for the
        // next upload.
        if (Stats.HasChangedSinceLastUpload) {
          Stats.HasChangedSinceLastUpload = false;
          SteamUserStats.StoreStats();
        }
      }
    } 

    #endregion

  }
}
