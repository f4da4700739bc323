/*
 * Points at tutorial targets with a bouncing marker. Each Hint is tied to one dock type and a Data
 * list of ids. Every update clears Positions and refills it from the board, the ingame menu or the
 * recipe screen, so a hint whose conditions fail draws nothing that frame. Hints with a
 * non-negative ValidState appear only while the tutorial state flag equals that value. draw places
 * a marker at each collected position, choosing a gamepad icon column by ButtonId or a mouse icon
 * by input mode.
 */
using System;
using System.Collections.Generic;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.gui.recipescreen;
using System.Linq;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class Hint
	{
		public int ButtonId;
		public HintManager.HintDockType DockType;
		public int ValidState;
		/// <summary>
		/// Item and the button docks treat these as item type ids. TileTypeAndItem and
		/// ButtonDiscardAndTileType read Data[0] as a tile type and Data[1] as an item type, so
		/// those two need at least two entries.
		/// </summary>
		public List<int> Data;
		public Vector2 Offset;
		public int Layer;
		public List<Vector2> Positions;
		/// <summary>
		/// Only the Item and TileTypeAndItem docks read this flag.
		/// </summary>
		public bool IsRespectingSadness;
		public bool IsStateRelevant;
		public Dynamic Bounce;

		public int TutorialState { get { return M.Game.State.TutorialStateFlag; } set { M.Game.State.TutorialStateFlag = value; } }

		/// <summary>
		/// The state-only constructor passes an empty Data list.
		/// </summary>
		public Hint(int buttonId, HintManager.HintDockType dockType, int state)
		{
			init (buttonId, dockType, new List<int>(), false, state);			
		}

		public Hint(int buttonId, HintManager.HintDockType dockType, int data, bool isRespectingSadness, int state)
		{
			init (buttonId, dockType, new List<int> { data }, isRespectingSadness, state);
		}

		public Hint(int buttonId, HintManager.HintDockType dockType, List<int> data, bool isRespectingSadness, int state)
		{
			init (buttonId, dockType, data, isRespectingSadness, state);
		}

		private void init(int buttonId, HintManager.HintDockType dockType, List<int> data, bool isRespectingSadness, int state)
		{
			ButtonId = buttonId;
			DockType = dockType;
			Data = data;
			IsRespectingSadness = isRespectingSadness;
			ValidState = state;
			// Any negative state, such as -1, makes the hint independent of the tutorial state.
			IsStateRelevant = ValidState >= 0;
			Positions = new List<Vector2> ();
			Layer = (int)LayerType.Interface_1;

			// Offset lifts the marker above its target. The two recipe-screen docks also draw one
			// layer higher, and dock types without a case keep a zero offset.
			Offset = Vector2.Zero;
			switch (dockType)
			{
			case HintManager.HintDockType.Item:
				Offset = new Vector2 (0, -90);
				break;
			case HintManager.HintDockType.ButtonCraft:
				Offset = new Vector2 (0, -50);
				break;
			case HintManager.HintDockType.ButtonDiscard:
				Offset = new Vector2 (0, -50);
				break;
			case HintManager.HintDockType.TileTypeAndItem:
				Offset = new Vector2 (0, -90);
				break;
			case HintManager.HintDockType.ButtonDiscardAndTileType:
				Offset = new Vector2 (0, -50);
				break;
			case HintManager.HintDockType.TravelBubble:
				Offset = new Vector2 (0, -80);
				break;
			case HintManager.HintDockType.ButtonRecipeScreen:
				Offset = new Vector2 (0, -60);
				break;
			case HintManager.HintDockType.ButtonRecipeIngredients:
				Offset = new Vector2 (0, -54);
				Layer = (int)LayerType.Interface_1+1;
				break;
			case HintManager.HintDockType.ButtonRecipeMatrixItem:
				Offset = new Vector2 (0, -54);
				Layer = (int)LayerType.Interface_1+1;
				break;
			}

			Bounce = new Dynamic (Dynamic.Style.Bell, new float[] { 0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1f }, new float[] { 0.01f, 0.02f, 0.03f, 0.05f, 0.03f, 0.02f, 0.01f });
			Bounce.activate ();
		}

		public void update(GameTime gameTime)
		{
			Bounce.update (gameTime);

			// Cleared at the start of every update, so the positions reflect only the current
			// state.
			Positions.Clear ();
			TileBoard b = M.Game.State.Board;

			if (!IsStateRelevant || TutorialState == ValidState)
			{
				// Nothing is collected while the board is in traveling mode.
				if (!b.IsInTravelingMode)
				{
					// board screen interaction
					if (M.Gui.IsIngameInteractionAllowed)
					{
						if (DockType == HintManager.HintDockType.Item || DockType == HintManager.HintDockType.TileTypeAndItem)
						{
							if (!IsRespectingSadness || M.Game.State.Creatures.getSadCreatures(true).Count == 0)
							{
								// Runs only while the selection is still short of the Data count.
								// A selected tile whose item is outside Data hides this hint
								// entirely.
								if (DockType == HintManager.HintDockType.Item && b.SelectedItems.Count < Data.Count)
								{
									bool allowed = true;
									foreach (Tile t in b.Tiles)
									{
										if (t.IsSelected && !Data.Contains(t.ItemTypeIndex))
										{
											allowed = false;
										}
									}
									if (allowed)
									{
										// at least one of the allowed tiles 
										List<int> foundItems = new List<int>();
										// Marks the first unselected tile of each Data type, and
										// foundItems keeps it to one marker per type. Example Data
										// {2,3}: one marker on the first free 2 and one on the
										// first free 3.
										for (int i = 0; i < Data.Count; i++)
										{
											// find first of this type
											foreach (Tile t in b.Tiles)
											{
												if (t.ItemTypeIndex == Data[i] && !t.IsSelected && !foundItems.Contains(Data[i]))
												{
													foundItems.Add(Data[i]);
													Positions.Add(M.Map.Board.Tiles.Tiles[t.ID].Log.Item.BodilyPart.Center + Offset);
													break;
												}
											}
										}
									}
								}
								else if (DockType == HintManager.HintDockType.TileTypeAndItem && b.SelectedItems.Count == 0)
								{
									// Marks every unselected tile that matches both types, and
									// only while nothing is selected.
									foreach (Tile t in b.Tiles)
									{
										if (t.TileTypeIndex == Data[0] && t.ItemTypeIndex == Data[1] && !t.IsSelected)
										{
											Positions.Add(M.Map.Board.Tiles.Tiles[t.ID].Log.Item.BodilyPart.Center + Offset);
										}
									}
								}
							}
						}
						else if (DockType == HintManager.HintDockType.ButtonCraft || DockType == HintManager.HintDockType.ButtonDiscard)
						{
							// Requires the selection and Data to contain each other, in any order.
							// Selection {3,2} against Data {2,3} passes; {2,2} against {2,3} fails
							// in the second loop.
							if (b.SelectedItems.Count == Data.Count)
							{
								bool selectionDiffers = false;
								foreach (int id in b.SelectedItems)
								{
									if (!Data.Contains(id))
									{
										selectionDiffers = true;
										break;
									}
								}
								foreach (int id in Data)
								{
									if (!b.SelectedItems.Contains(id))
									{
										selectionDiffers = true;
										break;
									}
								}
								if (!selectionDiffers)
								{
									// The craft marker also waits until no creature is sad,
									// whatever IsRespectingSadness says; the discard marker does
									// not wait.
									if (M.Game.State.Creatures.getSadCreatures(true).Count == 0 && DockType == HintManager.HintDockType.ButtonCraft)
									{
										Positions.Add(M.Gui.IngameMenu.CraftButton.Position + new Vector2(0, -M.Gui.IngameMenu.CraftButton.Size.Y / 2) + Offset);
									}
									else if (DockType == HintManager.HintDockType.ButtonDiscard)
									{
										Positions.Add(M.Gui.IngameMenu.DiscardButton.Position + new Vector2(0, -M.Gui.IngameMenu.CraftButton.Size.Y / 2) + Offset);
									}
								}
							}
						}
						else if (DockType == HintManager.HintDockType.ButtonDiscardAndTileType)
						{
							// Needs exactly one selected item equal to Data[1] and a selected tile
							// of type Data[0]; break keeps it to a single marker.
							if (b.SelectedItems.Count == 1 && b.SelectedItems[0] == Data[1])
							{
								foreach (Tile t in b.Tiles)
								{
									if (t.TileTypeIndex == Data[0] && t.IsSelected)
									{
										Positions.Add(M.Gui.IngameMenu.DiscardButton.Position + new Vector2(0, -M.Gui.IngameMenu.CraftButton.Size.Y / 2) + Offset);
										break;
									}
								}
							}
						}
						else if (DockType == HintManager.HintDockType.TravelBubble)
						{
							if (M.Gui.TravelTileBubble != null)
							{
								Positions.Add(M.Gui.TravelTileBubble.BodilyPart.Center + Offset);
							}
						}
						else if (DockType == HintManager.HintDockType.ButtonRecipeScreen)
						{
							Positions.Add(M.Gui.IngameMenu.RecipesButton.Position + new Vector2(0, -M.Gui.IngameMenu.RecipesButton.Size.Y / 2) + Offset);
						}

					}
					// inside recipe screen
					else if (DockType == HintManager.HintDockType.ButtonRecipeMatrixItem)
					{
						// The recipe-screen docks are reached only when ingame interaction is not
						// allowed. This one needs gamepad use, the first menu line, and visible
						// buttons (alpha above zero) whose ItemIndex equals the first Data entry.
						if (M.Gui.RecipeScreen.IsActive && M.Gui.RecipeScreen.CurrentMenuLine == 0 && M.Input.IsGamepadPrimaryUse && Data.Count > 0)
						{
							for (int i = 0; i < M.Gui.RecipeScreen.RecipeButtons.Count - 1; i++)
							{
								RecipeButton b2 = M.Gui.RecipeScreen.RecipeButtons[i];

								if (b2.ItemIndex == Data.First())
								{
									if (b2.Color.A > 0)
									{
										Positions.Add(b2.Position + new Vector2(0, -b2.Size.Y / 2) + Offset);
									}
								}
							}
						}
					}
					else if (DockType == HintManager.HintDockType.ButtonRecipeIngredients)
					{
						if (!M.Game.State.ClickedIngredientOnce && M.Gui.RecipeScreen.IsActive && M.Gui.RecipeScreen.Ingredients.Count > 0)
						{
							if (!M.Input.IsGamepadPrimaryUse || (M.Input.IsGamepadPrimaryUse && M.Gui.RecipeScreen.CurrentMenuLine == 1))
							{
								for (int i = 0; i < M.Gui.RecipeScreen.Recipe.ItemButtons.Count - 1; i++)
								{
									ButtonItem b3 = M.Gui.RecipeScreen.Recipe.ItemButtons[i];
									Positions.Add(b3.Position + new Vector2(0, -b3.Size.Y / 2) + Offset);
								}
							}
						}
					}
				}	
			}	
		}

		public void draw(GameTime gameTime)
		{
			foreach (Vector2 pos in Positions)
			{
				// Bounce moves the marker around its anchor: a Current of 0 shifts it 5 up and 1
				// shifts it 5 down.
				Vector2 p = pos + new Vector2(0, (Bounce.Current - 0.5f) * 10);

				if (M.Input.IsGamepadPrimaryUse)
				{
					drawButtonGraphic(p);
				}
				else
				{
					drawMouseGraphic(p);
				}

				// This second sprite sits 25 below the bouncing point, while the icon sits 25
				// above it.
				M.Draw.drawCentered(
					TextureName.Interface,
					p + new Vector2(0, 25),
					new Rectangle(455, 588, 30, 35),
					Color.White,
					0,
					Vector2.One,
					Layer
				);
			}
		}

		private void drawMouseGraphic(Vector2 position)
		{
			M.Draw.drawCentered(
				TextureName.Interface,
				position + new Vector2(0, -25),
				new Rectangle(405, 588, 49, 49),
				Color.White,
				0,
				Vector2.One,
				Layer
			);
		}

		private void drawButtonGraphic(Vector2 position)
		{
			// The source X steps 50 per ButtonId, so ButtonId 0 reads from 732 and ButtonId 2 from
			// 832.
			M.Draw.drawCentered(
				TextureName.Interface,
				position + new Vector2(0, -25),
				new Rectangle(732 + ButtonId * 50, 772, 49, 49),
				Color.White,
				0,
				Vector2.One,
				Layer
			);
		}
	}
}
