/*
 * Keeps a table of sounds gathered from sound containers and plays them by id, either plainly,
 * with a random volume and pitch range, or picked at random from several ids. initializeStandards
 * initializes each container and indexes all of their sounds by Id; update forwards time to every
 * container. The play overloads do nothing until the first update has run, which initialize
 * arranges through firstRun. The volume and mute setters act on whole containers, selected by
 * their Usage type.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers.sound;

namespace LORDELOR.managers
{
    public class SoundManager
    {
        /// <summary>
        /// Map id (int) to sound
        /// </summary>
        public Sound[] Sounds;

        /// <summary>
        /// The containers own the sounds; each of their sounds is also reachable through Sounds.
        /// </summary>
        public SoundContainer[] Containers;

        /**
         * Should noi sound be played in the first update frame.
         */
        private bool firstRun;

        public SoundManager() { }

        public virtual void initialize()
        {
            // Playback stays off until the first update completes.
            this.firstRun = true;
        }

        protected void initializeStandards(SoundContainer[] containers)
        {
            this.Containers = containers;

            List<Sound> tmp = new List<Sound>();

            foreach (SoundContainer container in this.Containers)
            {
                // Each container is initialized before its Sounds list is read.
                container.initialize();
                tmp.AddRange(container.Sounds);
            }

            // The array length is the total sound count, so Ids must be distinct values from 0 to
            // count minus 1. A larger Id throws, and a duplicate overwrites one slot and leaves
            // another null.
            this.Sounds = new Sound[tmp.Count];
            foreach (Sound sound in tmp)
            {
                this.Sounds[(int)sound.Id] = sound;
            }
        }

        public virtual void update(GameTime gameTime)
        {
            foreach (SoundContainer container in this.Containers)
            {
                container.update(gameTime);
            }

            // Cleared only after the containers have had their first update.
            this.firstRun = false;
        }

        public void onExit(GameTime gameTime) { }

        public Sound get(Object soundId)
        {
            // The id is unboxed to int and used directly as the array index; an out-of-range id
            // throws.
            return this.Sounds[(int)soundId];
        }

        /**
         * Plays sound with given id trough its source queue.
         */
        public virtual void play(Object soundId)
        {
            if (!this.firstRun)
            {
                // Distance 0 is passed for the plain overload.
                this.get(soundId).play(0f);
            }
        }

        public virtual void play(Object soundId, float distance)
        {
            if (!this.firstRun)
            {
                this.get(soundId).play(distance);
            }
        }

        /**
         * Plays sound with given id and with random volume and pitch in the given range % (0 - 1) (simulates sound variaton by real live).
         * Note that volume of SoundSource will be changed. Set 0 for no change, get before calling to reset.
         */
        public virtual void play(int soundId, float volumeRange, float pitchRange, float distance = 0)
        {
            if (!this.firstRun)
            {
                // With volume 1 and volumeRange 0.2, the sound plays at 0.8 plus randomFloat(0.2),
                // and the stored volume is restored after play. RandomPitchRange is assigned only
                // in this branch, so with volumeRange 0 the sound keeps whatever pitch range it
                // last had.
                if (volumeRange > 0)
                {
                    Sound sound = this.get(soundId);
                    float standardVolumen = sound.Volume;
                    sound.setVolume(standardVolumen * (1 - volumeRange) + UtilRandom.randomFloat(standardVolumen * volumeRange), false);
                    sound.RandomPitchRange = pitchRange;
                    sound.play(distance);
                    sound.setVolume(standardVolumen, false);
                }
                else
                {
                    this.get(soundId).play(distance);
                }
            }
        }

        public virtual void play(int soundId1, int soundId2, float volumeRange, float pitchRange, float distance)
        {
            if (!this.firstRun)
            {
                // occurs(0.5f) chooses between the two ids.
                if (UtilRandom.occurs(0.5f))
                {
                    this.play(soundId1, volumeRange, pitchRange, distance);
                }
                else
                {
                    this.play(soundId2, volumeRange, pitchRange, distance);
                }
            }
        }

        public virtual void play(int soundId1, int soundId2, int soundId3, float volumeRange, float pitchRange, float distance)
        {
            if (!this.firstRun)
            {
                // Any result other than 0 or 1 plays the third id.
                int random = UtilRandom.randomInt(3);

                if (random == 0)
                {
                    this.play(soundId1, volumeRange, pitchRange, distance);
                }
                else if (random == 1)
                {
                    this.play(soundId2, volumeRange, pitchRange, distance);
                }
                else
                {
                    this.play(soundId3, volumeRange, pitchRange, distance);
                }
            }
        }

        public virtual void play(int soundId1, int soundId2, int soundId3, int soundId4, float volumeRange, float pitchRange, float distance)
        {
            if (!this.firstRun)
            {
                // A result outside 0 to 3 plays nothing.
                int random = UtilRandom.randomInt(4);

                if (random == 0)
                {
                    this.play(soundId1, volumeRange, pitchRange, distance);
                }
                else if (random == 1)
                {
                    this.play(soundId2, volumeRange, pitchRange, distance);
                }
                else if (random == 2)
                {
                    this.play(soundId3, volumeRange, pitchRange, distance);
                }
                else if (random == 3)
                {
                    this.play(soundId4, volumeRange, pitchRange, distance);
                }
            }
        }

        public virtual void play(int[] soundIds, float volumeRange, float pitchRange, float distance)
        {
            if (!this.firstRun)
            {
                // One entry is chosen by randomInt over the array length.
                this.play(soundIds[UtilRandom.randomInt(soundIds.Length)], volumeRange, pitchRange, distance);
            }
        }

        /**
         * Sets the default volume of all music sounds to the given value.
         */
        public void setVolumeOfMusic(float volume)
        {
            foreach (SoundContainer container in this.Containers)
            {
                // Only containers whose Usage is Music change; all others keep their volume.
                if (container.Usage == Sound.UsageType.Music)
                {
                    container.setVolume(volume);
                }
            }
        }

        /**
     * Sets the default volume of all effect sounds to the given value.
     */
        public void setVolumeOfSounds(float volume)
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Effect)
                {
                    container.setVolume(volume);
                }
            }
        }

        /**
        * Sets the default volume of all ambient sounds to the given value.
        */
        public virtual void setVolumeOfAmbient(float volume)
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Ambient)
                {
                    container.setVolume(volume);
                }
            }
        }

        /**
         * Toggles mute status of music sounds.
         */
        public void toggleMuteMusic()
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Music)
                {
                    // Each music container flips its own mute state, so containers that started
                    // out different stay different.
                    container.doToggleMuteMusic();
                }
            }
        }

        public void muteMusic(bool mute)
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Music)
                {
                    container.doMute(mute);
                }
            }
        }

        /**
         * Sets mute status of effect sounds.
         */
        public void muteSounds(bool mute)
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Effect)
                {
                    container.doMute(mute);
                }
            }
        }

        public void muteAmbient(bool mute)
        {
            foreach (SoundContainer container in this.Containers)
            {
                if (container.Usage == Sound.UsageType.Ambient)
                {
                    container.doMute(mute);
                }
            }
        }
    }

}
