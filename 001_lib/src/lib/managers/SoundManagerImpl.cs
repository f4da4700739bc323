/*
 * Registers the game's audio in three containers for ambient loops, music and effects, indexed by
 * ContainerName, and groups effect sounds into per-theme lists so an item's theme picks a random
 * sound. Each update applies the music pause option, handles the mute action and counts down a
 * delay before starting random music. refreshAmbient switches the ambient loop only when the
 * board's environment maps to a different loop, using CurrentAmbientIndex to remember the last
 * choice. playMusic only arms the delay, while stopMusic clears it and stops the music.
 */
using LORDELOR.common;
using LORDELOR.managers.sound;
using LORDELOR.managers;

using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrushwoodBuddies.lib.managers
{
    public class SoundManagerImpl : SoundManager
    {
        public enum ContainerName { Ambiente, Music, Sounds }
        public enum ThemeType { Wood, Stone, Meat, Paper, Coins, Water}

        /// <summary>
        /// Containers and theme lists are indexed by casting an enum value to int, so the array
        /// slots follow enum order.
        /// </summary>
        public static ContainerName[] ContainerNames = (ContainerName[])Enum.GetValues(typeof(ContainerName));
        public static ThemeType[] ThemeTypes = (ThemeType[])Enum.GetValues(typeof(ThemeType));

        /// <summary>
        /// One list of effect sound names per ThemeType, indexed by the theme's int value and
        /// filled in initialize.
        /// </summary>
        public List<SoundName>[] ThemeSounds;

        /// <summary>
        /// -1 means no ambient loop is chosen. The values 0, 1 and 2 stand for the forest, steppe
        /// and magetower loops picked in refreshAmbient.
        /// </summary>
        public int CurrentAmbientIndex;

        /// <summary>
        /// Milliseconds left before music starts; 0 means no start is pending.
        /// </summary>
        public int MusicStartDelay;

        public SoundManagerImpl() : base()
        {
        }

        public override void initialize()
        {
            base.initialize();
            // Starting at -1 means the first refreshAmbient with a mapped environment always
            // starts a loop.
            CurrentAmbientIndex = -1;
            MusicStartDelay = 0;

            // Each container is placed at its ContainerName index, which is the index later used
            // on Containers.
            SoundContainer[] sC = new SoundContainer[ContainerNames.Length];

            sC[(int)ContainerName.Ambiente] = new SoundContainer(Sound.UsageType.Ambient, new List<Sound>()
            {
                new Sound(SoundName.AmbientForest0, "ambient_forest_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.AmbientSteppe0, "ambient_steppe_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.AmbientMagetower0, "ambient_magetower_0", Sound.InstanceType.SingleProtected, false),
            }, 0, 0);

            // The music pause bounds come from MusicPauseDefault, but update overwrites the
            // container's interval on every frame.
            sC[(int)ContainerName.Music] = new SoundContainer(Sound.UsageType.Music, new List<Sound>()
            {
                new Sound(SoundName.Music0, "music_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Music1, "music_1", Sound.InstanceType.SingleProtected, false),
            }, (int)M.Params.MusicPauseDefault.Min, (int)M.Params.MusicPauseDefault.Max);

            // Effects get no pause bounds. Step and Sadness use the Multiple instance type, and
            // every other sound here is SingleProtected.
            sC[(int)ContainerName.Sounds] = new SoundContainer(Sound.UsageType.Effect, new List<Sound>()
            {
                new Sound(SoundName.Click, "click", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Tick, "tick", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Wood0, "wood_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Wood1, "wood_1", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Wood2, "wood_2", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Stone0, "stone_0", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Meat0, "meat_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Meat1, "meat_1", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Paper0, "paper_0", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Coins0, "coins_0", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Coins1, "coins_1", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Discard, "discard", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.DiscardShort, "discard_short", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Wind, "wind", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Slide, "slide", Sound.InstanceType.SingleProtected, false),
                new Sound(SoundName.Burst, "burst", Sound.InstanceType.SingleProtected, false),

                new Sound(SoundName.Step, "step", Sound.InstanceType.Multiple, false),

                new Sound(SoundName.Sadness, "sadness", Sound.InstanceType.Multiple, false),
            });

            initializeStandards(sC);

            ThemeSounds = new List<SoundName>[ThemeTypes.Length];

            ThemeSounds[(int)ThemeType.Wood] = new List<SoundName>()
            {
                SoundName.Wood0, SoundName.Wood1, SoundName.Wood2
            };

            ThemeSounds[(int)ThemeType.Stone] = new List<SoundName>()
            {
                SoundName.Stone0
            };

            ThemeSounds[(int)ThemeType.Meat] = new List<SoundName>()
            {
                SoundName.Meat0, SoundName.Meat1
            };

            ThemeSounds[(int)ThemeType.Paper] = new List<SoundName>()
            {
                SoundName.Paper0
            };

            ThemeSounds[(int)ThemeType.Coins] = new List<SoundName>()
            {
                SoundName.Coins0, SoundName.Coins1
            };

            // The Water theme reuses the Click effect.
            ThemeSounds[(int)ThemeType.Water] = new List<SoundName>()
            {
                SoundName.Click
            };
        }

        public override void setVolumeOfAmbient(float volume)
        {
            Containers[(int)ContainerName.Ambiente].setVolume(volume);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // The interval is reapplied on every frame, so changing the option takes effect while
            // the game runs.
            if (M.Opts.TurnOffMusicPauses)
            {
                M.Sound.Containers[(int)ContainerName.Music].DefaultInterval = M.Params.MusicPauseNo;
            }
            else
            {
                M.Sound.Containers[(int)ContainerName.Music].DefaultInterval = M.Params.MusicPauseDefault;
            }
            if (M.Input.isActive(ActionName.MuteMusic))
            {
                toggleMuteMusic();
            }

            // For example, a delay of 30000 with 16 ms frames reaches 0 after about 1875 updates,
            // and forceBottom keeps it from going below 0. Music then starts only if none is
            // already playing.
            if (MusicStartDelay > 0)
            {
                MusicStartDelay = UtilMath.forceBottom(MusicStartDelay - (int)gameTime.ElapsedGameTime.TotalMilliseconds, 0);
                if (MusicStartDelay == 0 && !Containers[(int)ContainerName.Music].isPlayingAnything())
                {
                    Containers[(int)ContainerName.Music].playRandom(false);
                }
            }
        }

        public void playThemeSoundByItem(int itemIndex)
        {
            // Looks up the SoundTheme of the item's type and plays a random sound of that theme.
            playThemeSound((int)M.Game.Items.ItemsByType[itemIndex].SoundTheme);
        }

        public void playThemeSound(int themeId)
        {
            // The random value is used as the list index, so it has to stay below the list's
            // Count. The remaining numbers are passed on to the base play.
            play((int)ThemeSounds[themeId].ElementAt(UtilRandom.randomInt(ThemeSounds[themeId].Count)), 0.1f, 0.3f, 0f);
        }

        public void refreshAmbient()
        {
            // Environments 1, 3 and 4 share the forest loop, 2 uses the steppe loop and 5 uses the
            // magetower loop. Any other value gives -1.
            int envI = M.Game.State.Board.EnvironmentTypeIndex;

            int newAmbientIndex = -1;
            switch (envI)
            {
                case 1:
                case 4:
                case 3:
                    newAmbientIndex = 0;
                    break;
                case 2:
                    newAmbientIndex = 1;
                    break;
                case 5:
                    newAmbientIndex = 2;
                    break;
            }

            // Comparing with the stored index avoids restarting a loop that is already playing.
            // For example, moving from environment 1 to 4 keeps the forest loop running.
            if (newAmbientIndex != CurrentAmbientIndex)
            {
                CurrentAmbientIndex = newAmbientIndex;
                // The current loop always stops first, so an unmapped environment (-1) leaves the
                // ambient silent.
                M.Sound.Containers[(int)ContainerName.Ambiente].stopAll();
                switch (envI)
                {
                    case 1:
                    case 4:
                    case 3:
                        M.Sound.Sounds[(int)SoundName.AmbientForest0].play(true);
                        return;
                    case 2:
                        M.Sound.Sounds[(int)SoundName.AmbientSteppe0].play(true);
                        return;
                    case 5:
                        M.Sound.Sounds[(int)SoundName.AmbientMagetower0].play(true);
                        return;
                }
            }
        }

        public void playMusic()
        {
            // This only arms a 30000 ms countdown; update starts the music when it runs out.
            MusicStartDelay = 30000;
        }

        public void stopMusic()
        {
            Containers[(int)ContainerName.Music].stopAll();
            // Clearing the delay keeps update from starting music afterwards.
            MusicStartDelay = 0;
        }
    }
}
