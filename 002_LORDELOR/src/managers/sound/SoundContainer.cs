/*
 * Groups sounds of one usage and schedules their repeated playback. play and playEvery start a
 * sound and arm a countdown; update, run each frame, updates every sound and fires the next play
 * when the countdown runs out. The schedule lives in NextPlayIn (milliseconds), NextPlaySoundIndex
 * (a list index, -1 for none) and NextPlayIsRandom, which decides between a new random pick and a
 * repeat of the same sound. Sounds are sorted by Id on construction, so indexes follow Id order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using LORDELOR;
using LORDELOR.common;
using Range = LORDELOR.common.Range;

namespace LORDELOR.managers.sound {
  public class SoundContainer {

    //PUBLIC VARIABLES

    public Sound.UsageType Usage;
    public List<Sound> Sounds;

    public int NextPlayIn;
    public int NextPlayDuration;
    public int NextPlaySoundIndex;
    public bool NextPlayIsRandom;

    /// <summary>
    /// Extra pause in milliseconds, sampled for each gap between plays; both ends are 0 with the
    /// short constructor.
    /// </summary>
    public Range DefaultInterval;

    public bool IsMuted;

    //CONSTRUCTORS

    public SoundContainer(Sound.UsageType usage, List<Sound> sounds) {
      init(usage, sounds, 0, 0);
    }

    public SoundContainer(
      Sound.UsageType usage, List<Sound> sounds, 
      int defaultIntervalMin, int defaultIntervalMax) {
      
      init(usage, sounds, defaultIntervalMin, defaultIntervalMax);
    }

    private void init(
      Sound.UsageType usage, List<Sound> sounds,
      int defaultIntervalMin, int defaultIntervalMax) {

      Usage = usage;
      Sounds = sounds;
      // Sorts the caller's list in place, because Sounds is the same object.
      sort();

      NextPlayIn = 0;
      NextPlayDuration = 0;
      // -1 means nothing is scheduled, which handleNextPlay checks.
      NextPlaySoundIndex = -1;

      DefaultInterval = new Range(defaultIntervalMin, defaultIntervalMax);

      IsMuted = false;
    }

    //PUBLIC METHODS

    public void initialize() {
      foreach (Sound sound in Sounds) {
        sound.initialize(Usage);
      }
    }

    public void update(GameTime gameTime) {
      foreach (Sound sound in Sounds) {
        sound.update(gameTime);
      }

      handleNextPlay(gameTime);
    }

    private void handleNextPlay(GameTime gameTime) {
      // Runs only while both a countdown and a sound are armed; a non-looping play disarms both.
      if (NextPlayIn > 0 && NextPlaySoundIndex >= 0) {
        NextPlayIn -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

        if (NextPlayIn <= 0) {

          if (NextPlayIsRandom) {
            // Random mode plays the stored index now and, through play, stores a fresh random
            // index and interval for the following round.
            play(false, NextPlaySoundIndex, false, true);
          } else {
            Sounds.ElementAt(NextPlaySoundIndex).play();
            // Fixed mode replays the same sound and rearms with the stored duration; playEvery
            // with 2000 on a 1500 ms sound fires every 3500 ms.
            NextPlayIn = NextPlayDuration;
          }
        }
      }
    }

    public void setVolume(float volume) {
      foreach (Sound sound in Sounds) {
        sound.setVolume(volume);
      }
    }

    public void doToggleMuteMusic() {
      // Flips the container flag and pushes it to each sound, so they all end up muted or unmuted
      // together.
      IsMuted = !IsMuted;

      foreach (Sound sound in Sounds) {
        sound.doMute(IsMuted);
      }
    }

    public void doMute(bool mute) {
      IsMuted = mute;

      foreach (Sound sound in Sounds) {
        sound.doMute(mute);
      }
    }

    public void stopAll() {
      foreach (Sound sound in Sounds) {
        sound.stop();
      }
    }

    public void playRandom(bool delayed) {
      // With delayed true, the random pick plays only after one sampled interval.
      play(false, UtilRandom.randomInt(Sounds.Count), delayed, true);
    }

    public void play(bool mapSoundId, int soundId) {
      // Both shorter overloads play at once; this two-argument form also keeps the schedule
      // running.
      play(mapSoundId, soundId, false, true);
    }

    public void play(bool mapSoundId, int soundId, bool looped) {
      play(mapSoundId, soundId, false, looped);
    }

    public void play(bool mapSoundId, int soundId, bool delayed, bool looped) {
      // With mapSoundId true the value is a Sound Id, turned into its list index; an unknown Id
      // falls back to index 0.
      soundId = mapSoundId ? getMappedSoundId(soundId) : soundId;

      if (Sounds.ElementAt(soundId).Effect != null) {
        // Stops everything already playing in the container, so only one sound plays at a time
        // through this path.
        this.stopAll();

        NextPlayIsRandom = true;
        // The gap between starts is a sampled interval plus the sound's length; a sample of 500 on
        // a 2000 ms sound gives 2500.
        NextPlayDuration = DefaultInterval.sampleInt() + (int)Sounds.ElementAt(soundId).Effect.Duration.TotalMilliseconds;

        if (delayed) {
          // Delayed: the chosen sound plays after one sampled interval, through handleNextPlay in
          // random mode.
          this.NextPlayIn = DefaultInterval.sampleInt();
          this.NextPlaySoundIndex = soundId;

        } else {
          NextPlayIn = NextPlayDuration;
          // Immediate: the chosen sound plays now, and a random sound is queued for the next
          // round.
          NextPlaySoundIndex = UtilRandom.randomInt(Sounds.Count);

          Sounds.ElementAt(soundId).play(Sound.InstanceType.SingleProtected);

        }

        // Disarms the schedule so nothing repeats after this play.
        if (!looped) {
          NextPlayIn = 0;
          NextPlaySoundIndex = -1;
        }
      }
    }

    public void playEvery(int duration) {
      // The Id round trip through getBySoundId returns the first sound with that Id.
      int soundIndex = UtilRandom.randomInt(Sounds.Count);
      int realSoundId = Sounds.ElementAt(soundIndex).Id;
      Sound sound = getBySoundId(realSoundId);

      if (sound != null && sound.Effect != null) {
        NextPlayIsRandom = true;
        NextPlayDuration = 
          duration + (int)sound.Effect.Duration.TotalMilliseconds;
        NextPlayIn = NextPlayDuration;
        NextPlaySoundIndex = soundIndex;

        sound.play();
      }
    }

    public void playEvery(bool mapSoundId, object soundId, int duration) {
      // soundId is unboxed as an int in both cases; an unknown Id yields null and nothing plays.
      Sound sound = mapSoundId ? getBySoundId(soundId) : Sounds.ElementAt((int)soundId);

      if (sound != null && sound.Effect != null) {
        NextPlayIsRandom = false;
        NextPlayDuration =
          duration + (int)sound.Effect.Duration.TotalMilliseconds;
        NextPlayIn = NextPlayDuration;
        // Stores the list position, because repeats look the sound up through Sounds.ElementAt.
        NextPlaySoundIndex = Sounds.IndexOf(sound);

        sound.play();
      }
    }

    private int getMappedSoundId(int unmappedSoundId) {
      for (int i = 0; i < Sounds.Count; i++) {
        if (Sounds.ElementAt(i).Id == unmappedSoundId) {
          return i;
        }
      }
      return 0;
    }

    private Sound getBySoundId(object soundId) {
      foreach (Sound sound in Sounds) {
        if (sound.Id == (int)soundId) {
          return sound;
        }
      }

      return null;
    }

    /// <summary>
    /// Relies on Sound.CompareTo, which orders by Id.
    /// </summary>
    public void sort() {
      this.Sounds.Sort();
    }

    public bool isPlayingAnything() {
      foreach (Sound sound in Sounds) {
        if (sound.IsPlaying) {
          return true;
        }
      }

      return false;
    }
  }
}
