/*
 * Keeps a board's creature roster in line with per-creature rules, each naming a creature type and
 * an inclusive board index range. Applied after tile creation, it removes creatures whose type has
 * no rule active on this board and adds missing creatures for active rules. It also sets which
 * creatures the player controls and resets or customizes each creature's item likes and dislikes.
 * The rule's own range runs from the lowest rule Min to the highest rule Max.
 */
using LORDELOR.common;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game.scenario {
    public class ScenarioRuleCreature : ScenarioRule {
        /// <summary>
        /// Customization fields are read only when UsedCustomization is true. The three-argument
        /// constructor sets it false and leaves both crafted item lists null, so those lists are
        /// never iterated.
        /// </summary>
        public class CreatureRule {
            public int Min;
            public int Max;
            public int CreatureIndex;

            public bool ResetOriginalItems;
            public bool UsedCustomization;
            public bool IsLovingDiscarding;
            public List<int> LovedCraftedItems;
            public List<int> HatedCraftedItems;

            public CreatureRule(int min, int max, int creatureIndex) {
                init(min, max, creatureIndex, false, false, false, null, null);
            }
            public CreatureRule(int min, int max, int creatureIndex, bool usedCustomization, bool resetOriginalItems, bool isLovingDiscarding, List<int> lovedCraftedItems, List<int> hatedCraftedItems) {
                init(min, max, creatureIndex, usedCustomization, resetOriginalItems, isLovingDiscarding, lovedCraftedItems, hatedCraftedItems);
            }

            private void init(int min, int max, int creatureIndex, bool usedCustomization, bool resetOriginalItems, bool isLovingDiscarding, List<int> lovedCraftedItems, List<int> hatedCraftedItems) {
                Min = min;
                Max = max;
                CreatureIndex = creatureIndex;
                UsedCustomization = usedCustomization;
                ResetOriginalItems = resetOriginalItems;
                IsLovingDiscarding = isLovingDiscarding;
                LovedCraftedItems = lovedCraftedItems;
                HatedCraftedItems = hatedCraftedItems;
            }
        }

        public List<CreatureRule> Rules;

        /// <summary>
        /// The base receives 0 and 0 only as placeholders; the loop widens them to cover every
        /// rule. With an empty list, min stays int.MaxValue and max stays int.MinValue, so
        /// applicable is never true.
        /// </summary>
        public ScenarioRuleCreature(List<CreatureRule> rules) : base(ScenarioRuleType.Creature, 0, 0, false) {
            Rules = rules;
            int min = int.MaxValue;
            int max = int.MinValue;
            foreach(CreatureRule rule in Rules) {
                min = UtilMath.min(min, rule.Min);
                max = UtilMath.max(max, rule.Max);
            }
            AffectedBoardIndexMin = min;
            AffectedBoardIndexMax = max;
        }

        protected override void performApply(TileBoard board, CreatureHandler creatures, int boardIndex) {
            // Every creature starts as player-controlled; the pass below clears this only for
            // creatures whose rule starts on this board.
            foreach(Creature c in creatures.Creatures) {
                c.IsControlledByPlayer = true;
            }
            List<int> rulesToCheck = new List<int>();
            List<int> creaturesToCheck = new List<int>();
            //check for rules that are not available in the set
            for(int i=0; i<Rules.Count; i++) {
                if (boardIndex >= Rules[i].Min && boardIndex <= Rules[i].Max) {
                    bool isAvailable = false;
                    foreach (Creature c in creatures.Creatures) {
                        if (c.CreatureTypeIndex == Rules[i].CreatureIndex) {
                            isAvailable = true;
                            break;
                        }
                    }
                    if (!isAvailable) {
                        rulesToCheck.Add(i);
                    }
                }
            }
            //check for creatures that are not wanted anymore
            foreach (Creature c in creatures.Creatures) {
                bool isChecked = false;
                for (int i = 0; i < Rules.Count; i++) {
                    // Only the first active rule for a creature's type counts.
                    if (boardIndex >= Rules[i].Min && boardIndex <= Rules[i].Max && c.CreatureTypeIndex == Rules[i].CreatureIndex) {
                        isChecked = true;
                        // Example: a rule with Min 2 and Max 5 makes an existing creature of its
                        // type not player-controlled on board 2, but leaves it controlled on
                        // boards 3 to 5.
                        if (boardIndex == Rules[i].Min) {
                            c.IsControlledByPlayer = false;
                        }
                        break;
                    }
                }
                if (!isChecked) {
                    // Types without an active rule are only collected here, so the creature
                    // collection is not changed while it is being enumerated. Removal is done by
                    // creature type index.
                    creaturesToCheck.Add(c.CreatureTypeIndex);
                }
            }
            foreach (int i in creaturesToCheck) {
                creatures.removeCreature(i);
            }
            foreach (int i in rulesToCheck) {            
                CreatureRule rule = Rules[i];
                // A missing creature whose rule starts on this board is added as a target
                // creature. One whose rule began on an earlier board is added with
                // M.Params.MaxHearts hearts.
                if(rule.Min == boardIndex) { 
                    creatures.addTargetCreature(rule.CreatureIndex);
                } else {
                    creatures.addCreature(rule.CreatureIndex, M.Params.MaxHearts);
                }
            }
            // Runs after removals and additions, so newly added creatures get their item relations
            // set too; the break means only the first matching active rule is used.
            foreach (Creature creature in creatures.Creatures) {
                foreach (CreatureRule rule in Rules) {
                    if (rule.CreatureIndex == creature.CreatureTypeIndex && boardIndex >= rule.Min && boardIndex <= rule.Max) {
                        if (rule.UsedCustomization) {
                            // A ResetOriginalItems value of true passes false to
                            // resetItemRelation. The rule's loved and hated crafted items are then
                            // appended to the creature's lists, not swapped in.
                            creature.resetItemRelation(!rule.ResetOriginalItems);
                            creature.IsLovingDiscarding = rule.IsLovingDiscarding;
                            foreach (int lovedCraftedItem in rule.LovedCraftedItems) {
                                creature.LovedCraftedItems.Add(lovedCraftedItem);
                            }
                            foreach (int hatedCraftedItem in rule.HatedCraftedItems) {
                                creature.HatedCraftedItems.Add(hatedCraftedItem);
                            }
                        } else {
                            creature.resetItemRelation(true);
                        }
                        break;
                    }
                }
            }
        }
    }
}
