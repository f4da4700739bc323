/*
 * Runs the picker for modded and score-mode scenarios. On opening, show() lists modded scenarios
 * first, in list order, then score-mode scenarios sorted by ScoreModeComparer. It then builds
 * AttachedButtons so that each index matches the board at the same position in BoardButtons. A
 * board gets a delete button when it is modded and has a save, or a medal-colored leaderboard
 * button when it is score mode. Every frame, update shows the hovered scenario's description and
 * handles the menu-down shortcut into those attachments. It also polls the leaderboard sync that
 * showLeaderBoardFor starts and switches to the online ending screen once the sync ends. A save is
 * deleted in two steps: clickAttachementDelete remembers the button and asks for confirmation, and
 * deleteSaveGame does the deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.text;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.game.scenario;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class ScoreBoardSelectionManager : BoardSelectionManager
    {
        /// <summary>
        /// Holds the hovered scenario's description; its width is fixed at 800, and update places
        /// it at screen center minus 400, so it sits centered horizontally.
        /// </summary>
        public TextBlock Text;
        /// <summary>
        /// Set while an online leaderboard upload is running; update clears it once syncing stops.
        /// </summary>
        public bool IsWaitingForSync;
        /// <summary>
        /// The scenario TypeIndex that the ending screen reopens with after the sync.
        /// </summary>
        public int WaitingForSyncScenarioId;
        /// <summary>
        /// Remembers which delete button asked for confirmation, since the callback deleteSaveGame
        /// only gets the chosen action.
        /// </summary>
        public ButtonCircle LastClickedAttachementButton;
        public ScoreModeComparer Comparer;

        public ScoreBoardSelectionManager()
        {
            Index = 0;

            Text = new TextBlock(M.Gui.TextParsing, Color.White, 0, 6);
            Text.UseFixedSizeX = true;
            Text.FixedSize = new Vector2(800, 0);

            IsWaitingForSync = false;
            WaitingForSyncScenarioId = 0;
            LastClickedAttachementButton = null;

            Comparer = new ScoreModeComparer();
        }

        /// <summary>
        /// Here id is the scenario's position in M.Game.Scenarios.Scenarios, so every handler goes
        /// from Tag back to that list.
        /// </summary>
        protected override ButtonCircle createBoardButton(int id, string label)
        {
            return new ButtonCircle(new Rectangle(1652, 151, MConstants.ButtonSize - 1, MConstants.ButtonSize - 1), 0.28f, false)
            {
                AltSource = new Rectangle(301, 0, MConstants.ButtonSize - 1, MConstants.ButtonSize - 1),
                Tag = id,
                OnLeftClick = clickBoardButton,
                FontId = (int)FontName.Normal,
                Text = label,

                IsTextShown = false,
                TextOffset = new Vector2(0, 2),

                IconOffset = new Vector2(58f, 57f),
                IsIconShown = true,
                IconTextureId = (int)TextureName.Interface,

                HasEffectHighlight = false,
                IsChangingOnHover = true,
            };
        }
        public override void show()
        {
            if (IsActive == false)
            {
                if (!M.Input.IsMousePrimaryUse)
                {
                    M.Gui.MainMenu.CurrentMenuLine = 1;
                }

                AllButtons.Clear();

                IsActive = true;
                Fade.swapSmart(false);

                //good moddes
                BoardButtons.Clear();
                // Modded scenarios are added first, in list order; they keep a fixed look because
                // IsChangingOnHover is turned off.
                for (int i = 0; i < M.Game.Scenarios.Scenarios.Count; i++)
                {
                    // Add modded boards
                    if (M.Game.Scenarios.Scenarios[i].IsModded)
                    {
                        Scenario scenario = M.Game.Scenarios.Scenarios[i];
                        ButtonCircle b = createBoardButton(i, "");
                        BoardButtons.Add(b);
                        AllButtons.Add(b);

                        b.IsChangingOnHover = false;
                        if (scenario.IsOverwritingIcon)
                        {
                            // A scenario with its own icon stores the negated IconTextureId and
                            // its own source rectangle on the button.
                            b.TextureId = -scenario.IconTextureId;
                            b.Source = scenario.IconTextureSource;
                        }
                        else
                        {
                            b.Source = new Rectangle(1052, 452, MConstants.ButtonSize - 1, MConstants.ButtonSize - 1);
                        }

                        //cross on remaining
                        if (!M.Game.Player.SolvedModdedScenarios.Contains(scenario.Identifier))
                        {
                            // An unsolved modded board shifts its source one button width to the
                            // right; at this point BoardButtons.Last() is b, and this applies to
                            // custom icons too.
                            b.Source = BoardButtons.Last().Source.Value.translateRectangle(new Vector2(MConstants.ButtonSize, 0));
                        }


                        //fetch env for bg
                        for (int j = 0; j < scenario.Rules.Count; j++)
                        {
                            if (scenario.Rules[j].RuleType == ScenarioRule.ScenarioRuleType.Environment)
                            {
                                b.Data = ((ScenarioRuleEnvironment)scenario.Rules[j]).EnvironmentSet.First().Element;
                                break;
                            }
                        }
                    }
                }



                //bad stuffs
                List<ButtonCircle> scoreBoardButtons = new List<ButtonCircle>();
                for (int i = 0; i < M.Game.Scenarios.Scenarios.Count; i++)
                {
                    if (M.Game.Scenarios.Scenarios[i].IsScoreMode &&
                        !M.Game.Scenarios.Scenarios[i].IsModded)
                    {
                        //add
                        Scenario scenario = M.Game.Scenarios.Scenarios[i];
                        // Time-attack data is divided by 1000 with whole-number division, so 90500
                        // shows as "90".
                        int data = scenario.ScoreModeData;
                        if (scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack)
                        {
                            data /= 1000;
                        }
                        int medal = M.Game.Player.Leaderboards.getMedal(scenario.TypeIndex);
                        scoreBoardButtons.Add(createBoardButton(i, UtilFormat.toString(data)));
                        if (medal > 0)
                        {
                            // Medal icons sit in a row 36 pixels apart: medal 1 gives x 97, medal
                            // 2 gives 133, medal 3 gives 169; no medal uses x 205.
                            scoreBoardButtons.Last().IconSource = new Rectangle(97 + (medal - 1) * 36, 398, 35, 35);
                        }
                        else
                        {
                            scoreBoardButtons.Last().IconSource = new Rectangle(205, 398, 35, 35);
                        }

                        scoreBoardButtons.Last().Source = scenario.ButtonIconSource;

                        // No break here, so when a scenario has several environment rules, the
                        // last one sets Data.
                        for (int j = 0; j < scenario.Rules.Count; j++)
                        {
                            if (scenario.Rules[j].RuleType == ScenarioRule.ScenarioRuleType.Environment)
                            {
                                scoreBoardButtons.Last().Data = ((ScenarioRuleEnvironment)scenario.Rules[j]).EnvironmentSet.First().Element;
                            }
                        }
                        // ScoreModeComparer orders these by their position in its fixed list of
                        // score types.
                        scoreBoardButtons.Sort(Comparer);
                    }
                }
                //bad stuffs are sorted
                BoardButtons.AddRange(scoreBoardButtons);
                //all
                AllButtons.AddRange(scoreBoardButtons);



                //to remove saved games
                for (int i = 0; i < AttachedButtons.Length; i++)
                {
                    AttachedButtons[i] = null;
                }
                // A fresh array, one slot per board, where slot i belongs to BoardButtons[i]; a
                // null slot means that board has no attachment.
                AttachedButtons = new ButtonCircle[BoardButtons.Count];
                for (int i = BoardButtons.Count - 1; i >= 0; i--)
                {
                    Scenario scenario = M.Game.Scenarios.Scenarios[BoardButtons[i].Tag];

                    if (scenario.IsModded &&
                        scenario.IsSavingAllowed &&
                        M.Game.GameStateFile.exists(scenario.Identifier))
                    {
                        // A modded scenario with a save gets a delete button; this check comes
                        // first, so such a board gets no leaderboard button even if it is also
                        // score mode.
                        AttachedButtons[i] = createAttachmentButton(5, 1, 0.18f, scenario.TypeIndex, false);
                        // AdditionalTag holds the board position, and deleteSaveGame uses it to
                        // find and clear this slot.
                        AttachedButtons[i].AdditionalTag = i;
                        AttachedButtons[i].Color = Color.White;
                    }
                    else if (scenario.IsScoreMode)
                    {
                        int medal = M.Game.Player.Leaderboards.getMedal(scenario.TypeIndex);
                        // The leaderboard button's tint shows the medal: 1, 2 and 3 get distinct
                        // colors, anything else gets the dark tint.
                        AttachedButtons[i] = createAttachmentButton(2, 0, 0.18f, scenario.TypeIndex, true);
                        AttachedButtons[i].AdditionalTag = i;

                        if (medal == 1)
                        {
                            AttachedButtons[i].Color = new Color(255, 111, 72);
                        }
                        else if (medal == 2)
                        {
                            AttachedButtons[i].Color = new Color(157, 199, 219);
                        }
                        else if (medal == 3)
                        {
                            AttachedButtons[i].Color = new Color(255, 204,66);
                        }
                        else
                        {
                            AttachedButtons[i].Color = new Color(18, 24, 33);

                        }
                    }
                }


                updateNavigationDisplay();
                updateBoardSelectionButtonPositions();
            }
            base.show();
        }

        private ButtonCircle createAttachmentButton(int sourceIndexX, int sourceIndexY, float scale, int scenarioIndex, bool leaderboard)
        {
            // Sprite cells are found from grid indexes: (5,1) gives the source at x 751, y 151,
            // and (2,0) gives x 301, y 0, each 150 by 150.
            ButtonCircle b = new ButtonCircle(new Rectangle(sourceIndexX * 150 + 1, sourceIndexY * 151, 150, 150), scale, false);
            if (leaderboard)
            {
                b.OnLeftClick = clickAttachementLeaderboard;
            }
            else
            {
                b.OnLeftClick = clickAttachementDelete;
            }
            
            b.setDynamicScale(1);
            b.ClickSoundId = 0;
            b.Tag = scenarioIndex;
            b.HasEffectHighlight = false;
            return b;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            // Checked every frame; the ending screen reopens only after the leaderboard reports it
            // has stopped syncing.
            if (IsWaitingForSync)
            {
                if (M.Game.Player.Leaderboards.IsSyncing == false)
                {
                    M.Gui.EndingScreen.reshow(EndingScreenManager.EndingScreenModeType.OnlineSync, WaitingForSyncScenarioId);
                    IsWaitingForSync = false;
                    WaitingForSyncScenarioId = 0;
                }
            }



            Text.CombinedAlpha = Alpha;
            Text.setPosition(M.Screen.ScreenCenter + new Vector2(-400, 200));


            //stuffs
            if (HoveredIndex >= 0 && HoveredIndex < BoardButtons.Count)
            {
                int id = BoardButtons[HoveredIndex].Tag;
                Scenario scenario = M.Game.Scenarios.Scenarios[id];
                
                string msg = scenario.Description;
                if (scenario.IsModded && scenario.IsSavingAllowed)
                {
                    msg += M.Gui.Localization.get(TextFlag.Modding, 0);
                }
                Text.setText(msg);
                if (IsActive && //must be active
                    CurrentMenuLine == 1 &&
                    M.Input.isActive(ActionName.MenuDown))
                {

                    if (scenario.IsScoreMode)
                    {
                        clickAttachementLeaderboard(AttachedButtons[HoveredIndex]);
                    }
                    else if (scenario.IsSavingAllowed)
                    {
                        clickAttachementDelete(AttachedButtons[HoveredIndex]);
                    }
                    M.Sound.play(SoundName.Click);
                }
            }

            Text.update(gameTime);
        }

        protected override void updateBoardButtons(GameTime gameTime)
        {
            // Buttons with IsChangingOnHover, meaning the score-mode ones, swap to the alternate
            // source with the medal icon and a dark tint while hovered or selected.
            for (int i = 0; i < UtilMath.min(M.Params.BoardSelectionItemsShown, BoardButtons.Count); i++)
            {
                ButtonCircle b = BoardButtons[Index + i];
                if (b.IsChangingOnHover &&
                    (b.InputHover.IsActive || b.IsMenuSelected))
                {
                    b.IsAltSourceInUse = true;
                    b.IsIconShown = true;
                    b.Color = new Color(18, 24, 33);
                }
                else
                {
                    b.IsAltSourceInUse = false;
                    b.IsIconShown = false;
                    b.Color = Color.White;
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            if (IsVisible)
            {
                {
                    // The scenario name is drawn 35 pixels above the description block at half
                    // scale, faded with the picker.
                    if (HoveredIndex >= 0 &&
                        HoveredIndex < BoardButtons.Count)
                    {

                        int id = BoardButtons[HoveredIndex].Tag;
                        Scenario scenario = M.Game.Scenarios.Scenarios[id];

                        M.Draw.drawText(FontName.BigText, M.Game.Scenarios.Scenarios[id].Name, Text.Position + new Vector2(0, -35), Util.setAlpha(Color.White, Alpha), 0, Vector2.Zero, new Vector2(0.5f), SpriteEffects.None, 6);

                        Text.draw(gameTime);
                    }
                }
            }

        }

       

        protected override void clickBoardButton(Element sender)
        {
            Scenario scenario = M.Game.Scenarios.Scenarios[sender.Tag];
            int id = scenario.TypeIndex;
            // Shift-clicking a score board opens its leaderboard instead of starting it; both
            // paths then hide the main menu and this picker.
            if (scenario.IsScoreMode &&
                M.Input.isActive(ActionName.Shift))
            {
                showLeaderBoardFor(id, false);
            }
            else
            {
                M.Game.load(scenario.Identifier);
            }
            
            M.Gui.MainMenu.hide(true);
            hide();

        }

        public void showLeaderBoardFor(int scenarioId, bool doHide)
        {
            // With online sync on, a loading screen is shown and the upload starts; the
            // leaderboard is shown later by update, once syncing ends.
            if (M.Opts.SyncLeaderboardsOnline)
            {
                IsWaitingForSync = true;
                WaitingForSyncScenarioId = scenarioId;
                M.Gui.EndingScreen.showLoadingScreen();
                M.Game.Player.Leaderboards.uploadAndRefresh(scenarioId);
            }
            else
            {
                M.Gui.EndingScreen.show(EndingScreenManager.EndingScreenModeType.Leaderboard, scenarioId);
            }

            if (doHide) { 
                M.Gui.MainMenu.hide(true);
                hide();
            }
        }
        public void clickAttachementDelete(Element sender)
        {
            // Tag is the scenario TypeIndex set by createAttachmentButton, and it is range-checked
            // against the scenario list before use.
            if (sender != null &&
                sender.Tag >= 0 &&
                sender.Tag < M.Game.Scenarios.Scenarios.Count)
            {
                Scenario scenario = M.Game.Scenarios.Scenarios[sender.Tag];
                if (scenario.IsSavingAllowed &&
                M.Game.GameStateFile.exists(scenario.Identifier))
                {
                    LastClickedAttachementButton = (ButtonCircle)sender;
                    // Shows a confirmation message with deleteSaveGame as its callback, so the
                    // deletion only happens after the answer.
                    M.Gui.Messages.show(deleteSaveGame, 5);
                }

            }
        }
        public void clickAttachementLeaderboard(Element sender)
        {
            if (sender != null &&
                sender.Tag >= 0 &&
                sender.Tag < M.Game.Scenarios.Scenarios.Count)
            {
                Scenario scenario = M.Game.Scenarios.Scenarios[sender.Tag];
                if (scenario.IsScoreMode)
                {
                    showLeaderBoardFor(scenario.TypeIndex, true);
                }
            }
        }
        public void deleteSaveGame(int action)
        {

            // Only action 1 deletes. The matching attachment slot is then cleared so that board
            // loses its delete button, and the remembered button is released.
            if (action == 1 &&
                LastClickedAttachementButton.Tag >= 0 &&
                LastClickedAttachementButton.Tag < M.Game.Scenarios.Scenarios.Count)
            {
                Scenario scenario = M.Game.Scenarios.Scenarios[LastClickedAttachementButton.Tag];
                M.Game.GameStateFile.delete(M.Game.Scenarios.Scenarios[scenario.TypeIndex].Identifier);
                for (int i = 0; i < AttachedButtons.Length; i++)
                {
                    if (AttachedButtons[i] != null &&
                        AttachedButtons[i].AdditionalTag == LastClickedAttachementButton.AdditionalTag)
                    {
                        AttachedButtons[i] = null;
                        break;
                    }
                }
                LastClickedAttachementButton = null;
            }
        }

        /// <summary>
        /// Orders score buttons by where their Tag appears in SortedTypes; a Tag not in the list
        /// counts as position 0 and sorts with the first type.
        /// </summary>
        public class ScoreModeComparer : IComparer<ButtonCircle>
        {
            public List<ScenarioHandler.ScenarioType> SortedTypes;
            public ScoreModeComparer()
            {
                SortedTypes = new List<ScenarioHandler.ScenarioType>()
                { 
                    ScenarioHandler.ScenarioType.ScoreTimeForest, 
                    ScenarioHandler.ScenarioType.ScoreDiscardForest,
                    
                    ScenarioHandler.ScenarioType.ScoreTimeSteppe,
                    ScenarioHandler.ScenarioType.ScoreDiscardSteppe,

                    ScenarioHandler.ScenarioType.ScoreTimeVillage,
                    ScenarioHandler.ScenarioType.ScoreDiscardVillage,

                    ScenarioHandler.ScenarioType.ScoreTimeMagicalForest,
                    ScenarioHandler.ScenarioType.ScoreDiscardMagicalForest,

                    ScenarioHandler.ScenarioType.ScoreTimeMageTower,
                    ScenarioHandler.ScenarioType.ScoreDiscardMageTower
                };

            }
            /// <summary>
            /// Searches the whole list without stopping early, so if a type value appeared twice,
            /// the last position would count.
            /// </summary>
            public int Compare(ButtonCircle a, ButtonCircle b)
            {
                int aIndex = 0;
                for (int i = 0; i < SortedTypes.Count; i++)
                {
                    if ((int)SortedTypes[i] == a.Tag)
                    {
                        aIndex = i;
                    }
                }
                int bIndex = 0;
                for (int i = 0; i < SortedTypes.Count; i++)
                {
                    if ((int)SortedTypes[i] == b.Tag)
                    {
                        bIndex = i;
                    }
                }

                if (aIndex < bIndex)
                {
                    return -1;
                }
                else if (aIndex > bIndex)
                {
                    return 1;
                }
                else return 0;
            }
        }
    }
}
