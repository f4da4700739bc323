/*
 * Runs a horizontally scrolling strip of board buttons between a left and a right arrow button.
 * Only M.Params.BoardSelectionItemsShown buttons are shown at once, starting at Index. A Fade
 * dynamic drives Alpha, and update and draw keep running while Alpha is above zero, so the strip
 * keeps laying out and drawing during the fade after hide but reads input only while IsActive.
 * Nothing here adds to BoardButtons or AllButtons; the empty virtual methods are where derived
 * classes hook in. Each update moves the key or gamepad pointer, auto-repeats held arrows, sets
 * per-button visibility and layout, and handles confirm and back.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers.gui;
using LORDELOR.common;




namespace BrushwoodBuddies.lib.managers.gui
{
	public class BoardSelectionManager
	{ public bool IsVisible { get { return Alpha > 0; } }
		#region membervariables
		// status
		public bool IsActive;
		/// <summary>
		/// First BoardButtons index shown; navigate keeps it between 0 and BoardButtons.Count minus
		/// the number shown.
		/// </summary>
		public int Index;
		// graphics
		public float Alpha;
		public Vector2 Position;
		public Dynamic Fade;
		// automated navigation
		public int NavigationHoldIndex;
		/// <summary>
		/// Milliseconds until the next auto-repeat step; -1 means no hold is in progress, so the
		/// next hold starts with the initial delay.
		/// </summary>
		public int NavigationHoldCounter;
		// buttons
		public ButtonCircle LeftButton, RightButton;
		public List<ButtonCircle> BoardButtons;
		/// <summary>
		/// Indexed in parallel with BoardButtons; it may be shorter or hold nulls, which every use
		/// checks.
		/// </summary>
		public ButtonCircle[] AttachedButtons; // attached to the main button, but inflexibly connected (i.e. they will move as the main button does, but only be visible when the latter is)
		// menu stuff
		public int HoveredIndex;
		public int CurrentMenuLine { get { return M.Gui.MainMenu.CurrentMenuLine; } }
		public int CurrentMenuPointer;
		public List<ButtonCircle> AllButtons;
		#endregion
		#region initialization and updates
		public BoardSelectionManager()
		{	
			IsActive = false;
			Index = 0;
			Alpha = 0;	
			#region fade dynamics
			LeftButton = createNavigationButton(false);
			RightButton = createNavigationButton(true);
			BoardButtons = new List<ButtonCircle>();
			AttachedButtons = new ButtonCircle[] {};
			Fade = new Dynamic(Dynamic.Style.Bounce,
			new float[]{0, 0.8f, 0.9f, 0.95f, 1},
			new float[]{0.05f, 			0.04f, 		0.03f, 		0.02f});
			#endregion
			#region misc
			NavigationHoldIndex = 0;
			NavigationHoldCounter = 0;
			HoveredIndex = -1;
			CurrentMenuPointer = -1;
			AllButtons = new List<ButtonCircle>();
			#endregion
		}

		ButtonCircle createNavigationButton(bool right)
		{
			ButtonCircle result = new ButtonCircle(new Rectangle(1202, 151, 149, 149), 0.28f, false);
			result.AltSource = new Rectangle(1352, 151, 149, 149);
			// Tag doubles as the navigation step, +1 for right and -1 for left, used by both click
			// and hold handlers.
			result.Tag = right ? 1 : -1;
			result.SpriteEffects = right ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
			result.OnLeftClick = clickNavigationButton;
			result.OnHold = holdNavigationButton;
			return result;
		}

		protected virtual ButtonCircle createBoardButton(int id, string label) { return null; }

		public void toggle()
		{
			if (IsActive) hide();
			else show();
		}

		public virtual void show()
		{
			for (int i = 0; i < AllButtons.Count; i++)
			{
				AllButtons[i].MenuLine = 1;
				AllButtons[i].MenuOrderIndex = i;
			}
		}

		public void hide()
		{
			if (IsActive) 
			{	IsActive = false;
				// Only the fade is swapped here; IsVisible stays true until Alpha reaches zero, so
				// the arrows keep updating and drawing while it fades.
				Fade.swapSmart(true);
				BoardButtons.Clear();
				AttachedButtons = new ButtonCircle[] {};
			}
		}


		public virtual void update(GameTime gameTime)
		{
			HoveredIndex = -1;

			#region fade dynamics
			Fade.update(gameTime);
			Alpha = Fade.Current;
			#endregion

			if (IsVisible)
			{	if (IsActive)
				{
					#region menumovement with keys and gamepad

					if (!M.Input.IsMousePrimaryUse && CurrentMenuLine == 1 && !M.Gui.Messages.IsVisible)
					{	if (CurrentMenuPointer == -1) CurrentMenuPointer = 0;
						int dir = 0;
						if (M.Input.isActive(ActionName.MenuRight) && !M.Gui.Messages.IsVisible) dir = 1;
						else if (M.Input.isActive(ActionName.MenuLeft) && !M.Gui.Messages.IsVisible) dir = -1;
						bool navigating = false;
						if (dir != 0) 
						{	navigating = true;
							M.Sound.play(SoundName.Click);
							CurrentMenuPointer = UtilMath.rotateInt(CurrentMenuPointer, dir, 0, AllButtons.Count-1);
						}
						// scroll...
						if (CurrentMenuPointer < Index) Index = UtilMath.force(CurrentMenuPointer,0,AllButtons.Count-1);
						else if (CurrentMenuPointer > Index+M.Params.BoardSelectionItemsShown-1) Index = UtilMath.force(CurrentMenuPointer-M.Params.BoardSelectionItemsShown+1,0,AllButtons.Count-1);

						if (navigating) updateNavigationDisplay();
					}
					else if (M.Input.IsMousePrimaryUse) CurrentMenuPointer = -1;

					#endregion
				}
				#region menu update basics
				for (int i = 0; i < AllButtons.Count; i++) AllButtons[i].setMenuSelection(CurrentMenuLine, CurrentMenuPointer);

				#endregion
				#region automated navigation

				// The counter drops by elapsed milliseconds and, once below zero, gets the
				// interval added rather than set, so leftover time carries over; with a 100 ms
				// interval a counter at -7 becomes 93.
				if (NavigationHoldIndex != 0)
				{	NavigationHoldCounter -= (int)(gameTime.ElapsedGameTime.TotalMilliseconds);
					if (NavigationHoldCounter < 0)
					{	NavigationHoldCounter = NavigationHoldCounter + M.Params.AutoNavigationInterval;
						if (navigate(NavigationHoldIndex)) M.Sound.play(SoundName.Click);
					}
				}
				else NavigationHoldCounter = -1;
				// Cleared before the arrow buttons update below, so a hold they report this frame
				// survives until the check above in the next frame.
				NavigationHoldIndex = 0;

				#endregion
				updateBoardButtons(gameTime);
				#region navigation buttons
				LeftButton.Position = Position+new Vector2(0, 0);
				LeftButton.setAllAlpha(Alpha);
				LeftButton.update(gameTime);
				#endregion
				updateBoardSelectionButtonPositions();

				#region buttons
				// Runs over every button, not just the window, so hidden ones are marked invisible
				// and ignore input.
				for (int i = 0; i < BoardButtons.Count && BoardButtons.Count > 0; i++)
				{
					ButtonCircle button = BoardButtons[i];
					button.setAllAlpha(Alpha);
					button.Visible = isVisible(i);
					button.IsIgnoringInput = !BoardButtons[i].Visible;
					button.update(gameTime);
					if (i >= Index && i < Index+M.Params.BoardSelectionItemsShown)
					{	if (button.InputHover.IsActive || (CurrentMenuLine == 1 && button.IsMenuSelected)) HoveredIndex = i;
					}
					
					if (IsActive)
					{	if (CurrentMenuLine == 1 && Alpha == 1 && button.IsMenuSelected && M.Input.isActive(ActionName.MenuOkay) && !M.Gui.Messages.IsVisible)
							button.click();
						else if (M.Input.isActive(ActionName.MenuBack) && !M.Gui.Messages.IsVisible)
						{
							// hide clears BoardButtons inside this loop; the Count guard below
							// keeps this pass from indexing the emptied list, and the loop ends on
							// its next check.
							hide();
							M.Gui.MainMenu.CurrentMenuLine = 0;
							M.Sound.play(SoundName.Click);
						}
					}

					// attached buttons
					if (BoardButtons.Count > 0)
					{
						if (BoardButtons[i].textBlock != null) 
							BoardButtons[i].textBlock.overwriteScale(new Vector2(1), true);
						if (i < AttachedButtons.Length && AttachedButtons[i] != null)
						{
							AttachedButtons[i].setAllAlpha(Alpha);
							AttachedButtons[i].Visible = isVisible(i);
							AttachedButtons[i].IsIgnoringInput = !AttachedButtons[i].Visible;
							AttachedButtons[i].update(gameTime);
						}
                    }
				}
				#endregion

				#region right navigation button
				// Slots sit (i+1) gaps from Position with the left arrow at Position, so the right
				// arrow takes the slot after the last one; with 4 shown it sits 5 gaps right.
				RightButton.Position = Position+new Vector2((M.Params.BoardSelectionItemsShown+1)*M.Params.BoardSelectionGap, 0);
				RightButton.setAllAlpha(Alpha);
				RightButton.update(gameTime);
				#endregion
			}
		}

		protected virtual void forceIndex() { }

		bool isVisible(int buttonIndex)
		{ return buttonIndex >= Index && buttonIndex < Index+M.Params.BoardSelectionItemsShown; }

		protected virtual void updateBoardButtons(GameTime gameTime) { }

		protected void updateBoardSelectionButtonPositions()
		{	
			// Places only the shown window; e.g. 6 buttons, Index 4 and 4 shown place 2, and a
			// negative count places none.
			for (int i = 0; i < UtilMath.min(M.Params.BoardSelectionItemsShown,BoardButtons.Count-Index); i++)
			{ int j = Index+i;
				BoardButtons[j].Position = Position+new Vector2((i+1)*M.Params.BoardSelectionGap,0);
				if (j < AttachedButtons.Length && AttachedButtons[j] != null) AttachedButtons[j].Position = BoardButtons[j].Position+M.Params.AttachedBoardSelectionOffset;
			}
		}

		protected void updateNavigationDisplay()
		{
			LeftButton.IsAltSourceInUse = Index == 0;
			RightButton.IsAltSourceInUse = Index == BoardButtons.Count-M.Params.BoardSelectionItemsShown;
		}

		public virtual void draw(GameTime gameTime)
		{	if (IsVisible) 
			{
				LeftButton.draw(gameTime);
				RightButton.draw(gameTime);

				for (int i = 0; i < UtilMath.min(M.Params.BoardSelectionItemsShown,BoardButtons.Count-Index); i++)
				{ int j = Index+i;
					if (j < AttachedButtons.Length && AttachedButtons[j] != null) AttachedButtons[j].draw(gameTime);
					BoardButtons[j].draw(gameTime);
				}
			}
		}
		#endregion
		#region effects

		void clickNavigationButton(Element sender)
		{
			navigate(sender.Tag);
		}

		public bool navigate(int offset)
		{
			int oldIndex = Index;
			// Example: 10 buttons and 4 shown allow Index 0 to 6; at 6, navigate(1) leaves Index
			// at 6 and returns false, so update plays no click.
			Index = UtilMath.force(Index+offset,0,BoardButtons.Count-M.Params.BoardSelectionItemsShown);
			updateBoardSelectionButtonPositions();
			updateNavigationDisplay();
			if (oldIndex != Index && IsActive)
			{	if (offset == -1) BoardButtons[Index].EffectPop.reset(true);
				else if (offset == 1) BoardButtons[Index+M.Params.BoardSelectionItemsShown-1].EffectPop.reset(true);
			}
			return oldIndex != Index;
		}

		void holdNavigationButton(Element sender)
		{	if (NavigationHoldCounter == -1) NavigationHoldCounter = M.Params.AutoNavigationInitialDelay;
			NavigationHoldIndex = sender.Tag;
		}

		protected virtual void clickBoardButton(Element sender) { }

		public Color getBoardButtonColor(int environmentIndex)
		{
			if (environmentIndex == 1) return new Color(100, 255, 115);
			if (environmentIndex == 2) return new Color(62, 103, 221);
			if (environmentIndex == 3) return new Color(221, 96, 62);
			if (environmentIndex == 4) return new Color(221, 62, 92);
			if (environmentIndex == 5) return new Color(133, 62, 221);
			return Color.White;
		}
		#endregion	
	}
}
