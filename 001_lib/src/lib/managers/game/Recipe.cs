/*
 * Describes one crafting rule: a list of ingredient item ids (Incomes), a subset of them marked as
 * protected, a SampleOutcomeGroup that yields the product, and an optional creature list. isValid
 * gates both matching checks: canCraftPerfect for an exact ingredient set, and canCraftPartially
 * for a subset that a supplied list of available items can complete. sampleOutcome picks the
 * result item, replacing the group's draw with fixed products in the first campaign and in score
 * scenarios. getScore adds the ingredients' catalogue scores from M.Game.Items.ItemsByType to a
 * bonus from M.Params indexed by ingredient count.
 */
using System;
using System.Collections.Generic;

using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
	public class Recipe
	{
        public int UID;
        /// <summary>
        /// Ingredient item type values, which may repeat. The list is stored by reference, so later
        /// changes to the caller's list change the recipe.
        /// </summary>
        public List<int> Incomes;
        /// <summary>
        /// Ingredients taken from Incomes and marked as protected. Never null after construction;
        /// empty when none were given.
        /// </summary>
        public List<int> Protections;
        public SampleOutcomeGroup Outcome;
        /// <summary>
        /// Any non-null value, even an empty list, makes isValid return false.
        /// </summary>
        public List<int> Creatures;
        public bool IsProtoRecipe;
        /// <summary>
        /// A modded recipe is valid only in a modded scenario whose ModIdentifier equals this one.
        /// init sets IsModded to false and ModIdentifier to an empty string.
        /// </summary>
        public bool IsModded;
        public string ModIdentifier;

        public Recipe(int uid, List<int> incomes, SampleOutcomeGroup outcome, bool isProtoRecipe)
        {
            init(uid, incomes, null, outcome, null, isProtoRecipe);
        }

        public Recipe(int uid, List<int> incomes, List<int> protections, SampleOutcomeGroup outcome, bool isProtoRecipe)
        {
            init(uid, incomes, protections, outcome, null, isProtoRecipe);
        }

        /// <summary>
        /// protectionFlags runs parallel to incomes: a true flag at position i copies incomes[i]
        /// into Protections. For incomes [Rock, Stick] and flags [false, true], Protections becomes
        /// [Stick]. More flags than incomes throws ArgumentOutOfRangeException; fewer flags leave
        /// the remaining ingredients unprotected.
        /// </summary>
        public Recipe(int uid, List<int> incomes, List<bool> protectionFlags, SampleOutcomeGroup outcome, List<int> creatures, bool isProtoRecipe)
        {
            List<int> protections = new List<int>();
            for (int i = 0; i < protectionFlags.Count; i++)
            {
                if (protectionFlags[i])
                {
                    protections.Add(incomes[i]);
                }
            }

            init(uid, incomes, protections, outcome, creatures, isProtoRecipe);
        }

        private void init(int uid, List<int> incomes, List<int> protections, SampleOutcomeGroup outcome, List<int> creatures, bool isProtoRecipe)
        {
            this.UID = uid;
            this.Incomes = incomes;
            this.Protections = protections == null ? new List<int>() : protections;
            this.Outcome = outcome;
            this.Creatures = creatures;
            this.IsProtoRecipe = isProtoRecipe;
            this.IsModded = false;
            this.ModIdentifier = "";
        }
        
        public void resetSampleWeight()
        {
            this.Outcome.resetOutcomeWeight();
        }

        /// <summary>
        /// Accepts a partial selection. Every tested item must belong to the recipe and there may
        /// be no more of them than it has ingredients, yet all of the recipe's ingredients must
        /// appear in availables. Membership ignores counts, so testing [Rock, Rock] against Incomes
        /// [Rock, Stick] passes the first two checks. The recipe also fails when
        /// Util.hasSortedDuplicates(selected, false) reports true.
        /// </summary>
        public bool canCraftPartially(List<int> testedIncomes, List<int> selected, List<int> availables)
        {
            if (!this.isValid())
            {
                return false;
            }
            if (testedIncomes.Count > this.Incomes.Count)
            {
                return false;
            }
            foreach (int item in testedIncomes)
            {
                if (!this.Incomes.Contains(item))
                {
                    return false;
                }
            }
            foreach (int item2 in this.Incomes)
            {
                if (!availables.Contains(item2))
                {
                    return false;
                }
            }
            if (Util.hasSortedDuplicates(selected, false))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exact match by count and two-way membership, without comparing how often each id occurs.
        /// Incomes [Rock, Rock, Stick] and tested [Rock, Stick, Stick] both have three entries and
        /// contain each other's ids, so this returns true.
        /// </summary>
        public bool canCraftPerfect(List<int> testedIncomes)
        {
            if (!this.isValid())
            {
                return false;
            }
            if (testedIncomes.Count != this.Incomes.Count)
            {
                return false;
            }
            foreach (int item in testedIncomes)
            {
                if (!this.Incomes.Contains(item))
                {
                    return false;
                }
            }
            foreach (int item2 in this.Incomes)
            {
                if (!testedIncomes.Contains(item2))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns each ingredient not present in incomes, in recipe order. A repeated ingredient
        /// that is missing appears once per repeat, and an empty incomes yields all of Incomes.
        /// </summary>
        public List<int> getMissingItems(List<int> incomes)
        {
            List<int> missingItems = new List<int>();
            foreach (int item in this.Incomes)
            {
                if (!incomes.Contains(item))
                {
                    missingItems.Add(item);
                }
            }
            return missingItems;
        }

        /// <summary>
        /// Chooses the product. Campaign1 uses the board-specific rules, the nine score-time and
        /// score-discard scenarios force Flint from a lone Rock, and everything else draws from
        /// Outcome.
        /// </summary>
        public int sampleOutcome()
        {
            if (M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                return getCampaignHack();
            }
            else if (M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreTimeForest
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreTimeSteppe
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreTimeVillage
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreTimeMagicalForest
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardForest
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardSteppe
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardVillage
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardMagicalForest
                || M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardMageTower)
            {
                return getScoreModeHack(true);
            }
            else
            {
                return this.Outcome.sampleOutcome();
            }
        }

        private int getScoreModeHack(bool flintOnly)
        {
            if (flintOnly
                && this.Incomes.Count == 1
                && this.Incomes.Contains((int)ItemHandler.ItemType.Rock))
            {
                return (int)ItemHandler.ItemType.Flint;
            }
            else
            {
                return this.Outcome.sampleOutcome();
            }
        }

        /// <summary>
        /// Scripted results per campaign board, applied only to single-ingredient recipes. Boards
        /// 1-3 turn a lone Tree into Apple, and board 4 turns it into Stick. Boards 5 and 6 turn it
        /// into Stick only while no Stick is on the board, and otherwise draw from Outcome. A lone
        /// Rock on board 5 gives Flint if a Grindstone is on the board and Grindstone if not. Board
        /// 6 always gives Grindstone until CampaignHackDestroyedOnce is set, then follows board 5's
        /// rule.
        /// </summary>
        private int getCampaignHack()
        {
            if (M.Game.State.BoardIndex == 1
                || M.Game.State.BoardIndex == 2
                || M.Game.State.BoardIndex == 3)
            {
                if (this.Incomes.Count == 1
                    && this.Incomes.Contains((int)ItemHandler.ItemType.Tree))
                {
                    return (int)ItemHandler.ItemType.Apple;
                }
            }
            else if (M.Game.State.BoardIndex == 4)
            {
                if (this.Incomes.Count == 1
                    && this.Incomes.Contains((int)ItemHandler.ItemType.Tree))
                {
                    return (int)ItemHandler.ItemType.Stick;
                }
            }
            else if (M.Game.State.BoardIndex == 5)
            {
                if (this.Incomes.Count == 1)
                {
                    if (this.Incomes.Contains((int)ItemHandler.ItemType.Tree))
                    {
                        bool hasStick = false;
                        foreach (int item in M.Game.State.Board.AvailableItems)
                        {
                            if (item == (int)ItemHandler.ItemType.Stick)
                            {
                                hasStick = true;
                            }
                        }
                        if(!hasStick)
                        {
                            return (int)ItemHandler.ItemType.Stick;
                        }
                    }
                    else if (this.Incomes.Contains((int)ItemHandler.ItemType.Rock))
                    {
                        bool hasGrindstone = false;
                        foreach (int item in M.Game.State.Board.AvailableItems)
                        {
                            if (item == (int)ItemHandler.ItemType.Grindstone)
                            {
                                hasGrindstone = true;
                            }
                        }
                        if (hasGrindstone)
                        {
                            return (int)ItemHandler.ItemType.Flint;
                        }
                        else
                        {
                            return (int)ItemHandler.ItemType.Grindstone;
                        }
                    }
                }
            }
            else if (M.Game.State.BoardIndex == 6)
            {
                if (this.Incomes.Count == 1)
                {
                    if (this.Incomes.Contains((int)ItemHandler.ItemType.Tree))
                    {
                        bool hasStick = false;
                        foreach (int item in M.Game.State.Board.AvailableItems)
                        {
                            if (item == (int)ItemHandler.ItemType.Stick)
                            {
                                hasStick = true;
                            }
                        }
                        if (!hasStick)
                        {
                            return (int)ItemHandler.ItemType.Stick;
                        }
                    }
                    else if (this.Incomes.Contains((int)ItemHandler.ItemType.Rock))
                    {
                        if (M.Game.State.CampaignHackDestroyedOnce)
                        {
                            bool hasGrindstone = false;
                            foreach (int item in M.Game.State.Board.AvailableItems)
                            {
                                if (item == (int)ItemHandler.ItemType.Grindstone)
                                {
                                    hasGrindstone = true;
                                }
                            }
                            if (hasGrindstone)
                            {
                                return (int)ItemHandler.ItemType.Flint;
                            }
                            else
                            {
                                return (int)ItemHandler.ItemType.Grindstone;
                            }
                        }
                        else
                        {
                            return (int)ItemHandler.ItemType.Grindstone;
                        }
                    }
                }
            }

            // Shared fallback for boards other than 5 and 6, which have already returned for a
            // lone Rock. It gives Flint once a Grindstone is among the board's available items,
            // and Grindstone before that.
            if (this.Incomes.Count == 1
                && this.Incomes.Contains((int)ItemHandler.ItemType.Rock))
            {
                bool hasGrindstone = false;
                foreach (int item in M.Game.State.Board.AvailableItems)
                {
                    if (item == (int)ItemHandler.ItemType.Grindstone)
                    {
                        hasGrindstone = true;
                    }
                }
                if (hasGrindstone)
                {
                    return (int)ItemHandler.ItemType.Flint;
                }
                else
                {
                    return (int)ItemHandler.ItemType.Grindstone;
                }
            }

            return this.Outcome.sampleOutcome();
        }

        /// <summary>
        /// Rejects a recipe that belongs to a different mod or to an unmodded scenario. It also
        /// rejects one needing more ingredients than getControlledCreaturesCount reports (3
        /// ingredients with 2 controlled creatures fails), and any recipe that has a Creatures
        /// list.
        /// </summary>
        public bool isValid()
        {
            if (this.IsModded)
            {
                if (!M.Game.State.Scenario.IsModded
                   || (M.Game.State.Scenario.IsModded
                   && M.Game.State.Scenario.ModIdentifier != this.ModIdentifier))
                {
                    return false;
                }
            }

            if (this.Incomes.Count > M.Game.State.Creatures.getControlledCreaturesCount())
            {
                return false;
            }
            if (this.Creatures != null)
            {
                return false;
            }

            return true;
        }

        public int getScore()
        {
            return getPlainScore() + getIngredientCountBonus();
        }

        /// <summary>
        /// Sums the catalogue score of each ingredient by looking it up at ItemsByType[income]. A
        /// repeated ingredient counts once per occurrence, so [Rock, Rock] adds Rock's BaseScore
        /// twice.
        /// </summary>
        public int getPlainScore()
        {
            int incomeScore = 0;
            foreach (int income in this.Incomes)
            {
                incomeScore +=  M.Game.Items.ItemsByType[income].BaseScore;
            }

            int outcomeScore = 0;
            foreach (var outcome in this.Outcome.Outcomes)
            {
                outcomeScore = UtilMath.max(outcomeScore, M.Game.Items.ItemsByType[outcome.OutcomeIndex].BaseScore);
            }

            return incomeScore;
        }

        public int getIngredientCountBonus()
        {
            // One ingredient reads IngredientCountScore[0] and two read [1]. An empty Incomes
            // gives index -1, which is out of range and throws.
            return M.Params.IngredientCountScore[this.Incomes.Count - 1];
        }
    }
}
