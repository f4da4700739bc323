/*
 * Routes each game event to the state, map, GUI, sound and Steam subsystems through one switch, so
 * a single notify call reaches every listener for that event type. Both public overloads feed
 * processGameEvent, which carries a float payload that each case casts to the int it needs, such
 * as a tile ID, a board-creation argument or an item index. Some cases call processGameEvent again
 * with ItemAppears, and every pass, nested or not, ends by forwarding the event to the hints GUI.
 * Event types without a case, such as BoardTravel, only reach that hints call.
 */
namespace BrushwoodBuddies.lib.managers.game
{
    public class GameEventHandler
    {
        public GameEventHandler()
        {
        }



        #region notify methods

        /// <summary>
        /// For events without data; any case that casts data to a tile index would read index 0
        /// here.
        /// </summary>
        public void notifyBaseEvent(GameEventType gameEventType)
        {
            processGameEvent(gameEventType, 0);
        }

        public void notifyBaseEvent(GameEventType gameEventType, float data)
        {
            processGameEvent(gameEventType, data);
        }

        /// <summary>
        /// Every case that reads data truncates it with an int cast, so a payload of 3.7 addresses
        /// tile 3.
        /// </summary>
        private void processGameEvent(GameEventType gameEventType, float data)
        {
            switch (gameEventType)
            {
                case GameEventType.SessionStart:
                    M.Game.State.Creatures.notifySessionStart();
                    M.Gui.notifySessionStart();
                    M.Game.State.Scenario.notifyStart();
                    break;
                case GameEventType.SessionEnd:
                    M.Game.State.Creatures.notifySessionEnd();
                    M.Gui.notifySessionEnd();
                    break;
                case GameEventType.SessionWon:
                    M.Game.State.Scenario.notifyWon();
                    break;
                case GameEventType.SessionNew:
                    M.Game.State.Scenario.notifyNew();
                    // The flag is raised only for this one discovery pass and lowered right after,
                    // so later discoverAvailableItems calls, like the one on BoardCreation, run
                    // with it false.
                    M.Game.State.Board.IsBlockDiscoveryParticles = true;
                    M.Game.State.Board.discoverAvailableItems();
                    M.Game.State.Board.IsBlockDiscoveryParticles = false;
                    break;
                case GameEventType.BoardCreation:
                    M.Map.notifyBoardCreation();
                    // Creature state setup is skipped while the game is loading; the map creatures
                    // are still recreated in both cases, after this step.
                    if (!M.Game.IsLoading)
                    {
                        M.Game.State.Creatures.notifyBoardCreation((int)data);
                    }
                    M.Map.Creatures.recreate();
                    M.Gui.notifyBoardCreation();
                    M.Gui.Clue.notifyBoardStart();
                    M.Gui.IngameMenu.notifyBoardStart();

                    M.Sound.play(SoundName.Wind);
                    M.Sound.refreshAmbient();

                    M.Game.State.Board.discoverAvailableItems();


                    // Campaign only: when the new board is the furthest one reached, the board
                    // selection is asked to scroll so it trails that maximum by
                    // BoardSelectionItemsShown entries. Example: played max 12 on board 12 with 5
                    // items shown gives 7; a selection at 3 gets RequestedIndex 7, while a
                    // selection at 7 or beyond is left alone.
                    if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
                    {
                        int overscrollIndex = M.Game.State.BoardIndexPlayedMax;
                        int boardIndex = M.Game.State.BoardIndex;
                        if (overscrollIndex == boardIndex)
                        {
                            overscrollIndex -= M.Params.BoardSelectionItemsShown;
                            int currentSelectionIndex = M.Gui.MainMenu.CampaignBoardSelection.Index;
                            if ((overscrollIndex - currentSelectionIndex) > 0)
                            {
                                M.Gui.MainMenu.CampaignBoardSelection.RequestedIndex = overscrollIndex;
                            }
                        }
                    }



                    break;
                case GameEventType.BoardSolved:
                    M.Gui.Clue.notifyBoardEnd();
                    M.Gui.IngameMenu.notifyBoardEnd();
                    break;
                case GameEventType.TileItemChange:
                    M.Game.State.Board.refreshBoardState();
                    // Re-enters the switch with the same item index, so the ItemAppears logic also
                    // runs, and the hints GUI is notified twice: once with ItemAppears, once with
                    // TileItemChange.
                    processGameEvent(GameEventType.ItemAppears, data);
                    // Unlocks the achievement when the available items include Birth together with
                    // Dearth or Rebirth; the whole list is scanned, so their order does not
                    // matter, and modded scenarios never unlock it.
                    if (M.Steam.IsActive &&
                        !M.Game.State.Scenario.IsModded)
                    {
                        bool hasBirth = false;
                        bool hasDearth = false;
                        foreach (int i in M.Game.State.Board.AvailableItems)
                        {
                            if (i == (int)ItemHandler.ItemType.Birth)
                            {
                                hasBirth = true;
                            }
                            else if (i == (int)ItemHandler.ItemType.Dearth ||
                                     i == (int)ItemHandler.ItemType.Rebirth)
                            {
                                hasDearth = true;
                            }
                        }
                        if (hasBirth &&
                            hasDearth)
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_THRILLERNIGHT.ToString());
                        }
                    }
                    break;
                case GameEventType.TileSelectionStateChange:
                    // data is the tile ID and indexes both the board state and the map tile list.
                    // Board state is updated and refreshed before the tile visual and the craft
                    // and discard buttons react to the selection.
                    M.Game.State.Board.notifyTileSelectionStateChange((int)data);
                    M.Game.State.Board.refreshBoardState();
                    M.Map.Board.Tiles.Tiles[(int)data].Vis.notifySelectionChange();
                    M.Gui.IngameMenu.CraftButton.notifySelectionChange();
                    M.Gui.IngameMenu.DiscardButton.notifySelectionChange();
                    break;
                case GameEventType.TileSelectionStateChangeAll:
                    // Only the tile visuals are refreshed here; board state and the menu buttons
                    // are not notified.
                    foreach (agent.tiles.AgentTile atile in M.Map.Board.Tiles.Tiles)
                    {
                        atile.Vis.notifySelectionChange();
                    }
                    break;
                case GameEventType.TileHighlightStateChange:
                    M.Map.Board.Tiles.Tiles[(int)data].Vis.notifyHighlightChange();
                    break;
                case GameEventType.TileInvalidSelectionStateChange:
                    // Same order as a selection change (store validity, refresh the board, update
                    // the tile visual), but the menu buttons are not touched.
                    M.Game.State.Board.notifyTileSelectionValidityChange((int)data);
                    M.Game.State.Board.refreshBoardState();
                    M.Map.Board.Tiles.Tiles[(int)data].Vis.notifyInvalidSelectionChange();
                    break;
                case GameEventType.Discarding:
                    M.Game.State.Creatures.notifyDiscarding((int)data);
                    break;
                case GameEventType.Crafting:
                    M.Game.State.Creatures.notifyCrafting((int)data);
                    // data goes on unchanged to the ItemAppears pass, which treats it as an item
                    // index, so hints again receive two events.
                    processGameEvent(GameEventType.ItemAppears, data);
                    break;
                case GameEventType.TileLayerChange:
                    M.Game.State.Board.notifyTileLayerChange();
                    M.Game.State.Creatures.notifyTileLayerChange();
                    break;
                case GameEventType.ItemAppears:
                    // The player's item-appearance record is updated in every modded scenario, and
                    // in unmodded ones only outside score mode and outside the main menu scenario.
                    if (M.Game.State.Scenario.IsModded ||
                        (!M.Game.State.Scenario.IsModded &&
                        !M.Game.State.Scenario.IsScoreMode &&
                        M.Game.State.Scenario.TypeIndex != (int)ScenarioHandler.ScenarioType.MainMenu))
                    {
                        M.Game.Player.notifyItemAppearance((int)data,true);
                    }
                    if (M.Steam.IsActive &&
                        !M.Game.State.Scenario.IsModded)
                    {
                        // Both rabbit achievements are skipped when Steam is inactive or the
                        // scenario is modded.
                        if ((int)data == (int)ItemHandler.ItemType.Rabbit)
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_CUTERABBIT.ToString());
                        }
                        else if ((int)data == (int)ItemHandler.ItemType.DeadRabbit)
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_DEADRABBIT.ToString());
                        }
                    }
                    break;
                case GameEventType.ClosedRecipesScreen:
                    M.Gui.setTravelBubbleShaking(true);
                    break;
            }
            // Runs after every case, including the nested ItemAppears passes, so the hints GUI
            // sees each event type that was processed.
            M.Gui.Hints.notifyEvent(gameEventType, data);
        }

        #endregion

        #region embedded types

        /// <summary>
        /// Explicit values fix each member's number; BoardTravel has no case in processGameEvent.
        /// </summary>
        public enum GameEventType
        {
            SessionStart = 0,
            SessionEnd = 1,
            SessionWon = 2,
            SessionNew = 3,
            BoardCreation = 4,
            BoardSolved = 5,
            BoardTravel = 6,
            TileItemChange = 7,
            TileSelectionStateChange = 8,
            TileSelectionStateChangeAll = 9,
            TileHighlightStateChange = 10,
            TileInvalidSelectionStateChange = 11,
            Discarding = 12,
            Crafting = 13,
            TileLayerChange = 14,
            ItemAppears = 15,
            ClosedRecipesScreen = 16
        }

        #endregion
    }
}
