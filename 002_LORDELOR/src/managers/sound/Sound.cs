/*
 * Handles one sound asset and its live playback instances. initialize loads the SoundEffect from a
 * content folder chosen by usage. play creates SoundEffectInstance objects under an instance
 * policy. update must run each frame to count down and drop finished instances. Volume and mute
 * changes reach both playing and future instances, and BackVolume holds the level to restore after
 * a mute. Sounds compare by Id so containers can keep them ordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.sound {
  public class Sound : IComparable {

    //PUBLIC ENUMS

    public enum InstanceType { SingleProtected, SingleInterupting, Multiple }
    public enum UsageType { Effect, Ambient, Music }

    //PUBLIC VARIABLES

    public int Id;
    public string Filename;
    public InstanceType Type;
    public UsageType Usage;

    public bool IsPositional;
    /// <summary>
    /// Applied when an instance is created; positional sounds scale it by distance in addInstance.
    /// </summary>
    public float Volume;
    public float BackVolume;
    /// <summary>
    /// Full width of the random pitch offset, centred on 0; a value of 0 disables it.
    /// </summary>
    public float RandomPitchRange;

    public SoundEffect Effect;

    /// <summary>
    /// In milliseconds; reading it before Effect is loaded throws.
    /// </summary>
    public float Duration { 
      get {
          return (float)Effect.Duration.TotalMilliseconds;
      } 
    }

    public List<InstanceWrapper> Instances;
    /// <summary>
    /// Set when an instance is created and cleared at the start of update, so SingleInterupting can
    /// tell whether it already restarted this frame.
    /// </summary>
    public bool InstanceAddedThisTurn;
    public bool IsPlaying {
      get {
        // Counts every instance update has not yet removed, paused ones included.
        return Instances.Count > 0;
      }
    }



    //CONSTRUCTORS

    public Sound(object id, string filename, bool isPositional) {
      init(id, filename, InstanceType.Multiple, isPositional);
    }

    public Sound(object id, string filename, InstanceType instanceType, bool isPositional) {
      init(id, filename, instanceType, isPositional);
    }

    private void init(object id, string filename, InstanceType instanceType, bool isPositional) {
      // The boxed id must be an int or an int-based enum, or this cast throws.
      this.Id = (int)id;
      this.Filename = filename;
      this.Type = instanceType;
      this.Instances = new List<InstanceWrapper>();
      this.IsPositional = isPositional;

      Volume = 1;
      BackVolume = 1;
      RandomPitchRange = 0;
    }

    //PUBLIC METHODS

    public void initialize(UsageType usage) {
      string error = "";

      // Loads from the music, ambient or sounds subfolder, joined with the platform separator. A
      // missing audio device leaves Effect null, and addInstance then ignores every play call.
      try {
        Usage = usage;

        if (Usage == UsageType.Music) {
          Effect = 
            Game2D.content.Load<SoundEffect>("music" + Path.DirectorySeparatorChar + Filename);

        } else if (Usage == UsageType.Ambient) {
          Effect = 
            Game2D.content.Load<SoundEffect>("ambient" + Path.DirectorySeparatorChar + Filename);

        } else {
          Effect = 
            Game2D.content.Load<SoundEffect>("sounds" + Path.DirectorySeparatorChar + Filename);

        }
      } catch (NoAudioHardwareException e) {
        error += e.ToString();
      }
    }

    public void update(GameTime gameTime) {
      InstanceAddedThisTurn = false;

      // Walking backwards lets RemoveAt drop finished instances without skipping the next one.
      for (int i = Instances.Count - 1; i >= 0; i--) {
        Instances.ElementAt(i).update(gameTime);
        if (!Instances.ElementAt(i).Active) {
          Instances.RemoveAt(i);
        }
      }
    }

    public void play() { 
      play(false);
    }

    public void play(float distance) { 
      play(false, distance);
    }

    /// <summary>
    /// Uses the sound's own instance policy and no distance attenuation.
    /// </summary>
    public void play(bool looped) {
      play(this.Type, looped, 0);
    }

    public void play(bool looped, float distance) {
      play(this.Type, looped, distance);
    }

    public void play(InstanceType instanceType) {
      play(instanceType, false, 0);
    }

    public void play(InstanceType instanceType, float distance) {
      play(instanceType, false, distance);
    }

    /// <summary>
    /// SingleProtected ignores play while any instance is live. SingleInterupting replaces live
    /// instances, but only once per update. Multiple always adds another instance.
    /// </summary>
    public void play(InstanceType instanceType, bool looped, float distance) {
        switch (instanceType) {
          case InstanceType.SingleProtected:
            if (!IsPlaying) {
              addInstance(looped, distance);
            }
            break;
          case InstanceType.SingleInterupting:
            // Several play calls in one frame restart the sound only once; later calls in the same
            // frame are ignored.
            if (!InstanceAddedThisTurn) {
              clearInstances();
              addInstance(looped, distance);
            }
            break;
          case InstanceType.Multiple:
            addInstance(looped, distance);
            break;
        }
    }

    public void stop() {
      foreach (InstanceWrapper instance in Instances) {
        instance.Instance.Stop();
      }

      Instances.Clear();
    }

    public void pause() {
      foreach (InstanceWrapper instance in Instances) {
        instance.Instance.Pause();
      }
    }

    public void resume() {
      foreach (InstanceWrapper instance in Instances) {
        instance.Instance.Resume();
      }
    }

    public void setVolume(float volume) {
      setVolume(volume, true);
    }

    /// <summary>
    /// Sets BackVolume too, so a later unmute restores this level; with currentInstances false,
    /// playing instances keep their old volume.
    /// </summary>
    public void setVolume(float volume, bool currentInstances) {
      Volume = volume;
      BackVolume = volume;

      if (currentInstances) {
        foreach (InstanceWrapper instance in Instances) {
          instance.Instance.Volume = volume;
        }
      }
    }

    public void doMute(bool mute) {
      if (mute) {
        // Saves the level before zeroing it, so Volume 0.8 becomes 0 and is restored to 0.8 on
        // unmute.
        BackVolume = Volume;
        Volume = 0f;
      } else {
        Volume = BackVolume;
      }

      foreach (InstanceWrapper instance in Instances) {
        instance.Instance.Volume = Volume;
      }
    }

    //INTERNAL METHODS

    private void addInstance(bool looped, float distance) {
      if (Effect != null) {
        InstanceAddedThisTurn = true;

        SoundEffectInstance instance = Effect.CreateInstance();

        // The wrapper counts down the effect's full length in milliseconds to detect when a
        // non-looped instance ends.
        Instances.Add(
          new InstanceWrapper(instance, (int)Effect.Duration.TotalMilliseconds));

        instance.IsLooped = looped;

        float volume = Volume;
        if (IsPositional) {
          // Volume falls linearly with distance relative to HighestRealScreenLength: at half that
          // length it is halved. The ratio passes through force(0f, 1f) first.
          volume *= 1f - (distance / Manager2D.ScreenManager.HighestRealScreenLength).force(0f, 1f);
        }
        instance.Volume = volume;
        
        if (RandomPitchRange != 0) {
          // Centres the offset on 0: for a range of 0.4, a randomFloat result of 0.1 gives a pitch
          // of -0.1.
          instance.Pitch = (UtilRandom.randomFloat(RandomPitchRange) - (RandomPitchRange / 2));
        }

        instance.Play();
      }
    }

    private void clearInstances() {
      foreach (InstanceWrapper instance in Instances) {
        // Instances are disposed, not just stopped, because they are discarded right after.
        instance.Instance.Dispose();
      }

      Instances.Clear();
    }

    /// <summary>
    /// Orders by Id ascending; any object that is not a Sound sorts before this one.
    /// </summary>
    public int CompareTo(object other) {
      Sound otherCasted = other as Sound;
      if (otherCasted == null) {
        return 1;
      }

      if (this.Id > otherCasted.Id) {
        return 1;
      } else if (this.Id < otherCasted.Id) {
        return -1;
      } else {
        return 0;
      }
    }

    #region HelperClasses

    /// <summary>
    /// Tracks the time left for one instance, because update decides expiry by counting down, not
    /// by asking the instance.
    /// </summary>
    public class InstanceWrapper {
      public SoundEffectInstance Instance;

      public int Remaining;

      private bool active;
      public bool Active {
        get {
          return active;
        }
      }

      public InstanceWrapper(SoundEffectInstance instance, int duration) {
        active = true;

        Instance = instance;
        Remaining = duration;
      }

      public void update(GameTime gameTime) {
        // Looped instances never expire here; they leave the list only through stop or
        // clearInstances.
        if (!Instance.IsLooped) {
          if (Remaining > 0) {
            // The instance is marked inactive on the update after Remaining reaches 0 or below, so
            // it is dropped one frame after its duration.
            Remaining -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
          } else {
            active = false;
          }
        }
      }
    }

    #endregion
  }
}
