/*
 * The discard button sits at the bottom centre of the screen. It slides in and out with FadeIn as
 * boards start and end, and its alpha follows the same curve. Beneath it, a RecipeLine shows the
 * possible outcomes when exactly one tile is selected. Each update repositions the button before
 * the base update, then moves the item line relative to the new position. Each update also grows
 * an overlay with every discard key press and switches to AltSource when no selected item can be
 * discarded. Drawing adds a label that shows remaining time or discards in score modes, and
 * clicking discards the current selection.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.managers.gui;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonDiscard : ButtonCircle
	{
		public RecipeLine Items;

		public Rectangle OverlaySource;
		public float OverlayScale;
		public Dynamic OverlayDown;
		public Dynamic FadeIn;
		public string Label;

		public ButtonDiscard ()
			: base (new Rectangle(151, 0, 150, 150), 1f, true)
		{
			Items = new RecipeLine (Layer, false, false);

			Source = new Rectangle (151, 0, 150, 150);
			AltSource = new Rectangle (1052, 151, 150, 150);
			Color = Color.White;

			OverlaySource = new Rectangle (300, 0, 150, 150);
			OverlayScale = 0f;
			OverlayDown = new Dynamic (Dynamic.Style.Cosine,
				new float[]{ 1f, 1.1f, 0.9f, 0f },
				new float[]{ 0.005f, 0.003f, 0.001f }
			);
			FadeIn = new Dynamic (Dynamic.Style.Cosine,
				new float[]{ 0.0f, 0.7f, 0.8f, 0.9f, 0.95f, 1f, 1.05f, 0.975f, 1.015f, 1f },
				new float[]{ 0.025f, 0.0175f, 0.015f, 0.0125f, 0.01f, 0.0075f, 0.005f, 0.0025f, 0.001f }
			);

			GlobalBlockIndex = 0;
			ClickSoundId = -1;

			// Overrides the base constructor's ClickSoundId of 0 with -1, and routes left clicks
			// to click.
			OnLeftClick = click;
		}

		public void notifyBoardStart()
		{
			// If FadeIn was last swapped for a board end, swapping again turns it back toward
			// fading in. Otherwise it restarts from the beginning. The outcome line is also
			// cleared for the new board.
			if (FadeIn.IsSwapped) {
				FadeIn.swap (true);
			} else {
				FadeIn.reset (true);
			}

			Items.show (new List<int> (), new List<int> (), true);
		}

		public void notifyBoardEnd()
		{
			// Mirrors notifyBoardStart: it swaps FadeIn only when it is not already swapped, so
			// repeated end notifications restart the swapped curve instead of flipping it back.
			if (!FadeIn.IsSwapped) {
				FadeIn.swap (true);
			} else {
				FadeIn.reset (true);
			}
		}

		public override void update(GameTime gameTime)
		{
			FadeIn.update (gameTime);
			// Squaring the curve makes the fade slower near zero. For example, Current 0.5 gives
			// an alpha factor of 0.25.
			Color = Util.setAlpha (Color, FadeIn.Current * FadeIn.Current);

			// Hidden only when both Scenario.TypeIndex and BoardIndex equal 1.
			Visible = M.Game.State.Scenario.TypeIndex != 1 || M.Game.State.BoardIndex != 1;

			// The vertical offset scales with FadeIn.Current. At 0 the button sits on the bottom
			// screen edge, and at 1 the full offset applies.
			Vector2 center = new Vector2 ((float)M.Screen.RealScreenSizeHalf.X, (float)M.Screen.RealScreenSize.Y + M.Params.getIngameButtonOffset().Y * FadeIn.Current);
			Position = new Vector2 (center.X + M.Params.getIngameButtonOffset ().X, center.Y);

			base.update (gameTime);

			// Set after base.update so the item line follows the position that update has just
			// used.
			Items.Position = Position + new Vector2 (0, getItemOutcomeButtonOffsetY ());
			Items.setVisibility (Visible);
			Items.update (gameTime);

			OverlayDown.update (gameTime);

			if (M.Input.DiscardTriggeredThisTick) {
				OverlayDown.reset (true);
				// The overlay size is the fraction of required presses so far. For example, 1 of 3
				// presses gives 0.333.
				OverlayScale = (float)M.Input.DiscardsTriggered / (float)M.Opts.DiscardKeyPressesUntilExecution;
			}

			// Starts from the alternate source and reverts as soon as one selected item can be
			// discarded. With nothing selected, the alternate source stays in use.
			IsAltSourceInUse = true;
			foreach (int i in M.Game.State.Board.SelectedItems) {
				if (M.Game.State.Board.canBeDiscarded (i)) {
					IsAltSourceInUse = false;
					break;
				}
			}
		}

		private float getItemOutcomeButtonOffsetY()
		{
			// Linear interpolation between Min and Max by ResolutionTrimFactorY. For example, Min
			// 100, Max 200 and factor 0.25 give 125.
			return M.Params.ItemOutcomeButtonOffsetYMin + (M.Params.ItemOutcomeButtonOffsetYMax - M.Params.ItemOutcomeButtonOffsetYMin) * M.Screen.ResolutionTrimFactorY;
		}

		public override void draw(GameTime gameTime)
		{
			base.draw (gameTime);
			if (!M.Params.TrailerVersion) {
				Items.draw (gameTime);
			}

			if (OverlayScale > 0f) {
				// The overlay shrinks with OverlayDown after each press, follows the button's
				// current scale and is further weighted by DiscardTimeFactor.
				float scaleFactor = OverlayScale * OverlayDown.Current * Scale.X * M.Input.DiscardTimeFactor;
				M.Draw.draw (TextureName.Interface, Position, OverlaySource, new Color (28, 28, 34), Rotation, Origin, new Vector2 (scaleFactor), Layer);
			}

			if (InputHover.IsActive) {
				// The hover marker is centred on the button's right edge, half the width to the
				// right of Position.
				M.Draw.drawCentered (TextureName.Interface, Position + new Vector2 (Size.X / 2f, 0), new Rectangle (451, 542, 45, 45), Color.White, 0f, Vector2.One, Layer);
			}

			if (Visible) {
				string text = "";
				Color textColor = Color.White;

				if (M.Game.State.Scenario.IsScoreMode) {
					if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack) {
						// In time attack, ScoreModeData is divided by 1000 and floored before
						// replacing the # placeholder. For example, 45300 shows as 45.
						text = M.Gui.Localization.get (TextFlag.Labels, 2).Replace ("#", UtilFormat.toString (UtilMath.floor (M.Game.State.ScoreModeData / 1000f)));
					} else if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack) {
						text = M.Gui.Localization.get (TextFlag.Labels, 3).Replace ("#", UtilFormat.toString (UtilMath.floor (M.Game.State.ScoreModeData)));
					}

					int scoreModeData = M.Game.State.ScoreModeData;
					if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack) {
						// At or below the threshold, the value is tinted red to warn the player.
						textColor = scoreModeData <= M.Params.NotMuchTimeLeft ? new Color (255, 75, 100) : Color.White;
					} else if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack) {
						textColor = scoreModeData <= M.Params.NotMuchDiscardsLeft ? new Color (255, 75, 100) : Color.White;
					}
				} else {
					text = M.Gui.Localization.get (TextFlag.Labels, 1);
				}

				Vector2 origin = Position + new Vector2 (0, Size.Y * 0.4f);
				M.Draw.drawCentered (TextureName.Interface, origin, new Rectangle (611, 459, 135, 24), Color, 0f, Vector2.One, Layer);

				TextFontDescriptor tfd = new TextFontDescriptor ((int)FontName.Normal, text);
				M.Draw.drawTextCentered (
					tfd.Font,
					tfd.Text,
					origin,
					Util.setAlpha(textColor, Color.A / 255f),
					0f,
					new Vector2 (M.Gui.Clue.ScoreDataPop.Current),
					SpriteEffects.None,
					Layer
				);

				if (M.Game.State.Scenario.IsScoreMode) {
					// For any other score mode type, the icon source remains an empty rectangle.
					Rectangle label = new Rectangle (0, 0, 0, 0);
					if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack) {
						label = new Rectangle (544, 612, 10, 15);
					} else if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack) {
						label = new Rectangle (528, 612, 15, 15);
					}

					M.Draw.drawCentered (TextureName.Interface, (origin + new Vector2 (35f, 0)), label, Color, 0f, Vector2.One, Layer);
				}
			}
		}

		private void click(Element sender)
		{
			// Clicks with an empty selection do nothing.
			if (M.Game.State.Board.SelectedItems.Count > 0) {
				M.Game.State.Board.discardSelectedItems ();
			}
		}

		public void notifySelectionChange()
		{
			List<int> selecteds = new List<int> ();
			// Collects the type index of every selected tile. Two selected tiles of the same type
			// still count as two entries.
			foreach (Tile tile in M.Game.State.Board.Tiles) {
				if (tile.IsSelected) {
					selecteds.Add (tile.TileTypeIndex);
				}
			}

			// Outcomes are shown only for a single selected tile. Any other count clears the line.
			if (selecteds.Count == 1) {
				List<int> outcomeIds = new List<int> ();
				foreach (SampleOutcome outcome in M.Game.Tiles.ItemSamplers[selecteds[0]].Outcomes) {
					outcomeIds.Add (outcome.OutcomeIndex);
				}

				Items.show (new List<int> (), outcomeIds, true);
			} else {
				Items.show (new List<int> (), new List<int> (), true);
			}
		}
	}
}
