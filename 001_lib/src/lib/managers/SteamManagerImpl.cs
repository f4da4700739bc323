/*
 * Configures the Steam integration with this game's stat names, each stat's data type and the
 * achievement names, all derived from the enums below. On initialization it calls changeStat for
 * ProgramStarted with 1. When gamepad text input is dismissed, it copies the text into the options
 * menu's last activated edit box if the text fits.
 */
using System;

using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.steam;

using Steamworks;
using System.Xml.Serialization;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{
    public class SteamManagerImpl : SteamManager
    {
        public enum SteamStatFlagType { UnmoddedBoardsPlayed, CampaignBoardsSolved, TotalGoldMedalsEarned, TotalItemsUnlocked, ModdedBoardsPlayed, CraftingPerformed, DestroyingPerformed, LevelRestartedCampaign, TimePlayed, TimePlayedIngame, LevelRestartedChallenge, ProgramStarted}
        /// <summary>
        /// The enum arrays are static, so they already exist when the constructor passes them to
        /// the base.
        /// </summary>
        public static SteamStatFlagType[] SteamStatFlagTypes = (SteamStatFlagType[])Enum.GetValues(typeof(SteamStatFlagType));
        public static string[]           SteamStatFlags = UtilEnum.getFlags(SteamStatFlagTypes);

        /// <summary>
        /// There is one entry per SteamStatFlagType, in the same order. TimePlayed and
        /// TimePlayedIngame are Int, and every other stat is Float. Adding a stat needs an entry at
        /// the matching position.
        /// </summary>
        public static SteamStatHandler.DataTypeFlag[] SteamStatDataTypes = new SteamStatHandler.DataTypeFlag[] {
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Int,
            SteamStatHandler.DataTypeFlag.Int,
            SteamStatHandler.DataTypeFlag.Float,
            SteamStatHandler.DataTypeFlag.Float,
        };

        public enum SteamAchievementFlagType { ACHIEVEMENT_VAGABOND, ACHIEVEMENT_CHALLENGER, ACHIEVEMENT_EXPLORER, ACHIEVEMENT_MODDER, ACHIEVEMENT_WISHINGWELL, ACHIEVEMENT_THRILLERNIGHT, ACHIEVEMENT_CUTERABBIT, ACHIEVEMENT_DEADRABBIT, ACHIEVEMENT_WOODIE, ACHIEVEMENT_TURNIP, ACHIEVEMENT_GRAVEDIGGER, ACHIEVEMENT_WITCH, ACHIEVEMENT_MACHICKEN }
        public static SteamAchievementFlagType[] SteamAchievementFlagTypes = (SteamAchievementFlagType[])Enum.GetValues(typeof(SteamAchievementFlagType));
        public static string[]                  SteamAchievementFlags = UtilEnum.getFlags(SteamAchievementFlagTypes);

        public SteamManagerImpl() : base(true, 434820, SteamStatFlags, SteamStatDataTypes, SteamAchievementFlags)
        {
        }

        protected override void onInitialization()
        {
            base.onInitialization();
            // The stat is named by the enum value's ToString, so that text must match the
            // corresponding entry in SteamStatFlags.
            changeStat(SteamStatFlagType.ProgramStarted.ToString(), 1);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        protected override void onUserStatsReceivedImpl(UserStatsReceived_t pCallback)
        {
            base.onUserStatsReceivedImpl(pCallback);
        }

        protected override void onGamepadTextInputDismissedCallbackImpl(string text)
        {
            base.onGamepadTextInputDismissedCallbackImpl(text);

            // The text is applied only when it is non-null, an edit box was last activated, and
            // the text's length is below MaxLength. For example, with a MaxLength of 20, a
            // 20-character text is dropped.
            if (text != null && M.Gui.MainMenu.Options.LastActivatedEditBoxSteam != null && text.Length < M.Gui.MainMenu.Options.LastActivatedEditBoxSteam.MaxLength)
            {
                M.Gui.MainMenu.Options.LastActivatedEditBoxSteam.clear(text);
            }
        }
    }
}
