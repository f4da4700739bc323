/*
 * Describes one playable scenario: its board limit, score-mode settings and medal thresholds, the
 * rules applied to each board, and modding options that control which items start out discovered.
 * Both constructors go through init, which marks the scenario as non-modded and fills in the
 * modding defaults. The hooks notifyNew, notifyStart and notifyWon update the current player's
 * profile, achievements and Steam stats. applyRules runs the scenario rules on each board.
 * setOriginalProperties builds the localized name and description for non-modded scenarios.
 */
using System;
using System.Collections.Generic;
using BrushwoodBuddies.lib.managers.game.scenario;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers.game
{
    public class Scenario
    {
        public string Identifier;
        public bool IsModded;
        public string ModIdentifier;
        public int TypeIndex;
        public int MaxBoardCount;
        public bool IsSavingAllowed;
        public bool IsScoreMode;
        public int ScoreModeData;
        public ScenarioHandler.ScoreModeType ScoreModeType;
        public int TravelDataPenalty;
        public Rectangle ButtonIconSource;
        public List<ScenarioRule> Rules;
        public int PointsForGold;
        public int PointsForSilver;
        public int PointsForBronze;

        public string Name;
        public string Description;
        public bool IsOverwritingIcon;
        public int IconTextureId;
        public Rectangle IconTextureSource;
        public List<int> ModdedItems;
        public bool AreRecipesAvailable;
        public bool AreOriginalRecipesShown;
        public bool AreModdedRecipesShown;
        public bool ForceDiscoveryOfOriginalRecipes;
        public bool ForceDiscoveryOfModdedRecipes;
        public List<int> ForceDiscoveryItems;
        public List<int> ForceUndiscoveryItems;

        public Scenario(int typeIndex, int maxBoardCount, List<ScenarioRule> rules)
        {
            // A plain scenario uses ScoreModeType None, so IsScoreMode is false, the medal points
            // are 0 and the icon rectangle is empty.
            init(typeIndex, maxBoardCount, ScenarioHandler.ScoreModeType.None, 0, 0, new Rectangle(0, 0, 0, 0), 0, 0, 0, rules);
        }

        //score mode scenario
        public Scenario(int typeIndex, int maxBoardCount, ScenarioHandler.ScoreModeType scoreModeType, int scoreModeData, int travelDataPenalty, Rectangle buttonIconSource,
            int gold, int silver, int bronze, List<ScenarioRule> rules)
        {
            init(typeIndex, maxBoardCount, scoreModeType, scoreModeData, travelDataPenalty, buttonIconSource, gold, silver, bronze, rules);
        }

        private void init(int typeIndex, int maxBoardCount, ScenarioHandler.ScoreModeType scoreModeType, int scoreModeData, int travelDataPenalty, Rectangle buttonIconSource,
            int gold, int silver, int bronze, List<ScenarioRule> rules)
        {
            IsModded = false;
            TypeIndex = typeIndex;
            MaxBoardCount = maxBoardCount;
            ScoreModeType = scoreModeType;
            // IsScoreMode is derived once here. Changing ScoreModeType later does not update it or
            // IsSavingAllowed.
            IsScoreMode = scoreModeType != ScenarioHandler.ScoreModeType.None;
            ScoreModeData = scoreModeData;
            TravelDataPenalty = travelDataPenalty;
            ButtonIconSource = buttonIconSource;
            PointsForGold = gold;
            PointsForSilver = silver;
            PointsForBronze = bronze;
            Rules = rules;
            IsOverwritingIcon = false;
            IconTextureId = 0;
            IconTextureSource = new Rectangle(0, 0, 0, 0);
            ModdedItems = new List<int>();
            AreRecipesAvailable = true;
            AreOriginalRecipesShown = true;
            AreModdedRecipesShown = false;
            ForceDiscoveryOfOriginalRecipes = false;
            ForceDiscoveryOfModdedRecipes = false;
            ForceDiscoveryItems = new List<int>();
            ForceUndiscoveryItems = new List<int>();
            IsSavingAllowed = !IsScoreMode && typeIndex != 0; //tutorial and score mode scenarios won't be saved
        }

        /// <summary>
        /// For a modded scenario the container is cleared first. Then original, modded and
        /// explicitly forced items are discovered, and the forced undiscoveries come last, so they
        /// win when an item appears in both lists. The player calls work on the container of
        /// M.Game.State.Scenario, so this scenario must already be the current one.
        /// </summary>
        public void notifyNew()
        {
            if (IsModded) {
                M.Game.Player.resetDiscoveredItems(Identifier);
                if (ForceDiscoveryOfOriginalRecipes) {
                    foreach (var itemType in ItemHandler.ItemTypes) {
                        M.Game.Player.notifyItemAppearance((int) itemType, false);
                    }
                }
                if (ForceDiscoveryOfModdedRecipes) {
                    foreach (var itemType in ModdedItems) {
                        M.Game.Player.notifyItemAppearance(itemType, false);
                    }
                }
                foreach (var itemType in ForceDiscoveryItems) {
                    M.Game.Player.notifyItemAppearance(itemType, false);
                }
                foreach (var itemType in ForceUndiscoveryItems) {
                    M.Game.Player.removeItemAppearance(itemType);
                }
            }
        }

        public void notifyStart()
        {
            // Music starts for every scenario whose TypeIndex is not 0.
            if (TypeIndex != 0)
                M.Sound.playMusic();
            if (IsModded) {
                // Each start of a modded scenario reports the Modder achievement and unlocks the
                // matching Steam achievement.
                M.Game.Player.Achievements.notifyState(AchievementManager.AchievementType.Modder, 1, true);
                M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_MODDER.ToString());
            }
        }

        public void notifyWon()
        {
            // The Contains check keeps each identifier in the list only once.
            if (IsModded && !M.Game.Player.SolvedModdedScenarios.Contains(Identifier))
                M.Game.Player.SolvedModdedScenarios.Add(Identifier);
            // Winning the non-modded Campaign1 reports MaxBoardCount as the number of boards
            // solved.
            if (TypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1 && !IsModded) {
                M.Game.Player.Achievements.notifyState(AchievementManager.AchievementType.Vagabond, MaxBoardCount, true);
                M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.CampaignBoardsSolved.ToString(), MaxBoardCount);
            }
            if (!IsModded && IsScoreMode)
                M.Game.Player.Leaderboards.refreshMedalAchievement();
        }

        public void setOriginalProperties()
        {
            if (!IsModded) {
                // The name entry is TypeIndex - 2, so TypeIndex 2 reads name entry 0. Time attack
                // divides ScoreModeData by 1000 with integer division, so 90000 prints as 90, and
                // uses text entry 1. Other modes print the raw value and use text entry 2.
                var timeAttack = ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack;
                Name = M.Gui.Localization.get(TextFlag.ScenarioNames, TypeIndex - 2);
                var textScenario = ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack ? 1 : 2;
                var valueToPrint = timeAttack ? ScoreModeData / 1000 : ScoreModeData;
                var valueAsString = UtilFormat.toString(valueToPrint);
                var labelToPrintFor1 = timeAttack ? 6 : 10;
                // The label base is 6 for time attack and 10 otherwise. A value of exactly 1 uses
                // the base label and any other value uses the next one: 1500 ms gives 1, which
                // selects label 6.
                int labelToPrint = labelToPrintFor1 + (valueToPrint == 1 ? 0 : 1);
                valueAsString = M.Gui.Localization.get(TextFlag.Labels, labelToPrint).Replace("#", valueAsString);
                // "#" in the label is replaced by the value, then "#1" and "#2" in the text are
                // replaced by the label and the scenario flag.
                Description = M.Gui.Localization.get(TextFlag.ScenarioTexts, textScenario).Replace("#1", valueAsString).Replace("#2", getScenarioFlag(TypeIndex));
            }
        }

        /// <summary>
        /// The rules run in list order, and each one receives the same board, creatures, index and
        /// phase flag.
        /// </summary>
        public void applyRules(TileBoard board, CreatureHandler creatures, int boardIndex, bool beforeTileCreation)
        {
            foreach (var rule in Rules) {
                rule.apply(board, creatures, boardIndex, beforeTileCreation);
            }
        }

        /// <summary>
        /// Each pair of type indices (2 and 7, 3 and 8, and so on up to 6 and 11) maps to one of
        /// the scenario text entries 3 to 7. Any other index returns an empty string, so "#2" is
        /// simply removed.
        /// </summary>
        private String getScenarioFlag(int scenarioIndex)
        {
            switch (scenarioIndex) {
                case 2:
                case 7: 
                    return M.Gui.Localization.get(TextFlag.ScenarioTexts, 3);
                case 3:
                case 8: 
                    return M.Gui.Localization.get(TextFlag.ScenarioTexts, 4);
                case 4:
                case 9: 
                    return M.Gui.Localization.get(TextFlag.ScenarioTexts, 5);
                case 5:
                case 10: 
                    return M.Gui.Localization.get(TextFlag.ScenarioTexts, 6);
                case 6:
                case 11:
                    return M.Gui.Localization.get(TextFlag.ScenarioTexts, 7);
            }
            return "";
        }
    }
}
