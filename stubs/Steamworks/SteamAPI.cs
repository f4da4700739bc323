// Stands in for Steamworks.NET (SteamAPI, CallResult, Callback): Init succeeds, IsSteamRunning is true between
// Init and Shutdown, RestartAppIfNecessary is the launch check and always answers true, and each request's result
// is delivered to its CallResult / Callback by RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks {
  public static class SteamAPI {
    static bool running;
    static ulong lastCall;
    static readonly SortedDictionary<ulong, object> results = new SortedDictionary<ulong, object>();
    static readonly Dictionary<ulong, Action<object>> waiting = new Dictionary<ulong, Action<object>>();
    static readonly List<object> posted = new List<object>();
    static readonly List<Action<object>> listeners = new List<Action<object>>();

    /// <summary>The app this process was launched as (told by RestartAppIfNecessary).</summary>
    internal static ulong AppID;

    public static bool Init() { return running = true; }

    public static bool IsSteamRunning() { return running; }

    public static void Shutdown() { running = false; }

    public static bool RestartAppIfNecessary(AppId_t unOwnAppID) {
      AppID = unOwnAppID.m_AppId;
      return true;
    }

    /// <summary>Finishes an API call with its result, delivered by the next RunCallbacks.</summary>
    internal static SteamAPICall_t call(object result) {
      lock (results) {
        results[++lastCall] = result;
        return new SteamAPICall_t { m_SteamAPICall = lastCall };
      }
    }

    internal static void whenDone(SteamAPICall_t call, Action<object> onResult) {
      lock (results) waiting[call.m_SteamAPICall] = onResult;
    }

    /// <summary>Posts a callback, delivered to every Callback of its type by the next RunCallbacks.</summary>
    internal static void post(object callback) {
      lock (results) posted.Add(callback);
    }

    internal static void listen(Action<object> onCallback) {
      lock (results) listeners.Add(onCallback);
    }

    public static void RunCallbacks() {
      List<Action> due = new List<Action>();
      lock (results) {
        foreach (object callback in posted) {
          foreach (Action<object> listener in listeners) due.Add(() => listener(callback));
        }
        posted.Clear();
        foreach (KeyValuePair<ulong, object> result in new List<KeyValuePair<ulong, object>>(results)) {
          if (waiting.Remove(result.Key, out Action<object> onResult)) {
            results.Remove(result.Key);
            due.Add(() => onResult(result.Value));
          }
        }
      }
      foreach (Action deliver in due) deliver();
    }
  }

  public sealed class CallResult<T> {
    public delegate void APIDispatchDelegate(T param, bool bIOFailure);

    APIDispatchDelegate func;

    public static CallResult<T> Create(APIDispatchDelegate func = null) {
      return new CallResult<T> { func = func };
    }

    public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null) {
      if (func != null) this.func = func;
      SteamAPI.whenDone(hAPICall, result => this.func((T)result, false));
    }
  }

  public sealed class Callback<T> {
    public delegate void DispatchDelegate(T param);

    public static Callback<T> Create(DispatchDelegate func) {
      SteamAPI.listen(callback => { if (callback is T param) func(param); });
      return new Callback<T>();
    }
  }

  /// <summary>The stand-in is its own binary: its struct packing and version always match.</summary>
  public static class Packsize {
    public static bool Test() { return true; }
  }

  public static class DllCheck {
    public static bool Test() { return true; }
  }
}
