/*
 * Builds a fixed table of game scenarios (a main menu, a 46-level campaign and ten score-attack
 * modes) and finds them again by name. The constructor first pads a list with one null slot per
 * ScenarioType member. The add methods then write each scenario into the slot whose index is its
 * enum value, and each scenario carries a list of ScenarioRule objects. Once every slot is built,
 * each scenario is named after its enum member and setOriginalProperties is run on it.
 * getByIdentifier and refreshScenarioTexts walk that same list afterwards, so they depend on
 * construction having filled every slot.
 */
using System;
using System.Collections.Generic;
using BrushwoodBuddies.lib.managers.game.scenario;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers.game
{
    /// <summary>
    /// Owns the Scenarios list. All building happens inside the constructor, so an instance is
    /// complete and named by the time it returns; later calls only re-run setOriginalProperties or
    /// search the list.
    /// </summary>
    public class ScenarioHandler
    {
        

        /// <summary>
        /// Members take the implicit values 0 to 11 in declaration order. Those values are used
        /// directly as indexes into Scenarios and ScenarioTypes, and the member names become the
        /// Identifier strings. Inserting or reordering a member shifts the slot and name of every
        /// later member. A new member also needs its own add method, because createScenarios must
        /// leave no null slot for refreshScenarioTexts and getByIdentifier to walk into.
        /// </summary>
        public enum ScenarioType
        {
            MainMenu, Campaign1, 
            /// <summary>
            /// Discard modes hold values 2 to 6 and time modes 7 to 11, one per environment in the
            /// same order in both groups: Forest, Steppe, Village, MagicalForest, MageTower.
            /// </summary>
            ScoreDiscardForest, ScoreDiscardSteppe, ScoreDiscardVillage, ScoreDiscardMagicalForest, ScoreDiscardMageTower, 
            ScoreTimeForest, ScoreTimeSteppe, ScoreTimeVillage, ScoreTimeMagicalForest, ScoreTimeMageTower
        }

        /// <summary>
        /// Enum.GetValues returns the members sorted by underlying value, so ScenarioTypes[i] is
        /// the member whose value is i. Its Length of 12 sets how many null slots the constructor
        /// creates. The array is public and static, so it is shared by every instance, and writing
        /// into it would change the identifiers of handlers built later.
        /// </summary>
        public static ScenarioType[] ScenarioTypes = (ScenarioType[])Enum.GetValues(typeof(ScenarioType));

        /// <summary>
        /// The discard builder passes DiscardAttack and the time builder passes TimeAttack. No call
        /// in this class passes None.
        /// </summary>
        public enum ScoreModeType
        {
            None, TimeAttack, DiscardAttack
        }

        /// <summary>
        /// Holds one slot per ScenarioType, indexed by the member's integer value; for example,
        /// Scenarios[8] is ScoreTimeSteppe. The list is public and mutable, so a caller that
        /// reorders or removes entries breaks the index-to-type match that building and naming rely
        /// on.
        /// </summary>
        public List<Scenario> Scenarios;

        /// <summary>
        /// Setup runs in two phases: size the list, then build into it. The order matters because
        /// the add methods assign by index instead of appending.
        /// </summary>
        public ScenarioHandler() {

            Scenarios = new List<Scenario>();

            // Assigning through the List<T> indexer throws ArgumentOutOfRangeException for any
            // index at or past Count, so the list is padded with twelve nulls first. After that,
            // each Scenarios[(int)type] assignment replaces its slot no matter which order the add
            // methods run in.
            for (int i = 0; i < ScenarioTypes.Length; i++) {
                Scenarios.Add(null);
            }

            // Runs every builder and the naming pass before the constructor returns, so callers
            // never see a partly built table.
            createScenarios();

        }


        /// <summary>
        /// Fills the slots first and names them afterwards, because naming walks the finished list.
        /// Each add method writes only its own slots, so the three add calls do not depend on one
        /// another's order.
        /// </summary>
        private void createScenarios() {

            addMainMenu();
            addCampaign();
            // Builds all ten score modes, including the extra fixed-tile rules and the sort
            // applied to the two Mage Tower entries.
            addScoreAttackModes();

            // The null check skips any slot that no add method filled. The current add methods
            // fill all twelve slots, so it does not trigger with this enum.
            foreach (Scenario scen in Scenarios) {

                if (scen != null) {
                    // The identifier is the enum member name at the scenario's TypeIndex; for
                    // example, TypeIndex 9 gives "ScoreTimeVillage". getByIdentifier matches
                    // against this exact string, so renaming an enum member changes the key that
                    // callers must pass.
                    scen.Identifier = ScenarioTypes[(int)scen.TypeIndex].ToString();
                    // Called once per built scenario, and only after its Identifier has been
                    // assigned.
                    scen.setOriginalProperties();
                }

            }

        }

        /// <summary>
        /// Re-runs setOriginalProperties on every scenario in slot order. It does not skip nulls,
        /// so it relies on construction having filled every slot; an empty slot would raise a
        /// NullReferenceException here.
        /// </summary>
        public void refreshScenarioTexts() {

            foreach (Scenario scen in Scenarios) {
                scen.setOriginalProperties();
            }

        }

        
        /// <summary>
        /// Scans the list in slot order and returns the first scenario whose Identifier equals the
        /// argument. String == compares ordinally and is case-sensitive, so "ScoreTimeSteppe" finds
        /// slot 8 while "scoretimesteppe" finds nothing. Like refreshScenarioTexts, it reads every
        /// slot without a null check.
        /// </summary>
        public Scenario getByIdentifier(string identifier) {

            foreach (Scenario cur in Scenarios) {

                if (cur.Identifier == identifier)
                    return cur;

            }

            // Reached when no name matches, including a null or unknown argument; callers must
            // handle the null result.
            return null;

        }

        /// <summary>
        /// Builds a one-level scenario in slot 0. The constructor's second argument is 1, matching
        /// the level 1 named by every rule inside. The board rule's last two values are 4 and 3,
        /// and the tile pool has 4 × 3 = 12 entries, the same size relation the campaign's pools
        /// keep.
        /// </summary>
        private void addMainMenu() {
            ScenarioType type = ScenarioType.MainMenu;
            // Uses the three-argument Scenario overload, like the campaign, so no score mode,
            // duration, icon region or medal values are supplied.
            Scenarios[(int)type] = new Scenario((int)type, 1, new List<ScenarioRule>() {
                new ScenarioRuleCreature(new List<ScenarioRuleCreature.CreatureRule> () {
                    new ScenarioRuleCreature.CreatureRule(0, 1, 0)
                }),
                new ScenarioRuleEnvironment(1, 1, 1),
                new ScenarioRuleBoardSize(1, 1, 4, 3),
                new ScenarioRuleTravelItem(1, 0),
                new ScenarioRuleOccuringTiles(1, new List<int> () {1,1,1,1,1,2,2,2,3,3,3,4})
            });
        }

        /// <summary>
        /// Builds the five time modes and then the five discard modes through two shared builders.
        /// Each call passes an environment, tile samples, an item pool, item pairing rules, an icon
        /// region and a layer count. Both Mage Tower entries then get the same seven fixed-tile
        /// rules appended and are sorted. A time mode and its discard counterpart repeat largely
        /// the same sample and item lists as separate literals, so an edit to one environment's
        /// data has to be made in both places to keep them alike.
        /// </summary>
        private void addScoreAttackModes() {

            // Forest time mode: one layer and item pool {2}. Its three item rules have first
            // values 2, 3 and 1, which are exactly the first values of the three tile samples,
            // each paired with item 2. The icon region starts at (1352, 301). Time icons on this
            // row sit 150 pixels apart along x, so each 149-wide region leaves a one-pixel gap
            // before the next.
            addScoreAttackTimeMode(ScenarioType.ScoreTimeForest, 30000, 10000, 7500, 5000, TileBoard.EnvironmentType.Forest, 
                new List<ScenarioRuleOccuringTileSet.TileSetSample> () {
                    new ScenarioRuleOccuringTileSet.TileSetSample(1, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(3, 500),
                    new ScenarioRuleOccuringTileSet.TileSetSample(2, 1100)
                },
                new List<int> () {
                    2
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule> () {
                    new ScenarioRuleOccuringItems.OccuringItemRule(2, 2), new ScenarioRuleOccuringItems.OccuringItemRule(3, 2), new ScenarioRuleOccuringItems.OccuringItemRule(1, 2)
                },
                new Rectangle(1352, 301, 149, 149), 1);

            // Steppe: six samples and six item rules. The rules' first values 8, 10, 9, 5, 6 and 7
            // are the same set as the sample values 7, 8, 5, 6, 9 and 10, each paired with item 2.
            addScoreAttackTimeMode(ScenarioType.ScoreTimeSteppe, 45000, 12000, 9000, 6000, TileBoard.EnvironmentType.Steppe, 
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(7, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(8, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(5, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(6, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(9, 500),
                    new ScenarioRuleOccuringTileSet.TileSetSample(10, 400),
                },
                new List<int>() {
                    2
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(8, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(10, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(9, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(5, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(6, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(7, 2),
                },
                new Rectangle(1502, 301, 149, 149), 1);

            // Village: the pool holds two items, 2 and 72. The twelve rules pair each of the six
            // sample values once with 2 and once with 72, giving 6 × 2 = 12.
            addScoreAttackTimeMode(ScenarioType.ScoreTimeVillage, 60000, 13000, 10000, 7000, TileBoard.EnvironmentType.Village,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(13, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(14, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(15, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(12, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(18, 200),
                    new ScenarioRuleOccuringTileSet.TileSetSample(16, 100),
                },
                new List<int>() {
                    2, 72
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(14, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(12, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(15, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(13, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(16, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(18, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(14, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(12, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(15, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(13, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(16, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(18, 72),
                },
                new Rectangle(1652, 301, 149, 149)
                , 1);

            // MagicalForest: five samples and the three-item pool {2, 98, 15} give 5 × 3 = 15
            // rules, one for each pairing of a sample value with a pool item. Its medal values
            // 30000 > 20000 > 10000 keep the descending gold, silver, bronze order that every
            // score-mode call here uses.
            addScoreAttackTimeMode(ScenarioType.ScoreTimeMagicalForest, 120000, 30000, 20000, 10000, TileBoard.EnvironmentType.MagicalForest,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(19, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(20, 900),
                    new ScenarioRuleOccuringTileSet.TileSetSample(22, 700),
                    new ScenarioRuleOccuringTileSet.TileSetSample(21, 400),
                    new ScenarioRuleOccuringTileSet.TileSetSample(24, 200),
                },
                new List<int>() {
                    2, 98, 15
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 15),
                },
                new Rectangle(1802, 301, 149, 149)
                , 1);

            // MageTower: layerCount 2, so the builder adds one tile-set rule for layer 0 and one
            // for layer 1, both over the same samples. The pool holds only item 98, which is
            // paired with all five sample values. Its icon is the only time-mode region on the y =
            // 452 row.
            addScoreAttackTimeMode(ScenarioType.ScoreTimeMageTower, 300000, 65000, 55000, 45000, TileBoard.EnvironmentType.MageTower,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(28, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(30, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(31, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(33, 600),
                    new ScenarioRuleOccuringTileSet.TileSetSample(32, 200),
                },
                new List<int>() {
                    98 
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(33, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(31, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(28, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(30, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(32, 98),
                },
                new Rectangle(902, 452, 149, 149)
                , 2);

            // After the builder runs, seven ScenarioRuleTile rules are appended: four with last
            // argument 0 and three with last argument 1, the same two layer indexes the builder
            // used. The entries for positions 10 and 11 on layer 0 and 0 and 1 on layer 1, with
            // tiles 37, 35, 34 and 36, repeat the fixed tiles of campaign levels 43 and 44.
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 3, 27, 0));
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 10, 37, 0));
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 11, 35, 0));
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 9, 39, 0));

            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 0, 34, 1));
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 1, 36, 1));
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Add(new ScenarioRuleTile(1, 2, 39, 1));

            // Sorts using ScenarioRule's own default comparison, so the appended tile rules move
            // among the builder's rules instead of staying at the end. List.Sort is not stable, so
            // rules that compare as equal may swap places.
            Scenarios[(int)ScenarioType.ScoreTimeMageTower].Rules.Sort();

            // Discard Forest reuses the Forest time data but passes a duration argument of 0 and
            // its own medal values, 14000 > 10000 > 6000. Its icon sits on the y = 151 row.
            addScoreAttackDiscardMode(ScenarioType.ScoreDiscardForest, 0, 14000, 10000, 6000, TileBoard.EnvironmentType.Forest,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(1, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(3, 500),
                    new ScenarioRuleOccuringTileSet.TileSetSample(2, 1100)
                },
                new List<int>() {
                    2
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(2, 2), new ScenarioRuleOccuringItems.OccuringItemRule(3, 2), new ScenarioRuleOccuringItems.OccuringItemRule(1, 2)
                },
                new Rectangle(1652, 151, 149, 149), 1);

            // One fixed tile rule is appended after the builder's rules. No Sort follows it, so it
            // stays last in this scenario's rule list.
            Scenarios[(int)ScenarioType.ScoreDiscardForest].Rules.Add(new ScenarioRuleTile(1, 0, 4, 0));

            // Discard Steppe uses the same samples, pool and item rules as the time version, with
            // a duration argument of 1 and medal values 30000 > 25000 > 20000.
            addScoreAttackDiscardMode(ScenarioType.ScoreDiscardSteppe, 1, 30000, 25000, 20000, TileBoard.EnvironmentType.Steppe,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(7, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(8, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(5, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(6, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(9, 500),
                    new ScenarioRuleOccuringTileSet.TileSetSample(10, 400),
                },
                new List<int>() {
                    2
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(8, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(10, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(9, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(5, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(6, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(7, 2),
                },
                new Rectangle(1802, 151, 149, 149), 1);

            // Discard Village lists four samples, two fewer than the time version, and keeps the
            // same two-item pool {2, 72}. Its icon starts the y = 301 row at x = 902.
            addScoreAttackDiscardMode(ScenarioType.ScoreDiscardVillage, 1, 40000, 30000, 20000, TileBoard.EnvironmentType.Village,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(13, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(14, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(15, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(12, 800),
                },
                new List<int>() {
                    2, 72
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(14, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(12, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(15, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(13, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(16, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(18, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(14, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(12, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(15, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(13, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(16, 72),
                    new ScenarioRuleOccuringItems.OccuringItemRule(18, 72),
                },
                new Rectangle(902, 301, 149, 149)
                , 1);

            // Discard MagicalForest repeats the time version's samples, three-item pool and
            // fifteen rules. Its icon at (1052, 301) sits 150 pixels right of the discard Village
            // icon.
            addScoreAttackDiscardMode(ScenarioType.ScoreDiscardMagicalForest, 1, 50000, 35000, 20000, TileBoard.EnvironmentType.MagicalForest,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(19, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(20, 900),
                    new ScenarioRuleOccuringTileSet.TileSetSample(22, 700),
                    new ScenarioRuleOccuringTileSet.TileSetSample(21, 400),
                    new ScenarioRuleOccuringTileSet.TileSetSample(24, 200),
                },
                new List<int>() {
                    2, 98, 15
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(20, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(24, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(19, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(21, 15),
                    new ScenarioRuleOccuringItems.OccuringItemRule(22, 15),
                },
                new Rectangle(1052, 301, 149, 149)
                , 1);

            // Discard MageTower has two layers, like the time version, but a two-item pool {2,
            // 98}. Each of the five sample values therefore gets one rule for 2 and one for 98,
            // ten rules in all. The duration argument here is 0.
            addScoreAttackDiscardMode(ScenarioType.ScoreDiscardMageTower, 0, 60000, 45000, 30000, TileBoard.EnvironmentType.MageTower,
                new List<ScenarioRuleOccuringTileSet.TileSetSample>() {
                    new ScenarioRuleOccuringTileSet.TileSetSample(28, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(30, 1000),
                    new ScenarioRuleOccuringTileSet.TileSetSample(31, 800),
                    new ScenarioRuleOccuringTileSet.TileSetSample(33, 600),
                    new ScenarioRuleOccuringTileSet.TileSetSample(32, 200),
                },
                new List<int>() {
                    2, 98
                },
                new List<ScenarioRuleOccuringItems.OccuringItemRule>() {
                    new ScenarioRuleOccuringItems.OccuringItemRule(31, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(30, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(33, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(28, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(32, 2),
                    new ScenarioRuleOccuringItems.OccuringItemRule(33, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(31, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(28, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(30, 98),
                    new ScenarioRuleOccuringItems.OccuringItemRule(32, 98),
                },
                new Rectangle(1202, 301, 149, 149)
                , 2);

            // Appends the same seven fixed tile rules as the time Mage Tower, built as separate
            // objects. Edits to either set must be copied by hand to keep the two modes alike.
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 3, 27, 0));
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 10, 37, 0));
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 11, 35, 0));
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 9, 39, 0));

            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 0, 34, 1));
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 1, 36, 1));
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Add(new ScenarioRuleTile(1, 2, 39, 1));

            // Sorted with the same default comparison as the time Mage Tower, so the appended tile
            // rules are regrouped among the builder's rules here too.
            Scenarios[(int)ScenarioType.ScoreDiscardMageTower].Rules.Sort();

        }

        /// <summary>
        /// Creates a discard-attack scenario in the slot for scenarioType, passing DiscardAttack
        /// and 1 where the time builder passes TimeAttack and 0. The initial rules are five
        /// creature rules (third values 0 to 4), the environment, a three-argument board size, a
        /// loop rule and one tile-set rule without a layer argument. The layer loop then adds more
        /// tile-set rules, so with layerCount 1 the list holds two tile-set rules over the same
        /// samples list.
        /// </summary>
        private void addScoreAttackDiscardMode(ScenarioType scenarioType, int duration, int gold, int silver, int bronze, TileBoard.EnvironmentType environment, List<ScenarioRuleOccuringTileSet.TileSetSample> tiles, List<int> occuringItems, List<ScenarioRuleOccuringItems.OccuringItemRule> occuringItemRules, Rectangle buttonIconSource, int layerCount) {

            Scenarios[(int)scenarioType] = new Scenario((int)scenarioType, 1, ScoreModeType.DiscardAttack, duration, 1, buttonIconSource, gold, silver, bronze, new List<ScenarioRule>() {
                new ScenarioRuleCreature(new List<ScenarioRuleCreature.CreatureRule> () {
                    new ScenarioRuleCreature.CreatureRule(0, 1, 0),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 1),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 2),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 3),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 4),
                }),
                new ScenarioRuleEnvironment(1, 1, (int)environment),
                new ScenarioRuleBoardSize(1, 4, 3),
                new ScenarioRuleLoop(1, 1),
                new ScenarioRuleOccuringTileSet(1, tiles)
            });

            // Adds layers 0 through layerCount − 1: layerCount 2 yields layers 0 and 1, and a
            // count of 0 or less adds none.
            for (int i = 0; i < layerCount; i++) {
                Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringTileSet(1, tiles, i));
            }

            // A null item pool adds no item rule at all. If a pool is given but no pairing rules,
            // the overload taking false is used instead. Every call in this class passes both
            // lists, so only the pairing-rule branch runs.
            if (occuringItems != null) {

                if (occuringItemRules != null) {
                    Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringItems(1, occuringItems, occuringItemRules));
                } else {
                    Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringItems(1, occuringItems, false));
                }

            }

        }

        /// <summary>
        /// Works like the discard builder except for the mode, the fifth argument and the missing
        /// layerless tile-set rule. Tile sets come only from the per-layer loop here, so a
        /// layerCount of 0 would leave the scenario with no tile-set rule.
        /// </summary>
        private void addScoreAttackTimeMode(ScenarioType scenarioType, int duration, int gold, int silver, int bronze, TileBoard.EnvironmentType environment, List<ScenarioRuleOccuringTileSet.TileSetSample> tiles, List<int> occuringItems, List<ScenarioRuleOccuringItems.OccuringItemRule> occuringItemRules, Rectangle buttonIconSource, int layerCount) {
            
            Scenarios[(int)scenarioType] = new Scenario((int)scenarioType, 1, ScoreModeType.TimeAttack, duration, 0, buttonIconSource, gold, silver, bronze, new List<ScenarioRule>() {
                new ScenarioRuleCreature(new List<ScenarioRuleCreature.CreatureRule> () {
                    new ScenarioRuleCreature.CreatureRule(0, 1, 0),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 1),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 2),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 3),
                    new ScenarioRuleCreature.CreatureRule(0, 1, 4),
                }),
                new ScenarioRuleEnvironment(1, 1, (int)environment),
                new ScenarioRuleBoardSize(1, 4, 3),
                new ScenarioRuleLoop(1, 1)
            });

            // Adds one tile-set rule per layer index, each given the same samples list object.
            for (int i = 0; i < layerCount; i++) {
                Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringTileSet(1, tiles, i));
            }

            // Null handling matches the discard builder: no rule without a pool, and the overload
            // taking false when no pairing rules are given.
            if (occuringItems != null) {

                if (occuringItemRules != null) {
                    Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringItems(1, occuringItems, occuringItemRules));
                } else {
                    Scenarios[(int)scenarioType].Rules.Add(new ScenarioRuleOccuringItems(1, occuringItems, false));
                }
                
            }

        }

        /// <summary>
        /// Builds the 46-level campaign as one flat rule list in which each rule names the level or
        /// level range it covers. The constructor's second argument, 46, equals the highest level
        /// any rule names. Environment rules split the levels into blocks 1–10, 11–20, 21–30, 31–40
        /// and 41–45 with environment values 1 to 5, and level 46 goes back to value 1. Every level
        /// from 1 to 46 gets exactly one travel item rule and exactly one clue rule.
        /// </summary>
        private void addCampaign() {



            // Board sizes and tile pools are kept in step. In each four-argument board rule, the
            // last two values multiply to the length of that level's pool: 2 × 2 = 4 entries for
            // levels 4–6, 3 × 3 = 9 for levels 7–11 and 46, and 4 × 3 = 12 for levels 12–42.
            // Levels 1 to 3 place tiles directly instead of drawing from a pool: position 0 on
            // levels 1 and 2, and positions 0 and 1 on level 3. Changing a board size without
            // resizing the matching pools breaks this relation.
            ScenarioType type = ScenarioType.Campaign1;

            // Levels 43 to 45 split the board into layers. On levels 43 and 44, each layer's pool
            // comes with a position list of the same length, and the positions it leaves out get
            // fixed ScenarioRuleTile entries carrying that layer's index. For example, level 43
            // layer 0 fills positions 0–9 from ten tiles and fixes 10 and 11, while layer 1 fills
            // 2–11 and fixes 0 and 1. On level 45, positions 3, 6, 7 and 9 of layer 0 get both a
            // fixed tile 38 and a ScenarioRuleItem. In every campaign pairing rule, the first
            // value appears in that level's pool and the second in its item pool, as level 20
            // pairs 11 with items 27 and 28.
            Scenarios[(int)type] = new Scenario((int)type, 46, new List<ScenarioRule>() {

                
                new ScenarioRuleCreature(new List<ScenarioRuleCreature.CreatureRule> () {

                    new ScenarioRuleCreature.CreatureRule(0, 46, 0),
                    new ScenarioRuleCreature.CreatureRule(4, 46, 1),
                    new ScenarioRuleCreature.CreatureRule(21, 46, 2),
                    new ScenarioRuleCreature.CreatureRule(31, 46, 3),
                    new ScenarioRuleCreature.CreatureRule(41, 46, 4),
                    new ScenarioRuleCreature.CreatureRule(45, 45, 5),
                }),
                
                new ScenarioRuleEnvironment(1, 10, 1),
                //EnvironmentRule Params: beginLevel, endLevel, environment

                new ScenarioRuleBoardSize(1,2,1,1),
                new ScenarioRuleBoardSize(3,2,1),
                new ScenarioRuleBoardSize(4,6,2,2),
                new ScenarioRuleBoardSize(7,10,3,3),
                //BoardSizeRule Params beginLevel, endLevel, width, height

                new ScenarioRuleTravelItem(1, 12),
                new ScenarioRuleTravelItem(2, 12),
                new ScenarioRuleTravelItem(3, 12),
                new ScenarioRuleTravelItem(4, 7),
                new ScenarioRuleTravelItem(5, 10),
                new ScenarioRuleTravelItem(6, 14),
                new ScenarioRuleTravelItem(7, 24),
                new ScenarioRuleTravelItem(8, 19),
                new ScenarioRuleTravelItem(9, 20),
                new ScenarioRuleTravelItem(10, 23),
                //TravelItemRule Params: level, travelitemtileidx

                new ScenarioRuleClue(1, new List<int>(){6}),
                new ScenarioRuleClue(2, new List<int>(){6}),
                new ScenarioRuleClue(3, new List<int>(){6}),
                new ScenarioRuleClue(4, new List<int>(){6}),
                new ScenarioRuleClue(5, new List<int>(){7,2,3}),
                new ScenarioRuleClue(6, new List<int>(){10,2,3}),
                new ScenarioRuleClue(7, new List<int>(){14,6,3}),
                new ScenarioRuleClue(8, new List<int>(){12,5,14,24}),
                new ScenarioRuleClue(9, new List<int>(){16,4}),
                new ScenarioRuleClue(10, new List<int>(){20,21,9}),
                //ClueRule Params: level, begincluetileindex
                
                new ScenarioRuleTile(1, 0, 1),
                new ScenarioRuleTile(2, 0, 1),
                new ScenarioRuleTile(3, new List<int>(){0,1}, 1),
                new ScenarioRuleOccuringTiles(4, new List<int>(){1, 2, 2, 2}),
                new ScenarioRuleOccuringTiles(5, new List<int>(){1, 1, 2, 2}),
                new ScenarioRuleOccuringTiles(6, new List<int>(){1, 2, 2, 2}),
                new ScenarioRuleOccuringTiles(7, new List<int>(){1, 1, 1, 1, 1, 2, 2, 2, 2}),
                new ScenarioRuleOccuringTiles(8, new List<int>(){1, 1, 1, 2, 2, 2, 3, 3, 3}),
                new ScenarioRuleOccuringTiles(9, new List<int>(){1, 1, 1, 1, 2, 2, 2, 3, 3}),
                new ScenarioRuleOccuringTiles(10, new List<int>(){1, 1, 1, 2, 2, 2, 3, 3, 4}),
                //OccuringTilesRule Params: level, pool of occurring tiles

                new ScenarioRuleItem(1, 0, 6),
                new ScenarioRuleItem(2, 0, 9),
                new ScenarioRuleOccuringItems(3, new List<int>(){9,6}, false),
                new ScenarioRuleOccuringItems(4, new List<int>(){1,1,1,1}, false),
                new ScenarioRuleOccuringItems(5, new List<int>(){1,1,6,6}, true),

                new ScenarioRuleEnvironment(11, 20, 2),
                new ScenarioRuleBoardSize(11,11, 3,3),
                new ScenarioRuleBoardSize(12,20, 4,3),

                new ScenarioRuleTravelItem(11, 11),
                new ScenarioRuleTravelItem(12, 56),
                new ScenarioRuleTravelItem(13, 60),
                new ScenarioRuleTravelItem(14, 36),
                new ScenarioRuleTravelItem(15, 37),
                new ScenarioRuleTravelItem(16, 40),
                new ScenarioRuleTravelItem(17, 43),
                new ScenarioRuleTravelItem(18, 51),
                new ScenarioRuleTravelItem(19, 50),
                new ScenarioRuleTravelItem(20, 54),

                new ScenarioRuleClue(11, new List<int>(){32,3}),
                new ScenarioRuleClue(12, new List<int>(){25,11,22,30,32}),
                new ScenarioRuleClue(13, new List<int>(){25,57}),
                new ScenarioRuleClue(14, new List<int>(){25,12,24}),
                new ScenarioRuleClue(15, new List<int>(){22,36}),
                new ScenarioRuleClue(16, new List<int>(){12,31,37}),
                new ScenarioRuleClue(17, new List<int>(){22,40,7}),
                new ScenarioRuleClue(18, new List<int>(){33,14,18}),
                new ScenarioRuleClue(19, new List<int>(){5,18}),
                new ScenarioRuleClue(20, new List<int>(){25,18,43,52,27}),

                new ScenarioRuleOccuringTiles(11, new List<int>(){5, 5, 5,7, 7, 7,8, 8, 8}),
                new ScenarioRuleOccuringTiles(12, new List<int>(){10,9,5,5,6,6,6,7,7,8,8,8}),
                new ScenarioRuleOccuringTiles(13, new List<int>(){10,9,5,5,6,6,6,7,7,8,8,8}),
                new ScenarioRuleOccuringTiles(14, new List<int>(){10,9,5,5,6,6,6,7,7,8,8,8}),
                new ScenarioRuleOccuringTiles(15, new List<int>(){10,9,5,5,6,6,6,7,7,8,8,8}),
                
                new ScenarioRuleOccuringTiles(16, new List<int>(){10,9,5,5,6,6,6,7,7,8,8,8}),
                new ScenarioRuleOccuringTiles(17, new List<int>(){10,9,5,6,6,6,6,6,7,7,8,8}),
                
                new ScenarioRuleOccuringTiles(18, new List<int>(){9,9,9,9,9,9,6,6,7,7,8,8}),
                new ScenarioRuleOccuringTiles(19, new List<int>(){9,5,5,6,6,6,7,7,7,8,8,8}),
                new ScenarioRuleOccuringTiles(20, new List<int>(){11,11,9,5,5,6,6,6,7,7,8,8}),
                new ScenarioRuleOccuringItems(20, new List<int>(){27, 28}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(11, 27),
                        new ScenarioRuleOccuringItems.OccuringItemRule(11, 28),
                    }),

                new ScenarioRuleEnvironment(21, 30, 3),
                new ScenarioRuleBoardSize(21, 30, 4,3),

                new ScenarioRuleTravelItem(21, 80),
                new ScenarioRuleTravelItem(22, 72),
                new ScenarioRuleTravelItem(23, 77),
                new ScenarioRuleTravelItem(24, 54),
                new ScenarioRuleTravelItem(25, 68),
                new ScenarioRuleTravelItem(26, 37),
                new ScenarioRuleTravelItem(27, 83),
                new ScenarioRuleTravelItem(28, 43),
                new ScenarioRuleTravelItem(29, 88),
                new ScenarioRuleTravelItem(30, 94),

                new ScenarioRuleClue(21, new List<int>(){70, 18, 11}),
                new ScenarioRuleClue(22, new List<int>(){24, 71}),
                new ScenarioRuleClue(23, new List<int>(){72, 107}),
                new ScenarioRuleClue(24, new List<int>(){50}),
                new ScenarioRuleClue(25, new List<int>(){66, 14}),
                new ScenarioRuleClue(26, new List<int>(){79, 81, 36}),
                new ScenarioRuleClue(27, new List<int>(){69, 57, 68, 37}),
                new ScenarioRuleClue(28, new List<int>(){78}),
                new ScenarioRuleClue(29, new List<int>(){72, 86}),
                new ScenarioRuleClue(30, new List<int>(){89, 88}),

                new ScenarioRuleOccuringTiles(21, new List<int>(){12,12,12,12,12,12,12,12,13,13,13,13}),
                new ScenarioRuleOccuringTiles(22, new List<int>(){12,12,12,12,12,12,13,13,13,14,14,14}),
                new ScenarioRuleOccuringTiles(23, new List<int>(){12,12,12,12,13,13,14,14,14,14,14,14}),
                new ScenarioRuleOccuringTiles(24, new List<int>(){12,12,13,13,13,14,14,14,15,15,15,4}),
                new ScenarioRuleOccuringTiles(25, new List<int>(){12,13,13,13,14,14,14,15,16,16,16,16}),
                new ScenarioRuleOccuringTiles(26, new List<int>(){12,12,13,13,13,14,14,14,16,16,40,17}),
                new ScenarioRuleOccuringTiles(27, new List<int>(){12,12,13,13,13,14,14,15,15,16,16,17}),
                new ScenarioRuleOccuringTiles(28, new List<int>(){12,13,14,15,17,17,17,17,17,17,17,17}),
                new ScenarioRuleOccuringTiles(29, new List<int>(){12,12,13,13,14,14,15,16,16,17,18,18}),
                new ScenarioRuleOccuringTiles(30, new List<int>(){12,12,13,13,14,14,15,18,18,18,18,18}),

                new ScenarioRuleOccuringItems(30, new List<int>(){89, 87, 87}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(18, 89),
                        new ScenarioRuleOccuringItems.OccuringItemRule(18, 87),
                    }),


                new ScenarioRuleEnvironment(31, 40, 4),
                new ScenarioRuleBoardSize(31, 40, 4,3),
                
                new ScenarioRuleTravelItem(31, 98),
                new ScenarioRuleTravelItem(32, 95),
                new ScenarioRuleTravelItem(33, 112),
                new ScenarioRuleTravelItem(34, 118),
                new ScenarioRuleTravelItem(35, 113),
                new ScenarioRuleTravelItem(36, 121),
                new ScenarioRuleTravelItem(37, 117),
                new ScenarioRuleTravelItem(38, 115),
                new ScenarioRuleTravelItem(39, 116),
                new ScenarioRuleTravelItem(40, 125),

                new ScenarioRuleClue(31, new List<int>(){15, 77, 74}),
                new ScenarioRuleClue(32, new List<int>(){22, 36, 20, 74}),
                new ScenarioRuleClue(33, new List<int>(){9, 99}),
                new ScenarioRuleClue(34, new List<int>(){8, 61, 58}),
                new ScenarioRuleClue(35, new List<int>(){9, 112, 118}),
                new ScenarioRuleClue(36, new List<int>(){70, 30}),
                new ScenarioRuleClue(37, new List<int>(){97, 51, 121, 122}),
                new ScenarioRuleClue(38, new List<int>(){9, 112, 52}),
                new ScenarioRuleClue(39, new List<int>(){70, 115, 9, 112, 88}),
                new ScenarioRuleClue(40, new List<int>(){116, 96, 112, 111, 112, 114, 64}),

                new ScenarioRuleOccuringTiles(31, new List<int>(){26,19,19,19,19,19,20,20,21,22,22,22}),
                new ScenarioRuleOccuringTiles(32, new List<int>(){26,19,19,19,19,19,20,20,20,21,22,22}),
                new ScenarioRuleOccuringTiles(33, new List<int>(){26,19,19,19,19,20,20,20,20,21,22,22}),
                new ScenarioRuleOccuringTiles(34, new List<int>(){26,19,19,19,19,20,20,20,21,22,22,22}),
                new ScenarioRuleOccuringTiles(35, new List<int>(){26,19,19,19,19,20,20,20,20,21,22,22}),

                new ScenarioRuleOccuringTiles(36, new List<int>(){26,19,19,19,19,20,20,21,22,22,24,17}),
                new ScenarioRuleOccuringTiles(37, new List<int>(){26,19,19,19,19,20,20,20,21,22,22,24}),
                new ScenarioRuleOccuringTiles(38, new List<int>(){26,19,19,19,19,20,20,21,22,22,22,24}),
                new ScenarioRuleOccuringTiles(39, new List<int>(){26,19,19,19,19,20,20,21,22,22,24,23}),
                new ScenarioRuleOccuringTiles(40, new List<int>(){26,19,19,20,20,21,22,22,24,17,23,27}),

                new ScenarioRuleOccuringItems(36, new List<int>(){113}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(24, 113),
                    }),
                new ScenarioRuleOccuringItems(38, new List<int>(){117}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(24, 117),
                    }),
                new ScenarioRuleOccuringItems(39, new List<int>(){52}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(23, 52),
                    }),
                new ScenarioRuleOccuringItems(40, new List<int>(){52,116}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(23, 52),
                        new ScenarioRuleOccuringItems.OccuringItemRule(20, 116),
                    }),



                new ScenarioRuleEnvironment(41, 45, 5),
                new ScenarioRuleBoardSize(41, 45, 4,3),
                
                new ScenarioRuleTravelItem(41, 72),
                new ScenarioRuleTravelItem(42, 76),
                new ScenarioRuleTravelItem(43, 129),
                new ScenarioRuleTravelItem(44, 148),
                new ScenarioRuleTravelItem(45, 141),
                
                new ScenarioRuleClue(41, new List<int>(){126}),
                new ScenarioRuleClue(42, new List<int>(){7, 74, 64, 71}),
                new ScenarioRuleClue(43, new List<int>(){115, 88, 116, 96, 7, 111}),
                new ScenarioRuleClue(44, new List<int>(){129, 128, 76, 50}),
                new ScenarioRuleClue(45, new List<int>(){130, 114, 131, 64, 129, 116, 132, 135, 138}),
                

                new ScenarioRuleOccuringTiles(41, new List<int>(){39,28,28,28,28,28,28,28,30,30,30,30}),
                new ScenarioRuleOccuringTiles(42, new List<int>(){39,28,28,28,29,29,29,29,30,30,30,30}),
                new ScenarioRuleOccuringTiles(43, new List<int>(){39,30,30,30,30,31,31,31,33,33}, new List<int>{0,1,2,3,4,5,6,7,8,9}, 0), //subset
                new ScenarioRuleTile(43, 10, 37, 0),
                new ScenarioRuleTile(43, 11, 35, 0),

                new ScenarioRuleOccuringTiles(43, new List<int>(){39,28,28,28,28,28,29,29,32,32}, new List<int> {2,3,4,5,6,7,8,9,10,11}, 1),
                new ScenarioRuleTile(43, 0, 34, 1),
                new ScenarioRuleTile(43, 1, 36, 1),

                new ScenarioRuleOccuringTiles(44, new List<int>(){39,28,29,29,30,30,30,31,31,33}, new List<int>{0,1,2,3,4,5,6,7,8,9}, 0), //subset
                new ScenarioRuleTile(44, 10, 37, 0),
                new ScenarioRuleTile(44, 11, 35, 0),

                new ScenarioRuleOccuringTiles(44, new List<int>(){39,28,29,29,29,29,29,32,32,32}, new List<int> {2,3,4,5,6,7,8,9,10,11}, 1),
                new ScenarioRuleTile(44, 0, 34, 1),
                new ScenarioRuleTile(44, 1, 36, 1),

                new ScenarioRuleOccuringTiles(45, new List<int>(){39,32,32,32,29,29}, new List<int>{0,1,2,4,5,8,11}, 0), //subset
                new ScenarioRuleTile(45, 3, 38, 0),
                new ScenarioRuleTile(45, 6, 38, 0),
                new ScenarioRuleTile(45, 7, 38, 0),
                new ScenarioRuleTile(45, 9, 38, 0),
                new ScenarioRuleTile(45, 10, 37, 0),
                new ScenarioRuleTile(45, 11, 35, 0),

                new ScenarioRuleItem(45, 3, 133),
                new ScenarioRuleItem(45, 6, 130),
                new ScenarioRuleItem(45, 7, 140),
                new ScenarioRuleItem(45, 9, 136),

                new ScenarioRuleOccuringTiles(45, new List<int>(){39,28,28,29,29,33,33,33}, new List<int> {2,3,4,5,6,7,8,9}, 1),
                new ScenarioRuleTile(45, 0, 34, 1),
                new ScenarioRuleTile(45, 1, 36, 1),
                new ScenarioRuleTile(45, 10, 37, 1),
                new ScenarioRuleTile(45, 11, 35, 1),

                new ScenarioRuleOccuringTiles(45, new List<int>(){39,28,28,29,29,30,30,30,31,31}, new List<int> {2,3,4,5,6,7,8,9,10,11}, 2),
                new ScenarioRuleTile(45, 0, 34, 2),
                new ScenarioRuleTile(45, 1, 36, 2),

                new ScenarioRuleDarkness(41, 42),
                new ScenarioRuleDarkness(43, 45, new List<int>(){1,2}),
                new ScenarioRuleOccuringItems(43, new List<int>(){113}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(33, 113),
                    }),
                new ScenarioRuleOccuringItems(44, new List<int>(){113}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(33, 113),
                    }),
                new ScenarioRuleOccuringItems(45, new List<int>(){113}, new List<ScenarioRuleOccuringItems.OccuringItemRule>()
                    {
                        new ScenarioRuleOccuringItems.OccuringItemRule(32, 113),
                    }),

                new ScenarioRuleEnvironment(46, 46, 1),
                new ScenarioRuleBoardSize(46, 46, 3,3),
                new ScenarioRuleTravelItem(46, 153),
                new ScenarioRuleOccuringTiles(46, new List<int>(){25,25,25,25,25,25,25,25,25}),
                new ScenarioRuleItem(46, 0, 149),
                new ScenarioRuleClue(46, new List<int>(){153,153,153,153,153,153,153,153,153,153})
            });

        }

    }
}
