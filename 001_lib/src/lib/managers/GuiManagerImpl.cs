/*
 * Sets up and drives the interface layer. initialize starts the base GUI with one color slot and
 * the cursor offset, loads localization, makes the black fade overlay the only element of the
 * single element list, builds each screen handler and clears session state. Each update clears
 * HasInteraction, updates the sub-handlers in a fixed order, opens the recipe screen when the
 * travel bubble is clicked, derives IsIngameInteractionAllowed and writes the input manager's
 * global blocks. draw renders the handlers and chooses between the hardware cursor and a drawn
 * one. Board creation makes the travel bubble, and session notifications drop it.
 */
using System.Collections.Generic;
using BrushwoodBuddies.lib.agent.bubbles;
using BrushwoodBuddies.lib.managers.gui;
using BrushwoodBuddies.lib.managers.gui.recipescreen;
using LORDELOR;
using LORDELOR.managers;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.old;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{

	public class GuiManagerImpl : GuiManager
	{


		/// <summary>
		/// Has one member, so base.initialize gets a color table of size 1.
		/// </summary>
		public enum ColorName
		{
			Something
		}

		/// <summary>
		/// The only index into GuiElementLists, which is created with length 1.
		/// </summary>
		public enum GuiElementListName
		{ 
			Something
		}

		public Overlay BlackFade;

		public Clue Clue;
		public MainMenuHandler MainMenu;
		public IngameMenuHandler IngameMenu;
		public RecipeScreenHandler RecipeScreen;
		public HintManager Hints;
		public MessageHandler Messages;
		public StatusSymbolManager StatusSymbol;
		public TutorialManager Tutorial;
		public EndingScreenManager EndingScreen;
		public ScoreSlideManager ScoreSlides;

		public AgentBubble TravelTileBubble;

		public bool HasInteraction = false;

		/// <summary>
		/// Recomputed at the end of update, so code earlier in the same update reads the previous
		/// frame's value.
		/// </summary>
		public bool IsIngameInteractionAllowed;


		public bool LockSessionInteraction {
			get
			{
				// Locked while there is no game state or the board is in traveling mode.
				if (M.Game.State == null)
					return true;

				if (M.Game.State.Board.IsInTravelingMode)
					return true;

				return false;
			}
		}
		public override void initialize()
		{
			base.initialize(System.Enum.GetValues(typeof(ColorName)).Length, M.Params.HardwareCursorOffset);
			Localization = new LORDELOR.managers.gui.localization.LocalizationManager("./Content/languages", "language_", System.Enum.GetNames(typeof(TextFlag)), "english");
			resetLanguage();

			SlideTexts = new SlideTextHandler(3, 7);

			BlackFade = new Overlay(new Color(38, 34, 43), 0.05f, TextureName.WhitePixel, (int)LayerType.Interface_3);

			this.GuiElementLists = new GuiElementList[1];
			this.GuiElementLists[(int)GuiElementListName.Something] = new GuiElementList(
				new List<InterfaceElement>(new InterfaceElement[] 
					{
						BlackFade
					}
				)
			);

			initializeColors();

			Clue = new Clue();
			MainMenu = new MainMenuHandler();
			IngameMenu = new IngameMenuHandler();
			RecipeScreen = new RecipeScreenHandler();
			Hints = new HintManager();
			Messages = new MessageHandler();
			StatusSymbol = new StatusSymbolManager();
			Tutorial = new TutorialManager();
			EndingScreen = new EndingScreenManager();
			ScoreSlides = new ScoreSlideManager();

			resetSession();
		}


		public void resetLanguage()
		{
			Localization.load(M.Opts.LanguageCode);
			M.Draw.resetLanguage(M.Opts.LanguageCode);
		}

		public void resetSession()
		{
			TravelTileBubble = null;

		}

		public void notifySessionStart()
		{
			resetSession();
			M.Gui.RecipeScreen.resetRecipeButtons();
		}

		public void notifySessionEnd()
		{
			resetSession();
		}

		public void notifyBoardCreation()
		{
			BlackFade.fadeOut(1, 0.01f);

			// A bubble is made only when TravelItem is 0 or more; otherwise TravelTileBubble keeps
			// its current value, null after resetSession.
			if(M.Game.State.Board.TravelItem >= 0)
			{
				TravelTileBubble = new AgentBubble(LogicalBubble.BubbleType.Travel, M.Map.Board.Tiles.TravelTile, true, M.Game.State.Board.TravelItem);
				TravelTileBubble.Vis.fadeIn(-1);

				setTravelBubbleShaking(false);
			}

			Hints.notifyBoardCreation();
			Tutorial.notifyBoardCreation();
			M.Gui.RecipeScreen.notifyBoardCreation();
		}

		public void setTravelBubbleShaking(bool forceStop)
		{
			if(TravelTileBubble != null)
			{
				
				// ProgressFactor 30 applies only on board 5 of Campaign1 without forceStop; every
				// other case sets 1.
				if (M.Game.State.ScenarioTypeIndex == (int)game.ScenarioHandler.ScenarioType.Campaign1 && M.Game.State.BoardIndex == 5 && !forceStop) TravelTileBubble.Vis.Pulse.ProgressFactor = 30;
				else TravelTileBubble.Vis.Pulse.ProgressFactor = 1;

			}
		}

		private void initializeColors()
		{
			Colors.set((int)ColorName.Something, new Color(255, 255, 255));
		}


		public override void update(GameTime gameTime)
		{
			HasInteraction = false;

			base.update(gameTime);

			// Set active again every frame, after base.update has run.
			GuiElementLists[(int)GuiElementListName.Something].Active = true;

			SlideTexts.update(gameTime);

			if(TravelTileBubble != null)
			{
				TravelTileBubble.update(gameTime);

				// Uses the previous frame's IsIngameInteractionAllowed; a click opens the recipe
				// screen only if it is not already active.
				if(IsIngameInteractionAllowed && !RecipeScreen.IsActive && TravelTileBubble.Log.InputClick.IsActive)
				{
					RecipeScreen.show(TravelTileBubble.Log.IconId, true, true);
				}
			}

			MainMenu.update(gameTime);
			IngameMenu.update(gameTime);
			Clue.update(gameTime);

			// && binds tighter than ||, so message buttons count only while Messages is active;
			// RecipeScreen.HasInteraction is read before RecipeScreen.update below, so it reflects
			// its previous update.
			HasInteraction = IngameMenu.HasInteraction || RecipeScreen.HasInteraction || Messages.IsActive && (Messages.YesButton.HasInteraction || Messages.NoButton.HasInteraction);

			RecipeScreen.update(gameTime);
			Hints.update(gameTime);
			Messages.update(gameTime);
			StatusSymbol.update(gameTime);
			Tutorial.update(gameTime);
			EndingScreen.update(gameTime);
			ScoreSlides.update(gameTime);

			IsIngameInteractionAllowed = !Messages.IsActive && !RecipeScreen.IsActive && !MainMenu.IsActive && !MainMenu.IsSubMenuShown && !EndingScreen.IsActive && !MainMenu.Options.IsActive;


			// Ingame input is blocked whenever in-game interaction is not allowed, and MainMenu
			// input is blocked while a message is visible.
			M.Input.GlobalBlocks[(int)InputManagerImpl.BlockIndexType.Ingame] = !M.Gui.IsIngameInteractionAllowed || M.Gui.RecipeScreen.IsActive;
			M.Input.GlobalBlocks[(int)InputManagerImpl.BlockIndexType.MainMenu] = M.Gui.Messages.IsVisible;
		}

		public override void draw(GameTime gameTime)
		{
			base.draw(gameTime);

			Hints.draw(gameTime);


			if (!M.Debug.IsHidingInterface)
			{
				SlideTexts.draw(gameTime);

				// Hidden while the board blocks it and for scenario type index 0, the index update
				// passes to startGameSession on entering the main menu.
				if(TravelTileBubble != null && !M.Game.State.Board.IsTravelBubbleBlocked && M.Game.State.Scenario.TypeIndex != 0)
				{
					TravelTileBubble.draw(gameTime);
				}

				if (M.Game.Mode == GameStateManagerImpl.GameMode.Playing)
				{
					IngameMenu.draw(gameTime);
					Clue.draw(gameTime);
				}
			}

			Tutorial.draw(gameTime);
			EndingScreen.draw(gameTime);
			ScoreSlides.draw(gameTime);
			RecipeScreen.draw(gameTime);



			MainMenu.draw(gameTime);
			Messages.draw(gameTime);
			StatusSymbol.draw(gameTime);


			// With HideCursor active, only the hardware cursor is hidden and no drawn cursor
			// appears. Otherwise the hardware cursor shows unless a gamepad is primary. Without a
			// hardware cursor, a texture is drawn 3 pixels left of the mouse.
			if (M.Input.isActive((int)ActionName.HideCursor))
			{
				if (M.Opts.UseHardwareCursor)
					Game2D.Instance.IsMouseVisible = false;
			}
			else
			{
				if (M.Opts.UseHardwareCursor)
					Game2D.Instance.IsMouseVisible = !M.Input.IsGamepadPrimaryUse;
				else
				{
					if (!M.Input.IsGamepadPrimaryUse)
						M.Draw.draw(TextureName.Cursor, MouseHandler.MousePosition + new Vector2(-3, 0), null, Color.White, 0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_3);
				}
			}

		}


		public override List<PlayerInput> getInterfaceInputs()
		{
			return base.getInterfaceInputs();
		}

		public override void handleInterfaceInputs(GameTime gameTime)
		{
			base.handleInterfaceInputs(gameTime);
		}

		private List<InterfaceElement> getInterfaceElements()
		{
			List<InterfaceElement> e = new List<InterfaceElement>();
			
			return e;
		}

	}

}
