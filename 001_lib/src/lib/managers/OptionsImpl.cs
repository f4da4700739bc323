/*
 * Holds the game's settings on top of the shared Options base: feature toggles, online flags and
 * timing values, with defaults set where the fields are declared. validateOptions runs the base
 * checks first and then clamps each numeric timing and input value into a fixed range. onExit lets
 * the base finish its exit work before the options are written out through M.saveOptions.
 */
using LORDELOR.common;
using LORDELOR.managers;

using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{
    public class OptionsImpl : Options
    {
        public bool LoadMods;
        public bool HideBirds;
        public bool HideCritters;
        public bool HideLeaves;
        public bool HideClouds;
        public bool StopShakingFloor;
        public bool StopShakingDecoration;
        public bool TurnOffWhiteItemCircles;
        public bool TurnOffMusicPauses;

        public bool    CheckForUpdatesOnline = true;
        public bool    SyncLeaderboardsOnline = true;

        /// <summary>
        /// These are starting values only; validateOptions pulls any stored value back inside its
        /// bounds.
        /// </summary>
        public int     DiscardKeyPressTimeWindowMs = 500;
        public int     DiscardKeyPressesUntilExecution = 2;
        public int     HeartShownAfterChangeMs = 3000;
        public int     HeartShownWhileDiscardingMs = 5000;
        public float   MouseWheelWeight = 1000f;

        /// <summary>
        /// The 1024 by 650 passed here is the same size ScreenManagerImpl hands to
        /// initializeStandards.
        /// </summary>
        public OptionsImpl() : base(M.Params.GameTag, 1024, 650)
        {
        }

        public override void initialize()
        {
            base.initialize();
        }

        public override void onExit(GameTime gameTime)
        {
            base.onExit(gameTime);
            // Saving comes after base.onExit, so anything the base changes during exit ends up in
            // what is saved.
            M.saveOptions();
        }

        public override void validateOptions()
        {
            base.validateOptions();

            // Values are clamped into the given range, e.g. a window of 0 ms becomes 1 and 90000
            // becomes 60000; the floor of 1 keeps the window and the press count above zero.
            DiscardKeyPressTimeWindowMs = UtilMath.force(DiscardKeyPressTimeWindowMs, 1, 60000);
            DiscardKeyPressesUntilExecution = UtilMath.force(DiscardKeyPressesUntilExecution, 1, 1000);
            // The heart durations may be 0.
            HeartShownAfterChangeMs = UtilMath.force(HeartShownAfterChangeMs, 0, 1000000);
            HeartShownWhileDiscardingMs = UtilMath.force(HeartShownWhileDiscardingMs, 0, 1000000);
            MouseWheelWeight = UtilMath.force(MouseWheelWeight, 1f, 1000000f);
        }
    }
}
