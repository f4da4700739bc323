/*
 * Turns raw keyboard, gamepad and mouse input into the game's named actions and applies them each
 * tick. registerGameDependentInputs binds every ActionName to its keys, buttons, stick ranges and
 * mouse events in one registerInputs call. The base class then calls handleInput every update, and
 * it dispatches the active actions to the shared managers reached through M. Discarding items
 * needs repeated presses: DiscardsTriggered and DiscardTimer carry the press count and the
 * remaining window from tick to tick. Several physical inputs are bound to more than one action,
 * so the checks in handleInput and inputSessionActions decide which meaning applies in the current
 * GUI state.
 */
using LORDELOR.managers;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using LORDELOR.managers.input;

namespace BrushwoodBuddies.lib.managers
{
    /// <summary>
    /// Game-specific input manager: owns the discard press counter and timer and the block flags
    /// for each BlockIndexType.
    /// </summary>
    public class InputManagerImpl : InputManager
    {
        /// <summary>
        /// Each value gets one flag in GlobalBlocks, so adding a value here grows that array on its
        /// own.
        /// </summary>
        public enum BlockIndexType
        {
            Ingame,
            MainMenu
        }

        /// <summary>
        /// Cached once so the constructor and other callers don't call Enum.GetValues again.
        /// </summary>
        public static BlockIndexType[] BlockIndexTypes = (BlockIndexType[])Enum.GetValues(typeof(BlockIndexType));

        /// <summary>
        /// Discard presses counted inside the current time window; only the timer running out
        /// clears it back to zero.
        /// </summary>
        public int DiscardsTriggered;
        /// <summary>
        /// Milliseconds left in the discard window; each accepted discard press sets it to the full
        /// window, and inputSessionActions counts it down.
        /// </summary>
        public int DiscardTimer;
        /// <summary>
        /// True only in the tick where a discard press was handled, because handleInput clears it
        /// before anything else runs.
        /// </summary>
        public bool DiscardTriggeredThisTick;

        /// <summary>
        /// Fraction of the discard window still left, from 1 right after a press down to 0. For
        /// example, with a 500 ms window and 250 ms left it gives 0.5.
        /// </summary>
        public float DiscardTimeFactor { get { return ((float)DiscardTimer / M.Opts.DiscardKeyPressTimeWindowMs); } }

        public InputManagerImpl()
        {
            DiscardsTriggered = 0;
            DiscardTimer = 0;
            DiscardTriggeredThisTick = false;

            // One flag per BlockIndexType, so with Ingame and MainMenu the array has two entries.
            GlobalBlocks = new bool[InputManagerImpl.BlockIndexTypes.Length];
        }


        /// <summary>
        /// Gives the base class the names of all ActionName values.
        /// </summary>
        protected override string[] getActionNames()
        {
            return Enum.GetNames(typeof(ActionName));
        }

        /// <summary>
        /// Builds every binding in order: keyboard, gamepad and mouse slots, then an optional
        /// modifier. Escape is bound to Exit, MenuBack and UnselectAll, the arrow keys to both menu
        /// and debug moves, Back to RecipeBrowseBack and Discard, gamepad Y to RecipesScreen and
        /// RecipeBrowseBack, and gamepad B to MenuBack and Discard.
        /// </summary>
        public override void registerGameDependentInputs()
        {
            // game session inputs
            List<PlayerInput> list = new List<PlayerInput>();
            list.Add(new PlayerInput(ActionName.Exit, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Escape), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, Microsoft.Xna.Framework.Input.Buttons.Start), null, null, null));
            list.Add(new PlayerInput(ActionName.Debug, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.F9), null, null, null, null));
            // HideCursor, Shift and ShowTutorialFull are the only bindings created with
            // DoesNotUsePressLock; every other binding uses the press lock.
            list.Add(new PlayerInput(ActionName.HideCursor, 0, new InputKeyboard(PlayerInput.UsePressLock.DoesNotUsePressLock, Keys.LeftAlt), null, null, null, null));
            list.Add(new PlayerInput(ActionName.RefreshWindow, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.F10), null, null, null, null));
            list.Add(new PlayerInput(ActionName.MuteMusic, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.M), null, null, null, null));
            list.Add(new PlayerInput(ActionName.RecipesScreen, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.F1), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, Microsoft.Xna.Framework.Input.Buttons.Y), null, null, null));
            list.Add(new PlayerInput(ActionName.HideRecipesScreen, 0, null, null, new InputMouse(PlayerInput.UsePressLock.IsPressLocked, InputMouse.MouseEvent.LeftClick), null, null));

            // All four menu directions add a DelayedRepetition modifier with the AfterSecondTap
            // preset, besides the D-pad button and the stick point ranges.
            list.Add(new PlayerInput(ActionName.MenuUp, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Up),
                                    new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.DPadUp }, new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(0, 44), new Microsoft.Xna.Framework.Point(-44, 0) }, null),
                                    null, null, new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.AfterSecondTap), false));
            list.Add(new PlayerInput(ActionName.MenuDown, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Down),
                                    new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.DPadDown }, new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(134, 180), new Microsoft.Xna.Framework.Point(-180, -134) }, null),
                                    null, null, new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.AfterSecondTap), false));
            list.Add(new PlayerInput(ActionName.MenuRight, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Right),
                                    new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.DPadRight }, new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(45, 135) }, null),
                                    null, null, new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.AfterSecondTap), true));
            list.Add(new PlayerInput(ActionName.MenuLeft, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Left),
                                    new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.DPadLeft }, new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(-135, -45) }, null),
                                    null, null, new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.AfterSecondTap), true));
            list.Add(new PlayerInput(ActionName.MenuOkay, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Enter), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.A }), null, null, null));
            list.Add(new PlayerInput(ActionName.MenuBack, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Escape), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.B }), null, null, null, true));
            list.Add(new PlayerInput(ActionName.RecipeBrowseBack, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Back), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.Y }), null, null, null));
            // One binding takes the Tab key, any of four gamepad buttons, and the same three point
            // ranges in both of the last two gamepad slots.
            list.Add(new PlayerInput(ActionName.SwitchRecipePage, 0,
                                new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Tab),
                                new InputGamepad(PlayerInput.UsePressLock.IsPressLocked,
                                    new Microsoft.Xna.Framework.Input.Buttons[] { Microsoft.Xna.Framework.Input.Buttons.LeftShoulder, Microsoft.Xna.Framework.Input.Buttons.RightShoulder, Microsoft.Xna.Framework.Input.Buttons.LeftStick, Microsoft.Xna.Framework.Input.Buttons.RightStick },
                                    new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(134, 180), new Microsoft.Xna.Framework.Point(-180, -134), new Microsoft.Xna.Framework.Point(-44, 44) },
                                    new Microsoft.Xna.Framework.Point[] { new Microsoft.Xna.Framework.Point(134, 180), new Microsoft.Xna.Framework.Point(-180, -134), new Microsoft.Xna.Framework.Point(-44, 44) }),
                                null, null, null));

            list.Add(new PlayerInput(ActionName.Screenshot, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.F12), null, null, null, null));
            list.Add(new PlayerInput(ActionName.Craft, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, new Keys[] { Keys.Space }), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, Buttons.X), new InputMouse(PlayerInput.UsePressLock.IsPressLocked, InputMouse.MouseEvent.RightClick), null, null));
            list.Add(new PlayerInput(ActionName.UnselectAll, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Escape), null, new InputMouse(PlayerInput.UsePressLock.IsPressLocked, InputMouse.MouseEvent.LeftClick), null, null));
            list.Add(new PlayerInput(ActionName.Discard, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, new Keys[] { Keys.Delete, Keys.Back }), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, Buttons.B), new InputMouse(PlayerInput.UsePressLock.IsPressLocked, new InputMouse.MouseEvent[] { InputMouse.MouseEvent.ForwardClick, InputMouse.MouseEvent.BackClick }), null, null));

            list.Add(new PlayerInput(ActionName.DebugLeft, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Left), null, null, null, null));
            list.Add(new PlayerInput(ActionName.DebugRight, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.Right), null, null, null, null));
            list.Add(new PlayerInput(ActionName.Restart, 0, new InputKeyboard(PlayerInput.UsePressLock.IsPressLocked, Keys.R), new InputGamepad(PlayerInput.UsePressLock.IsPressLocked, Buttons.Back), null, null, null));
            list.Add(new PlayerInput(ActionName.Shift, 0, new InputKeyboard(PlayerInput.UsePressLock.DoesNotUsePressLock, new Keys[] { Keys.LeftShift, Keys.RightShift }), null, null, null, null));
            list.Add(new PlayerInput(ActionName.ShowTutorialFull, 0, new InputKeyboard(PlayerInput.UsePressLock.DoesNotUsePressLock, new Keys[] { Keys.Q }), new InputGamepad(PlayerInput.UsePressLock.DoesNotUsePressLock, Buttons.RightTrigger), null, null, null));
            
            // Hands the whole list to the base class in a single call, so bindings added after
            // this line are not registered.
            registerInputs(list);
        }

        /// <summary>
        /// Runs once per tick: screenshot, then session actions unless the GUI locks them, then
        /// opening and closing the recipe screen.
        /// </summary>
        protected override void handleInput(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Reset first so the flag reports only a discard handled in this tick.
            DiscardTriggeredThisTick = false;

            inputDebug();
            inputExit();

            if (isActive(ActionName.Screenshot))
            {
                M.Draw.makeScreenshot();
            }
            
            if (!M.Gui.LockSessionInteraction)
            {
                inputSessionActions(gameTime);
            }

            if (isActive(ActionName.RecipesScreen) && !M.Params.TrailerVersion)
            {
                // With gamepad as the main input, the recipe screen can open only while ingame
                // interaction is allowed. Otherwise it can open whenever the main menu is not
                // active.
                if ((IsGamepadPrimaryUse && M.Gui.IsIngameInteractionAllowed) || (!IsGamepadPrimaryUse && !M.Gui.MainMenu.IsActive))
                {
                    M.Sound.play(SoundName.Click);

                    // Gamepad path: if the selected tile is the travel tile, the screen opens on
                    // the travel bubble's recipe icon instead of toggling. Every link in the chain
                    // is null-checked first.
                    if (!M.Gui.RecipeScreen.IsActive && !IsMousePrimaryUse && M.Gui.TravelTileBubble != null && M.Game.State != null && M.Game.State.Board != null && M.Game.State.Board.GamepadSelectedTileId == M.Game.State.Board.TravelTileID)
                    {
                        M.Gui.RecipeScreen.show(M.Gui.TravelTileBubble.Log.IconId, true, true);
                    }
                    else
                    {
                        M.Gui.MainMenu.toggleRecipesScreen();
                    }
                }
            }
            // The left click that hides the screen is ignored in a tick where RecipesScreen also
            // fired, and while the GUI has an interaction of its own.
            if (M.Gui.RecipeScreen.IsActive && !isActive(ActionName.RecipesScreen) && isActive(ActionName.HideRecipesScreen) && !M.Gui.HasInteraction)
            {
                M.Gui.RecipeScreen.hide();
                M.Sound.play(SoundName.Click);
            }
        }

        /// <summary>
        /// Handles board actions. The else-if chain lets only one of Craft, UnselectAll, Discard or
        /// Restart act per tick, in that order of priority.
        /// </summary>
        private void inputSessionActions(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (M.Gui.IsIngameInteractionAllowed)
            {
                if (isActive(ActionName.Craft))
                {
                    M.Game.State.Board.performCrafting();
                }
                else if (isActive(ActionName.UnselectAll) && !M.Gui.HasInteraction && !M.Map.Board.Tiles.Tiles.Exists(tile => tile.Log.InputHover.IsActive))
                {
                    M.Game.State.Board.unselectAllTiles();
                }
                else if (isActive(ActionName.Discard) && M.Game.State != null && M.Game.State.Board != null && M.Game.State.Board.SelectedItems.Count > 0)
                {
                    DiscardTriggeredThisTick = true;
                    DiscardsTriggered++;

                    foreach (BrushwoodBuddies.lib.agent.tiles.AgentTile tile in M.Map.Board.Tiles.Tiles)
                    {
                        // Shakes only selected tiles that hold an item (ItemTypeIndex not 0) and
                        // are not already shaking, so repeated presses don't restart a running
                        // shake.
                        if (tile.Log.Reference.IsSelected && tile.Log.Reference.ItemTypeIndex != 0 && !tile.Log.Item.Vis.Shake.Active)
                        {
                            tile.Log.Item.Vis.Shake.reset(true);
                        }
                    }

                    DiscardTimer = M.Opts.DiscardKeyPressTimeWindowMs;
                    if (DiscardsTriggered >= M.Opts.DiscardKeyPressesUntilExecution)
                    {
                        M.Game.State.Board.discardSelectedItems();
                    }
                    else
                    {
                        M.Sound.play(SoundName.DiscardShort);
                    }
                }
                else if (isActive(ActionName.Restart))
                {
                    M.Game.State.restart();
                }

                // Countdown runs only while ingame interaction is allowed. When it reaches zero or
                // below it is clamped to 0 and the press count is cleared, so the next press
                // starts a new sequence.
                if (DiscardTimer > 0)
                {
                    DiscardTimer -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (DiscardTimer <= 0)
                    {
                        DiscardTimer = 0;
                        DiscardsTriggered = 0;
                    }
                }
            }
            else
            {
                // When board interaction is not allowed, UnselectAll (Escape or left click) closes
                // an open message first. Otherwise it closes the recipe screen, but only at its
                // first menu line.
                if (isActive(ActionName.UnselectAll) && !M.Gui.HasInteraction)
                {
                    if (M.Gui.Messages.IsActive)
                    {
                        M.Gui.Messages.hide(0);
                    }
                    else if (M.Gui.RecipeScreen.IsActive && M.Gui.RecipeScreen.CurrentMenuLine == 0)
                    {
                        M.Gui.RecipeScreen.hide();
                    }
                }
            }
        }

        private void inputExit()
        {
            isActive(ActionName.Exit);
        }

        private void inputDebug()
        {
        }

    }
}
