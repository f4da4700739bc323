/*
 * Runs the campaign board picker. On first activation, show() reads the save and builds one round
 * button per campaign board. It then picks where the visible window starts and decorates buttons
 * from the campaign scenario's travel-item and environment rules. Each frame, updateBoardButtons
 * swaps between number and icon on the visible buttons, and draw writes the board name under a
 * hovered or menu-selected unlocked button. clickBoardButton loads the campaign and switches to
 * the chosen board. The save is read again in show, clickBoardButton and loadPlayedMax, so each of
 * them sees the state on disk at that moment.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.gui;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.game.scenario;
using System.Dynamic;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class CampaignBoardSelectionManager : BoardSelectionManager
    {
        /// <summary>
        /// Set once show has built the buttons, so later openings keep the previous scroll Index
        /// instead of jumping back near the furthest board.
        /// </summary>
        public bool WasShownOnce;
        /// <summary>
        /// Scroll start asked for by other code; -1 means no request, and show uses it once and
        /// then resets it to -1.
        /// </summary>
        public int RequestedIndex;
        /// <summary>
        /// Highest board reached according to the save, refreshed on each show; draw compares
        /// button tags against it, so names appear only for reached boards.
        /// </summary>
        public int PlayedMax;

        public CampaignBoardSelectionManager()
        {
            WasShownOnce = false;
            RequestedIndex = -1;
            PlayedMax = 1;
        }

        /// <summary>
        /// Buttons start with the number hidden and the icon shown; the id is the 1-based board
        /// number, and clickBoardButton and draw compare it with save values.
        /// </summary>
        protected override ButtonCircle createBoardButton(int id, string label)
        {
            return new ButtonCircle( new Rectangle(301, 0, MConstants.ButtonSize - 1, MConstants.ButtonSize - 1), 0.28f, false)
            {
                AltSource = new Rectangle(1502, 151, MConstants.ButtonSize - 1, MConstants.ButtonSize - 1),
                Tag = id,
                OnLeftClick = clickBoardButton,
                FontId = (int)FontName.Normal,
                Text = UtilFormat.toString(id),

                IsTextShown = false,
                TextOffset = new Vector2(0, 2),

                IconOffset = new Vector2(50f),
                IsIconShown = true,
                Color = Color.White,
            };
        }

        public override void show()
        {
            // Guarding on IsActive rebuilds the buttons only when the picker opens, not on
            // repeated show calls while it is already open.
            if (IsActive == false)
            {
                loadPlayedMax();

                AllButtons.Clear();
                int campaignIndex = 1;
                // With no save, campaignIndex stays 1, so only board 1 counts as reached.
                GameState state = M.Game.tempLoadSaveGame();
                if (state != null)
                {
                    campaignIndex = state.BoardIndexPlayedMax;
                }


                BoardButtons.Clear();
                IsActive = true;
                Fade.swapSmart(false);
                Scenario scenario = M.Game.Scenarios.Scenarios[(int)ScenarioHandler.ScenarioType.Campaign1];

                // Choosing the scroll start: for example, with campaignIndex 7 and 5 items shown,
                // a first opening starts at 7 - 5 = 2, clamped to 0..MaxBoardCount-1.
                if (RequestedIndex >= 0)
                {
                    Index = UtilMath.force(RequestedIndex, 0, scenario.MaxBoardCount - 1);
                    RequestedIndex = -1;
                }
                else if (!WasShownOnce)
                {
                    Index = UtilMath.force(campaignIndex - M.Params.BoardSelectionItemsShown, 0, scenario.MaxBoardCount - 1);
                }
                else
                {
                    Index = UtilMath.force(Index, 0, scenario.MaxBoardCount - 1);
                }

                if (!M.Input.IsMousePrimaryUse)
                {
                    // For keyboard or pad users, the cursor is placed on the furthest board
                    // (campaignIndex 7 gives pointer 6), and never below 0.
                    CurrentMenuPointer = UtilMath.forceBottom(campaignIndex - 1, 0);
                }
                // Button i holds board number i + 1, so the 1-based board numbers in rules map to
                // BoardButtons[j - 1].
                for (int i = 0; i < scenario.MaxBoardCount; i++)
                {
                    BoardButtons.Add(createBoardButton(i + 1, UtilFormat.toString(i + 1)));
                    AllButtons.Add(BoardButtons.Last());
                }

                updateNavigationDisplay();
                updateBoardSelectionButtonPositions();

                //scenario stuffs
                for (int i = 0; i < scenario.Rules.Count; i++)
                {
                    if (scenario.Rules[i].RuleType == ScenarioRule.ScenarioRuleType.TravelItem)
                    {
                        // Rule bounds are 1-based board numbers, and the check below skips any
                        // that fall outside the created buttons.
                        for (int j = scenario.Rules[i].AffectedBoardIndexMin; j <= scenario.Rules[i].AffectedBoardIndexMax; j++)
                        {
                            if (j - 1 >= 0 &&
                            j - 1 < BoardButtons.Count)
                            {

                                // Boards up to the furthest played one show the rule's item icon;
                                // later ones use the alternate locked look with no icon.
                                bool displayItem = j <= campaignIndex;

                                // Only the first entry in the rule's item set is used as the icon.
                                int currentItemId = ((ScenarioRuleTravelItem)scenario.Rules[i]).ItemSet.First().Element;

                                ButtonCircle button = BoardButtons[j - 1];
                                if (displayItem)
                                {
                                    button.IconTextureId = M.Game.Items.ItemsByType[currentItemId].getTextureId();
                                    button.IconSource = M.Game.Items.ItemsByType[currentItemId].getSource();
                                    button.IsIconShown = true;
                                    button.IsAltSourceInUse = false;
                                    button.IconTextureId = (int)TextureName.Items;
                                    // AdditionalTag 1 marks a button with a shown item icon, and
                                    // updateBoardButtons treats these buttons differently.
                                    button.AdditionalTag = 1;
                                }
                                else
                                {
                                    button.IsIconShown = false;
                                    button.IsAltSourceInUse = true;
                                    button.IconTextureId = (int)TextureName.Interface;
                                    button.AdditionalTag = 0;
                                }

                            }
                        }
                    }
                    else if (scenario.Rules[i].RuleType == ScenarioRule.ScenarioRuleType.Environment)
                    {
                        for (int j = scenario.Rules[i].AffectedBoardIndexMin; j <= scenario.Rules[i].AffectedBoardIndexMax; j++)
                        {
                            if (j - 1 >= 0 &&
                            j - 1 < BoardButtons.Count)
                            {
                                // Data holds the board's environment, which updateBoardButtons
                                // passes to getBoardButtonColor.
                                BoardButtons[j - 1].Data = ((ScenarioRuleEnvironment)scenario.Rules[i]).EnvironmentSet.First().Element;
                            }
                        }
                    }
                }
                //tag 1  = active board
                //tag 0 is not played yed
                WasShownOnce = true;
            }
            base.show();
        }

        protected override void updateBoardButtons(GameTime gameTime)
        {
            // Only the visible window starting at Index is touched; for example, with 20 boards,
            // Index 18 and 5 shown, the loop runs 2 times.
            for (int i = 0; i < UtilMath.min(M.Params.BoardSelectionItemsShown, BoardButtons.Count - Index); i++)
            {
                ButtonCircle b = BoardButtons[Index + i];

                // A board with an item icon shows its number instead of the icon while hovered or
                // selected, and takes its tint from its environment.
                if (b.AdditionalTag == 1)
                {

                    b.Color = getBoardButtonColor(b.Data);
                    if (b.InputHover.IsActive || b.IsMenuSelected)
                    {
                        b.IsTextShown = true;
                        b.IsIconShown = false;
                    }
                    else
                    {
                        b.IsTextShown = false;
                        b.IsIconShown = true;
                    }
                }
                else if (b.InputHover.IsActive || b.IsMenuSelected)
                {

                    // A board without an item icon drops the locked look and shows its number on a
                    // dark tint while hovered or selected.
                    b.IsTextShown = true;
                    b.IsAltSourceInUse = false;
                    b.Color = new Color(18, 24, 33);
                }
                else
                {
                    b.IsTextShown = false;
                    b.IsAltSourceInUse = true;
                    b.Color = Color.White;
                }
            }
        }


        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);


            // Goes over the same visible window as updateBoardButtons and stops at the end of the
            // list.
            for (int i = Index; i >= 0 && i < UtilMath.min(Index + M.Params.BoardSelectionItemsShown, BoardButtons.Count); i++)
            {
                ButtonCircle b = BoardButtons[i];
                if (b.InputHover.IsActive ||
                    b.IsMenuSelected)
                {
                    // Names are only drawn for boards the player has reached; tag 3 reads campaign
                    // name entry 2, because localization is 0-based.
                    if (b.Tag <= PlayedMax)
                    {
                        M.Draw.drawTextCentered(
                        FontName.Normal,
                        M.Gui.Localization.get(TextFlag.CampaignNames, b.Tag - 1),
                        b.Position + new Vector2(0, 30),
                        new Color(255, 255, 255, (int)b.Color.A),
                        -0.015f * UtilMath.Rotation360,
                        Vector2.One,
                        SpriteEffects.None,
                        7, 2,
                        new Color(15, 20, 27, (int)b.Color.A)
                    );
                    }
                }
            }
        }

        protected override void clickBoardButton(Element sender)
        {
            // In demo mode, boards above 10 show a message instead of loading.
            if (M.Params.IsDemo && sender.Tag > 10)
            {
                M.Gui.Messages.show(M.Gui.MainMenu.demoMessage, 6);
                return;
            }

            int campaignIndex = 1;
            int campaignPlayedMax = 1;
            GameState state = M.Game.tempLoadSaveGame();
            if (state != null)
            {
                campaignIndex = state.BoardIndex;
                campaignPlayedMax = state.BoardIndexPlayedMax;
            }

            // The save is read again here, so the gate follows the saved progress; Alpha == 1
            // ignores clicks while the picker is still fading.
            if (sender.Tag <= campaignPlayedMax && Alpha == 1)
            {
                M.Game.load(M.Game.Scenarios.Scenarios[(int)ScenarioHandler.ScenarioType.Campaign1].Identifier);
                // The campaign loads on its saved current board, so the board only changes when a
                // different one was clicked.
                if (sender.Tag != campaignIndex)
                {
                    M.Game.State.changeBoard(sender.Tag, true);
                }
                M.Gui.MainMenu.hide(true);
                hide();
            }
        }

        /// <summary>
        /// Falls back to 1 with no save, so draw shows only the first board's name.
        /// </summary>
        private void loadPlayedMax()
        {
            GameState state = M.Game.tempLoadSaveGame();
            if (state != null)
            {
                PlayedMax = state.BoardIndexPlayedMax;
            }
            else
            {
                PlayedMax = 1;
            }
        }

    }
}
