/*
 * Holds one game session's persistent data (scenario, board index, score and score-mode counter)
 * and drives board changes, restarts, per-frame timing and travel penalties. Public fields without
 * XmlIgnore are written by XML serialization; prepareBeforeSaving and prepareAfterLoading wrap a
 * save and a load so the board and creature handler can convert their own data. The scenario is
 * not stored but looked up from ScenarioTypeIndex on every access, so changing that index changes
 * every later Scenario read. restart reloads the current board through changeBoard, the same path
 * used to move to another board.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BrushwoodBuddies.lib.managers.gui;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
    public class GameState
    {
        #region members

        /// <summary>
        /// Index into the scenario list, read by Scenario and by the campaign checks; it stays 0
        /// until the constructor or loaded data sets it.
        /// </summary>
        public int ScenarioTypeIndex = 0;
        public int Seed;
        public int BoardIndex;
        public int BoardIndexPlayedMax;
        public TileBoard Board;
        public CreatureHandler Creatures;
        public int TutorialStateFlag;
        public bool ClickedIngredientOnce;
        public int Score;
        /// <summary>
        /// Remaining score-mode budget. In time attack, update counts it down in milliseconds;
        /// notifyTravel subtracts the scenario's travel penalty from it.
        /// </summary>
        public int ScoreModeData;
        public bool ScoreModeTimeStarted;
        /// <summary>
        /// Not saved; holds the previous frame's counter so update can detect whole-second
        /// crossings.
        /// </summary>
        [XmlIgnore]
        public int LastScoreModeData;
        [XmlIgnore]
        public bool IsInBoardStartingMode;
        /// <summary>
        /// The XmlIgnore lists are never restored from a save; both constructors create them empty,
        /// and a score-mode restart clears them.
        /// </summary>
        [XmlIgnore]
        public List<int> CraftedItems;
        [XmlIgnore]
        public List<int> CraftedItemScores;
        [XmlIgnore]
        public bool CampaignHackDestroyedOnce;

        #endregion

        #region getter methods

        [XmlIgnore]
        public Scenario Scenario
        {
            get
            {
                return M.Game.Scenarios.Scenarios[ScenarioTypeIndex];
            }
        }

        #endregion

        #region object management

        /// <summary>
        /// Creates only the two XmlIgnore lists, which loaded data never fills; Board, Creatures
        /// and the saved fields are left to whatever populates the object.
        /// </summary>
        protected GameState()
        {
            CraftedItems = new List<int>();
            CraftedItemScores = new List<int>();
        }

        public GameState(int scenarioTypeIndex)
        {
            #region general members

            // ScenarioTypeIndex must be assigned before ScoreModeData is read from Scenario below,
            // because that property looks the scenario up by this index.
            ScenarioTypeIndex = scenarioTypeIndex;
            Seed = UtilRandom.randomInt();
            Board = new TileBoard();
            Creatures = new CreatureHandler();
            IsInBoardStartingMode = false;

            #endregion

            TutorialStateFlag = 0;
            ClickedIngredientOnce = false;
            Score = 0;
            ScoreModeData = Scenario.ScoreModeData;
            ScoreModeTimeStarted = false;
            CraftedItems = new List<int>();
            CraftedItemScores = new List<int>();
            CampaignHackDestroyedOnce = false;
        }

        public void prepareBeforeSaving()
        {
            Board.prepareBeforeSaving();
            Creatures.prepareBeforeSaving();
        }

        public void prepareAfterLoading()
        {
            Board.prepareAfterLoading();
            Creatures.prepareAfterLoading();
        }

        #endregion

        #region game management

        public void changeBoard(int boardIndex, bool performSave)
        {
            // IsInBoardStartingMode is true only while the board is built and the recipe screen is
            // pointed at the travel item. It is false again before the stats, the save and the
            // demo check.
            CampaignHackDestroyedOnce = false;
            IsInBoardStartingMode = true;
            // The requested index goes through UtilMath.force with 1 and the scenario's
            // MaxBoardCount before it is stored and used to build the board.
            boardIndex = UtilMath.force(boardIndex, 1, Scenario.MaxBoardCount);
            BoardIndex = boardIndex;
            if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                // Only the campaign tracks the furthest board reached; GameEventHandler compares
                // it with BoardIndex on board creation to scroll the board selection.
                BoardIndexPlayedMax = UtilMath.max(BoardIndexPlayedMax, BoardIndex);
            }

            Board.createBoard(boardIndex);

            M.Gui.IngameMenu.RecipesButton.LastDiscoveredItemIndex = -1;

            //have a look into recipe screen
            if (Board.TravelItem >= 0)
            {
                M.Gui.RecipeScreen.selectItem(Board.TravelItem, true, true);
            }
            IsInBoardStartingMode = false;

            if (M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1 && !M.Game.State.Scenario.IsModded)
            {
                // Entering a board counts the boards before it as solved: entering board 5 reports
                // 4 to the Vagabond achievement and the CampaignBoardsSolved stat.
                M.Game.Player.Achievements.notifyState(AchievementManager.AchievementType.Vagabond, BoardIndex - 1, true);
                M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.CampaignBoardsSolved.ToString(), (BoardIndex - 1));
            }

            if (performSave)
            {
                M.Game.save();
            }


            // In demo builds, reaching a board past 10 saves, starts a new game session, shows the
            // main menu and then the demo message. This runs after the optional save above.
            if (M.Params.IsDemo && boardIndex > 10)
            {
                M.Game.save();
                M.Game.startGameSession(0);
                M.Gui.MainMenu.show();
                M.Gui.Messages.show(M.Gui.MainMenu.demoMessage, 7);
            }
        }

        public void restart()
        {
            // Restart counters are raised only for the campaign and for unmodded score-mode
            // scenarios.
            if (ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.LevelRestartedCampaign.ToString(), 1);
            }
            else if (!Scenario.IsModded && Scenario.IsScoreMode)
            {
                M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.LevelRestartedChallenge.ToString(), 1);
            }
            ScoreModeTimeStarted = false;
            M.Gui.EndingScreen.hide();
            // Modded and campaign scenarios rebuild the current board without saving. Score mode
            // also resets the score, the counter and the score slides before the rebuild, and
            // clears the crafted-item lists after it. Any other scenario only hides the ending
            // screen and keeps its board.
            if (Scenario.IsModded)
            {
                changeBoard(BoardIndex, false);
            }
            else if (ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                changeBoard(BoardIndex, false);
            }
            else if (Scenario.IsScoreMode)
            {
                Score = 0;
                ScoreModeData = Scenario.ScoreModeData;
                LastScoreModeData = ScoreModeData;
                M.Gui.ScoreSlides.Slides.Clear();
                changeBoard(BoardIndex, false);
                CraftedItems.Clear();
                CraftedItemScores.Clear();
            }
            CampaignHackDestroyedOnce = false;
        }

        #endregion

        #region update methods

        public void update(GameTime gameTime)
        {
            if (M.Game.Player != null && ScenarioTypeIndex != (int)ScenarioHandler.ScenarioType.MainMenu)
            {
                // The frame's milliseconds are truncated to an int before dividing by 1000f, so a
                // 16.7 ms frame adds 0.016 seconds. No time is counted in the main menu scenario.
                M.Game.Player.TimeIngame += (int)gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0f;
            }

            //score
            if (Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack)
            {
                // The countdown runs only once ScoreModeTimeStarted is set, and it pauses while
                // the board is traveling.
                if (ScoreModeTimeStarted && !Board.IsInTravelingMode)
                {
                    LastScoreModeData = ScoreModeData;
                    ScoreModeData -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // Once the counter is at or below NotMuchTimeLeft, a tick plays once per whole
                    // second: going from 5200 to 4983 changes 5 to 4 in integer seconds and ticks,
                    // while 4983 to 4966 does not.
                    if (ScoreModeData <= M.Params.NotMuchTimeLeft &&
                        (LastScoreModeData / 1000) != (ScoreModeData / 1000))
                    {
                        M.Sound.play(SoundName.Tick);
                    }
                    // The counter is clamped at 0 before the scoring ending screen is shown.
                    if (ScoreModeData <= 0)
                    {
                        ScoreModeData = 0;
                        notifyScoreModeEnd();
                    }
                }
            }

            // Board and creatures update every frame, whatever the scenario or score mode.
            Board.update(gameTime);
            Creatures.update(gameTime);
        }

        #endregion

        #region notification methods

        public void notifyScoreModeEnd()
        {
            M.Gui.EndingScreen.show(EndingScreenManager.EndingScreenModeType.Scoring, M.Game.State.ScenarioTypeIndex);
        }

        public void notifyTravel()
        {
            // Only score mode pays for travel. The penalty is subtracted and the result passed to
            // UtilMath.forceBottom with 0; a slide text announcing the cost appears only if the
            // counter is still above 0.
            if (Scenario.IsScoreMode)
            {
                int dataValue = Scenario.TravelDataPenalty;
                ScoreModeData = UtilMath.forceBottom(ScoreModeData - dataValue, 0);
                if (ScoreModeData > 0)
                {
                    string slideText = "";
                    // The singular or plural label is chosen from the penalty before conversion.
                    // In time attack the value is then shown in whole seconds, so a 10000 ms
                    // penalty replaces "#" with -10.
                    bool isPlural = dataValue != 1;
                    if (Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack)
                    {
                        dataValue = dataValue / 1000;
                        slideText = M.Gui.Localization.get(TextFlag.Labels, isPlural ? 7 : 6)
                                                        .Replace("#", UtilFormat.toString(-dataValue));
                    }
                    else if (Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack)
                    {
                        // Discard attack shows the penalty unconverted, so a penalty of 2 appears
                        // as -2.
                        slideText = M.Gui.Localization.get(TextFlag.Labels, isPlural ? 9 : 8)
                                                        .Replace("#", UtilFormat.toString(-dataValue));
                    }
                    M.Gui.SlideTexts.addSlideText(
                        slideText,
                        Color.White,
                        Color.White,
                        0,
                        3,
                        7,
                        M.Gui.IngameMenu.DiscardButton.Position - new Vector2(0, M.Gui.IngameMenu.DiscardButton.Size.Y / 2.0f),
                        new Vector2(0, -1),
                        5000,
                        new Dynamic(Dynamic.Style.Constant, new float[] { 0.3f, 0 }, new float[] { 0.001f }),
                        new Dynamic(Dynamic.Style.Constant, new float[] { 1, 0 }, new float[] { 0.002f }),
                        new Dynamic(Dynamic.Style.Constant, new float[] { 0.5f, 0.6f, 0.55f }, new float[] { 0.005f, 0.003f, 0.002f }));
                    M.Gui.Clue.ScoreDataPop.reset(true);
                }
            }
        }

        public int score(Recipe recipe, int tileId)
        {
            // The total grows only when the recipe score is positive, but the computed value is
            // returned either way. The two slides show the plain score and the ingredient-count
            // bonus 50 units above the tile's center.
            int score = recipe.getScore();
            if (score > 0)
            {
                Score += score;

                int plainScore = recipe.getPlainScore();
                int countBonus = recipe.getIngredientCountBonus();
                Vector2 pos = M.Map.Board.Tiles.Tiles[tileId].BodilyPart.Center + new Vector2(0, -50);
                M.Gui.ScoreSlides.notify(ScoreSlideManager.PointSlideType.Plain, plainScore, pos);
                M.Gui.ScoreSlides.notify(ScoreSlideManager.PointSlideType.Count, countBonus, pos);
            }
            return score;
        }

        #endregion
    }
}
