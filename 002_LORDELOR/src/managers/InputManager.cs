/*
 * Collects player inputs from mouse, keyboard, gamepad and touch, and answers per-action queries
 * from game code. Subclasses register their game inputs and the GUI adds its own in initialize().
 * initializeInputList() then turns that registered list into a fixed array indexed in the order of
 * getActionNames(). While the window is active, each update() tracks which device is primarily in
 * use, updates the device handlers and every fixed and temporary input, then calls the subclass
 * handleInput(). Temporary inputs live in a separate list that can grow and shrink at run time.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using LORDELOR.managers.input;
using LORDELOR.agent;
using LORDELOR.agent.logical;
using LORDELOR.managers.input.regions;

using LORDELOR.common;

namespace LORDELOR.managers
{
	/// <summary>
	/// Handles all types of inputs. (mouse, keyboard, gamepad, touch, ...)
	/// Use InputActions as keys!
	/// Call registerInputs() in the constructor and call initialize() at the end of loadcontent()
	/// </summary>
	public abstract class InputManager
	{
        // ################################  static Fields  ################################
        public static Modality[] Modalities = (Modality[])Enum.GetValues(typeof(Modality));
		public static Buttons[] ButtonTypes = (Buttons[])Enum.GetValues(typeof(Buttons));

		// ################################  Fields  ################################
		public enum Modality { Mouse, Keyboard, Gamepad, Touch };
		/// <summary>
		/// Indexes of the array are a specific input action.
		/// </summary>
		protected PlayerInput[] inputs;
		/// <summary>
		/// This list is for tempoarily registered player actions like typing or entering a set of numbers.
		/// </summary>
		protected List<PlayerInput> tempInputs;
		/// <summary>
		/// Staging list for the register methods; initializeInputList() copies its matches into
		/// inputs and empties it, so later registrations only count after another call to that
		/// method.
		/// </summary>
		private List<PlayerInput> initInputs;

		/// <summary>
		/// Set to Mouse in initialize() and afterwards, in this class, only to mouse or keyboard,
		/// whichever was last seen in use at the end of update().
		/// </summary>
		public Modality CurrentModality;

		/// <summary>
		/// For each modality there is one boolean field. 
		/// If a input is used this turn, the corresponding modality is true.
		/// </summary>
		public bool[] UsedModalityThisTurn;

		public bool[] GlobalBlocks;


		/// <summary>
		/// The detectors below keep at most one of these three flags true: whichever fires sets its
		/// own flag and clears the other two.
		/// </summary>
		public bool IsGamepadPrimaryUse;
		public bool IsKeyboardPrimaryUse;
		public bool IsMousePrimaryUse;


		// ################################  Constructors  ################################
		public InputManager()
		{
			KeyboardHandler.initialize();
			MouseHandler.initialize();
			TouchHandler.initialize();

			IsGamepadPrimaryUse = false;
			IsKeyboardPrimaryUse = false;
			IsMousePrimaryUse = false;
		}


		// ###########################  Public  Methods  ##########################
		public abstract void registerGameDependentInputs();
		/// <summary>
		/// The order of these names defines the action indexes: the name at position i decides
		/// which registered input lands in inputs[i].
		/// </summary>
		protected abstract string[] getActionNames();

		/// <summary>
		/// Must run before update() or any temporary-input method, since tempInputs and
		/// UsedModalityThisTurn are created only here; it also reads Manager2D.GuiManager, so that
		/// manager must be assigned first.
		/// </summary>
		public virtual void initialize()
		{
			CurrentModality = Modality.Mouse;

			UsedModalityThisTurn = new bool[Modalities.Length];

			tempInputs = new List<PlayerInput>();
			initInputs = new List<PlayerInput>();

			registerGameDependentInputs();
			registerInputs(Manager2D.GuiManager.getInterfaceInputs());

			initializeInputList();
		}

		public void initializeInputList()
		{
			// Sized by the number of registered inputs; slot i gets the first registered input
			// whose ActionName equals actionNames[i], and later duplicates are skipped. Example:
			// names {Jump, Fire} with registered [Fire, Jump] give inputs[0]=Jump and
			// inputs[1]=Fire.
			inputs = new PlayerInput[initInputs.Count];
			string[] actionNames = getActionNames();

			for (int i = 0; i < actionNames.Length; i++)
			{
				foreach (PlayerInput input in initInputs)
				{
					if (actionNames[i] == input.ActionName)
					{
						inputs[i] = input;
						break;
					}
				}
			}
			initInputs.Clear();
		}

		public void registerInputs(List<PlayerInput> inputs)
		{
			if (inputs.Count > 0) { initInputs.AddRange(inputs); }
		}

		public void registerInput(PlayerInput input)
		{
			initInputs.Add(input);
		}

		public void registerTemporaryInputs(List<PlayerInput> inputs)
		{
			tempInputs.AddRange(inputs);
		}

		public void registerTemporaryInput(PlayerInput input)
		{
			tempInputs.Add(input);
		}

		public void unregisterTemporaryInput(string actionName)
		{
			// Walks backwards so RemoveAt does not shift unvisited items, and removes every
			// temporary input with that name, not just the first.
			for(int i = tempInputs.Count-1; i >= 0; i--)
			{
				if(tempInputs[i].ActionName == actionName)
				{
					tempInputs.RemoveAt(i);
				}
			}
		}

		public virtual void onExit(GameTime gameTime) { }

		public virtual void update(GameTime gameTime)
		{
			if (Game2D.Instance.IsActive)
			{
				// Mouse is checked last, so when keyboard and mouse both report input in one tick
				// the mouse ends up as primary use.
				gamepadInUse(); keyboardInUse(); mouseInUse();

				checkGlobalBlocks();
				KeyboardHandler.update(gameTime);
				MouseHandler.update();
				TouchHandler.update();

				updateInput(gameTime);

				handleInput(gameTime);

				//dispose used input
				for (int i = 0; i < UsedModalityThisTurn.Length; i++)
					UsedModalityThisTurn[i] = false;

				// These flags are set after the reset above, so the values handleInput sees on the
				// next update describe the end of this one; keyboard is checked second and wins
				// CurrentModality when both are used.
				checkIfMouseUsed();
				checkIfKeyboardUsed();
			}
		}

		private void gamepadInUse()
		{
			if (Manager2D.Opts.GamepadEnabled)
			{
				foreach (PlayerIndex index in Enum.GetValues(typeof(PlayerIndex)))
				{
					GamePadState gps = GamePad.GetState(index);

					// Sticks and triggers count only when nonzero and at least the dead-zone
					// option: with a 0.1 zone, a stick at length 0.05 is ignored but 0.1 counts.
					// Every PlayerIndex is checked, and the flag stays true until keyboard or
					// mouse input clears it.
					if (gps.ThumbSticks.Left != Vector2.Zero && gps.ThumbSticks.Left.Length() >= Manager2D.Opts.GamepadThumbstickZone
						|| gps.ThumbSticks.Right != Vector2.Zero && gps.ThumbSticks.Right.Length() >= Manager2D.Opts.GamepadThumbstickZone
						|| (gps.Triggers.Left > 0 && gps.Triggers.Left >= Manager2D.Opts.GamepadTriggerZone || gps.Triggers.Right > 0 && gps.Triggers.Right >= Manager2D.Opts.GamepadTriggerZone))
					{ IsGamepadPrimaryUse = true; }

					if (!IsGamepadPrimaryUse)
					{
						foreach (Buttons button in new Buttons[] { Buttons.A, Buttons.B, Buttons.Back, Buttons.BigButton, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight, Buttons.DPadUp, Buttons.LeftShoulder, Buttons.LeftStick, Buttons.RightShoulder, Buttons.RightStick, Buttons.Start, Buttons.X, Buttons.Y })
						{
							if (gps.IsButtonDown(button)) { IsGamepadPrimaryUse = true; break; }
						}
					}
				}
			}

			if (IsGamepadPrimaryUse)
			{
				IsKeyboardPrimaryUse = false;
				IsMousePrimaryUse = false;
			}
		}

		private void keyboardInUse()
		{
			if (KeyboardHandler.HadInputThisTick)
			{
				IsGamepadPrimaryUse = false;
				IsKeyboardPrimaryUse = true;
				IsMousePrimaryUse = false;
			}
		}

		private void mouseInUse()
		{
			if (MouseHandler.HadInputThisTick)
			{
				IsGamepadPrimaryUse = false;
				IsKeyboardPrimaryUse = false;
				IsMousePrimaryUse = true;
			}
		}

		protected virtual void checkGlobalBlocks() { }

		private void checkIfMouseUsed()
		{
			MouseState ms = Mouse.GetState();
			if (MouseHandler.MouseWheelDelta != 0 || ms.LeftButton == ButtonState.Pressed || ms.RightButton == ButtonState.Pressed || ms.MiddleButton == ButtonState.Pressed || MouseHandler.MouseDelta != Vector2.Zero)
			{
				UsedModalityThisTurn[(int)Modality.Mouse] = true;
				CurrentModality = Modality.Mouse;
			}
		}

		private void checkIfKeyboardUsed()
		{
			if (Keyboard.GetState().GetPressedKeys().Length != 0)
			{
				UsedModalityThisTurn[(int)Modality.Keyboard] = true;
				CurrentModality = Modality.Keyboard;
			}
		}


        protected abstract void handleInput(GameTime gameTime);

		private void updateInput(GameTime gameTime)
		{
			foreach (PlayerInput input in inputs)
			{ input.update(gameTime); }

			foreach (PlayerInput input in tempInputs)
			{ input.update(gameTime); }
		}

		/// <summary>
		/// The action value is unboxed to int and used directly as the array index, so callers pass
		/// an int or int-based enum whose values follow the getActionNames() order.
		/// </summary>
		public bool isActive(object actionName)
		{ return inputs[(int)actionName].IsActive; }

		public bool changedActivity(object actionName)
		{
			return inputs[(int)actionName].ChangedActivity;
		}

		public bool isModalityActive(object actionName, Modality modality)
		{
			bool modalityActive = false;
			switch (modality)
			{
				case Modality.Mouse: modalityActive = inputs[(int)actionName].InputMouse.Active; break;
				case Modality.Keyboard: modalityActive = inputs[(int)actionName].InputKeyboard.Active; break;
				case Modality.Gamepad: modalityActive = inputs[(int)actionName].InputGamepad.Active; break;
				case Modality.Touch: modalityActive = inputs[(int)actionName].InputTouch.Active; break;
			}

			// True only when the action is active overall and the chosen device's part of it is
			// active too.
			return inputs[(int)actionName].IsActive && modalityActive;
		}

		public bool isTemporaryInputActive(string actionName)
		{
			foreach (PlayerInput input in tempInputs)
				if (input.ActionName == actionName)
					return input.IsActive;

			return false;
		}

		public void interruptKeyByActionName(object actionName)
		{
			inputs[(int)actionName].interrupt();
		}

		public void pressKeyByAction(object actionName)
		{ inputs[(int)actionName].press(); }

		public void updateAreaDataOfMouseInput(object actionName, Region area)
		{ inputs[(int)actionName].updateAreaData(area); }

		public bool isBlockedGlobally(int index)
		{ return index >= 0 && index < GlobalBlocks.Length && GlobalBlocks[index]; }

		
	}
}
