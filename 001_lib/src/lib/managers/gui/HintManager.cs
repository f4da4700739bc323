/*
 * Builds the tutorial hints for Campaign1 boards and advances the tutorial state flag that gates
 * them. notifyBoardCreation resets the state to 0 and fills Hints according to the board index.
 * notifyEvent moves the state on boards 5 and 6. update and draw pass through to every hint in
 * list order. The state lives in the game state and is the same flag each Hint compares with its
 * ValidState.
 */
using LORDELOR.common;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class HintManager
    {
        public enum HintDockType
        {
            Item,
            ButtonCraft,
            ButtonDiscard,
            TileTypeAndItem,
            ButtonDiscardAndTileType,
            TravelBubble,
            ButtonRecipeScreen,
            ButtonRecipeIngredients,
            ButtonRecipeMatrixItem
        }

        /// <summary>
        /// Shared with Hint.TutorialState, so writing here changes which state-bound hints show.
        /// </summary>
        public int State { get { return M.Game.State.TutorialStateFlag; } set { M.Game.State.TutorialStateFlag = value; } }
        
        public List<Hint> Hints;

        public HintManager()
        {
            Hints = new List<Hint>();
        }

        public void notifyBoardCreation()
        {
            Hints.Clear();
            // Reset before the hints are added, so state-bound hints start from step 0.
            State = 0;

            // Other scenario types, and board indices without a case below, get an empty list.
            if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                int boardI = M.Game.State.BoardIndex;

                // In each Hint, the first argument picks the gamepad icon column, and a last
                // argument of -1 shows the hint in any state.
                if (boardI == 1)
                {
                    // hint for craft
                    Hints.Add(new Hint(0, HintDockType.Item, 6, true, -1));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 6 }, true, -1));
                }
                else if (boardI == 2)
                {
                    // hint for discard
                    Hints.Add(new Hint(0, HintDockType.Item, 9, false, -1));
                    Hints.Add(new Hint(2, HintDockType.ButtonDiscard, new List<int> { 9 }, true, -1));
                    Hints.Add(new Hint(0, HintDockType.Item, 6, true, -1));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 6 }, true, -1));
                }
                else if (boardI == 3)
                {
                    // hind for human beeing's die, bubble
                    Hints.Add(new Hint(0, HintDockType.Item, 9, false, -1));
                    Hints.Add(new Hint(2, HintDockType.ButtonDiscard, new List<int> { 9 }, true, -1));
                    Hints.Add(new Hint(0, HintDockType.Item, 6, true, -1));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 6 }, true, -1));
                }
                else if (boardI == 4)
                {
                    // hint for watered land, bubble
                    Hints.Add(new Hint(0, HintDockType.TileTypeAndItem, new List<int> { 1, 1 }, true, -1));
                    Hints.Add(new Hint(2, HintDockType.ButtonDiscardAndTileType, new List<int> { 1, 1 }, true, -1));
                    Hints.Add(new Hint(0, HintDockType.Item, 6, true, -1));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 6 }, true, -1));
                }
                else if (boardI == 5)
                {
                    // hint for learning crafting
                    Hints.Add(new Hint(3, HintDockType.TravelBubble, 0));
                    Hints.Add(new Hint(0, HintDockType.Item, 6, false, 1));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 6 }, false, 1));
                    Hints.Add(new Hint(0, HintDockType.Item, 1, false, 2));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 1 }, false, 2));
                    Hints.Add(new Hint(0, HintDockType.Item, 1, false, 3));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 1 }, false, 3));
                    Hints.Add(new Hint(0, HintDockType.Item, new List<int> { 2, 3 }, false, 4));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 2, 3 }, false, 4));
                    Hints.Add(new Hint(0, HintDockType.Item, new List<int> { 7, 4 }, false, 5));
                    Hints.Add(new Hint(1, HintDockType.ButtonCraft, new List<int> { 7, 4 }, false, 5));
                }
                else if (boardI == 6)
                {
                    // hint for crafting and recipe screen
                    Hints.Add(new Hint(3, HintDockType.ButtonRecipeScreen, 0));
                }

                // Placed after the if-chain so that board 5 also gets the two recipe-screen
                // markers, both bound to state 0.
                if (boardI == 5)
                {
                    // hints for recipe screen
                    Hints.Add(new Hint(0, HintDockType.ButtonRecipeMatrixItem, new List<int> { 10 }, false, 0));
                    Hints.Add(new Hint(0, HintDockType.ButtonRecipeIngredients, 0));
                }
            }
        }

        public void notifyEvent(GameEventHandler.GameEventType e, float data)
        {
            // horrible spee, but ok for this!
            int boardI = M.Game.State.BoardIndex;

            if (boardI == 5)
            {
                // Closing the recipe screen leaves state 0, which hides every state-0 hint on this
                // board.
                if (State == 0 && e == GameEventHandler.GameEventType.ClosedRecipesScreen)
                {
                    State = 1;
                }
                else if (State >= 1 && State <= 4)
                {
                    // ugly detail checking..
                    List<int> items = M.Game.State.Board.AvailableItems;
                    // On any event while in states 1 to 4, the state is recomputed from the
                    // board's available items, checking the furthest step first. Items {2,7} give
                    // 3 whatever the previous state was. Items containing 7 and 4 give 5, and from
                    // then on this branch no longer runs.
                    if (items.Contains(7) && items.Contains(4))
                    {
                        State = 5;
                    }
                    else if (items.Contains(2) && items.Contains(3) && items.Contains(7))
                    {
                        State = 4;
                    }
                    else if (items.Contains(2) && items.Contains(7))
                    {
                        State = 3;
                    }
                    else if (items.Contains(7))
                    {
                        State = 2;
                    }
                }
            }
            else if (boardI == 6)
            {
                // Board 6 has a single state-0 hint, which disappears once the recipe screen is
                // closed.
                if (State == 0 && e == GameEventHandler.GameEventType.ClosedRecipesScreen)
                {
                    State = 1;
                }
            }
        }

        public void update(GameTime gameTime)
        {
            // Hints are updated in list order.
            for (int i = 0; i < Hints.Count; i++)
            {
                Hints[i].update(gameTime);
            }
        }

        public void draw(GameTime gameTime)
        {
            foreach (Hint h in Hints)
            {
                h.draw(gameTime);
            }
        }
    }
}
