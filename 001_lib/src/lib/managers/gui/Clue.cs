/*
 * Shows the board's clue row, or in score mode the score readout, in a panel that fades and slides
 * into place. notifyBoardStart rebuilds one ButtonItem and one ItemJuice per entry of the board's
 * clue list and restarts the fade curves, so both lists stay index-aligned with Clues. Each update
 * advances the curves and lays the buttons out in a centered row, then calls setPosition. draw
 * reads Position and PositionSlowed from setPosition to place the panel pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.agent.items;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class Clue
	{
		public List<ButtonItem> ClueButtons;
		public bool Visible;
		/// <summary>
		/// Position follows FadeIn. PositionSlowed follows FadeInSlowed and places the two side
		/// panels in draw; setPosition keeps it within ClueForeBackgroundMaxDistance of Position.
		/// </summary>
		public Vector2 Position, PositionSlowed;
		public float Alpha;
		public Dynamic FadeIn, FadeInSlowed, Slide;
		public List<ItemJuice> ClueJuices;
		public Dynamic ScorePop;
		public Dynamic ScoreDataPop;

		public List<int> Clues { get { return M.Game.State.Board.Clues; } }
		/// <summary>
		/// Score mode replaces the clue buttons with the score readout, except while the ending
		/// screen is visible.
		/// </summary>
		public bool IsShowingScore { get { return M.Game.State.Scenario.IsScoreMode && !M.Gui.EndingScreen.IsVisible; } }

		public Clue()
		{
			Visible = true;
			Position = Vector2.Zero;
			PositionSlowed = Vector2.Zero;
			Alpha = 1;

			FadeIn = new Dynamic (Dynamic.Style.Height, new float[] { 0f, 0.7f, 0.8f, 0.9f, 0.95f, 1f, 1.05f, 0.975f, 1.015f, 1f }, new float[] { 0.025f, 0.0175f, 0.015f, 0.0125f, 0.01f, 0.0075f, 0.005f, 0.0025f, 0.001f });
			// A clone of FadeIn with ProgressFactor 0.95 that gets the same swap, reset and update
			// calls as FadeIn, so the two stay in step apart from that factor.
			FadeInSlowed = FadeIn.clone ();
			FadeInSlowed.ProgressFactor = 0.95f;

			Slide = new Dynamic (Dynamic.Style.Bell, new float[] { 0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1f }, new float[] { 0.005f, 0.01f, 0.03f, 0.04f, 0.03f, 0.01f, 0.005f });
			Slide.activate ();


			ScorePop = new Dynamic (Dynamic.Style.Height, new float[] { 1f, 1.5f, 0.7f, 1.1f, 1f }, new float[] { 0.1f, 0.08f, 0.04f, 0.02f });
			ScoreDataPop = new Dynamic (Dynamic.Style.Height, new float[] { 1f, 1.5f, 0.7f, 1.1f, 1f }, new float[] { 0.1f, 0.08f, 0.04f, 0.02f });

			ClueJuices = new List<ItemJuice> ();
			ClueButtons = new List<ButtonItem>();
		}

		public void notifyBoardStart()
		{
			ClueJuices.Clear ();
			ClueButtons.Clear ();

			if (FadeIn.IsSwapped)
			{
				FadeIn.swap(true);
				FadeInSlowed.swap (true);
			}
			else
			{
				FadeIn.reset(true);
				FadeInSlowed.reset(true);
			}
			
			// A null or empty clue list leaves both lists empty, so update and draw do nothing
			// unless score mode is on.
			if (Clues != null && Clues.Count>0) {
				foreach (int c in Clues)
				{
					ClueJuices.Add(new ItemJuice(true, 20, 10));
					ClueButtons.Add (new ButtonItem(c, false, true, false));
				}
			}
		}

		/// <summary>
		/// Mirrors notifyBoardStart with the check inverted. The clue lists are left as they are.
		/// </summary>
		public void notifyBoardEnd()
		{
			if (!FadeIn.IsSwapped)
			{
				FadeIn.swap(true);
				FadeInSlowed.swap (true);
			}
			else
			{
				FadeIn.reset(true);
				FadeInSlowed.reset(true);
			}
		}

		public void update(GameTime gameTime)
		{
			if (Visible)
			{
				if (ClueButtons.Count > 0 || IsShowingScore)
				{
					ScorePop.update(gameTime);
					ScoreDataPop.update(gameTime);
					foreach (ItemJuice j in ClueJuices)
					{
						j.update(gameTime);
					}
					
					FadeIn.update(gameTime);
					FadeInSlowed.update(gameTime);

					// Squaring makes alpha trail the fade value: a FadeIn of 0.5 gives an alpha of
					// 0.25.
					Alpha = FadeIn.Current * FadeIn.Current;

					Slide.update(gameTime);

					// position
					if (Clues != null && !IsShowingScore)
					{
						for (int i = 0; i < Clues.Count; i++)
						{
							// Each clue slot is 50 wide, with ClueItemGap between slots. Example
							// with 3 clues and a gap of 10: width is 170 and startX is -60. Then
							// i=0 gives ii=2 and an X of Position.X - 60, while i=2 gives ii=0 and
							// Position.X + 60, so clue 0 ends up leftmost.
							float width = ((float)Clues.Count * 50 + ((float)Clues.Count - 1) * M.Params.ClueItemGap);
							float startX = -width / 2 + 25;
							int ii = Clues.Count - 1 - i;

							ClueButtons[i].Position = Position - new Vector2(startX + ((float)ii * (50 + M.Params.ClueItemGap)), 0) + M.Params.ClueItemOffset;

							// Button i takes the juice at the mirrored index ii and copies its
							// rotation and scale.
							ItemJuice j = ClueJuices.ElementAt(ii);
							ClueButtons[i].Rotation = j.Rotation;
							ClueButtons[i].Scale = j.Scale;

							((LORDELOR.managers.gui.Element)ClueButtons[i]).update(gameTime);
						}	
					}
				}
			}

			// Runs even when hidden or empty, so Position stays current for draw.
			setPosition();
		}

		public void setPosition()
		{
			Vector2 bellOffset = new Vector2(0, Slide.Current * M.Params.ClueOffsetOvertime);
			// The base point is the horizontal screen center at Y -120. Only the Y part of the
			// clue offset is scaled by the fade value, so a fade of 0 leaves just the X part plus
			// the slide offset.
			Position = new Vector2(M.Screen.RealScreenSizeHalf.X, -120) + getClueOffset() * new Vector2(1, FadeIn.Current) + bellOffset;
			PositionSlowed = new Vector2(M.Screen.RealScreenSizeHalf.X, -120) + getClueOffset() * new Vector2(1, FadeInSlowed.Current) + bellOffset;

			// Pulls PositionSlowed back to exactly the maximum distance, on its own side. Example:
			// Position.Y 100, PositionSlowed.Y 40 and a maximum of 30 give PositionSlowed.Y 70.
			if (UtilMath.abs (Position.Y - PositionSlowed.Y) >= M.Params.ClueForeBackgroundMaxDistance) {
				PositionSlowed = new Vector2 (PositionSlowed.X, Position.Y + M.Params.ClueForeBackgroundMaxDistance * (Position.Y - PositionSlowed.Y > 0 ? -1 : 1));
			}
		}

		private Vector2 getClueOffset()
		{
			// Linear blend from ClueOffsetMin to ClueOffsetMax by ResolutionTrimFactor; a factor
			// of 0.5 yields the midpoint.
			return M.Params.ClueOffsetMin + (M.Params.ClueOffsetMax - M.Params.ClueOffsetMin) * new Vector2(M.Screen.ResolutionTrimFactor);
		}

		public void draw(GameTime gameTime)
		{
			if (Visible)
			{
				if (ClueButtons.Count > 0 || IsShowingScore) {
					if (!M.Params.TrailerVersion) {
						Color c = new Color(1f, 1f, 1f, Alpha);

						// The two side pieces sit 490 to either side of PositionSlowed and the
						// middle piece sits at Position; all three share the fade alpha.
						M.Draw.draw(TextureName.Interface, PositionSlowed + new Vector2(-490, 0), new Rectangle(0, 452, 257, 100), c, 0, new Vector2(129, 50), Vector2.One, (int)LayerType.Interface_1);
						M.Draw.draw(TextureName.Interface, PositionSlowed + new Vector2(490, 0), new Rectangle(0, 552, 257, 100), c, 0, new Vector2(129, 50), Vector2.One, (int)LayerType.Interface_1);
						M.Draw.draw(TextureName.Interface, Position, new Rectangle(0, 652, 732, 120), c, 0, new Vector2(366, 60), Vector2.One, (int)LayerType.Interface_1);

						if (IsShowingScore)
						{
							M.Draw.drawTextCentered(FontName.BigNumbers, UtilFormat.toString(M.Game.State.Score), Position + M.Params.ScoreOffset, Color.White, 0, new Vector2(ScorePop.Current), SpriteEffects.None, (int)LayerType.Interface_1);

							string score = "";
							int scoreData = M.Game.State.ScoreModeData;
							bool isPlural = scoreData != 1;

							if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack)
							{
								// Integer division turns the stored value into whole thousands
								// before formatting, so 12500 shows as 12. The label's "#" is
								// replaced by that number, and isPlural picks between two labels.
								score = M.Gui.Localization.get(TextFlag.Labels, isPlural ? 7 : 6).Replace("#", UtilFormat.toString(scoreData / 1000));
							}
							else if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack)
							{
								// Zero or fewer remaining discards use a separate label with no
								// number.
								if (scoreData <= 0)
								{
									score = M.Gui.Localization.get(TextFlag.Labels, 13);
								}
								else
								{
									score = M.Gui.Localization.get(TextFlag.Labels, isPlural ? 9 : 8).Replace("#", UtilFormat.toString(scoreData));
								}
							}

							Color scoreDataColor = Color.White;
							if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.TimeAttack)
							{
								// At or below the threshold the text is tinted red; other score
								// mode types stay white.
								scoreDataColor = (scoreData <= M.Params.NotMuchTimeLeft ? new Color(255, 75, 100) : Color.White);
							}
							else if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack)
							{
								scoreDataColor = (scoreData <= M.Params.NotMuchDiscardsLeft ? new Color(255, 75, 100) : Color.White);
							}
							M.Draw.drawTextCentered(FontName.BigText, score, Position + M.Params.ScoreDataOffset, Util.setAlpha(scoreDataColor, Alpha), 0, new Vector2(0.4f * ScoreDataPop.Current), SpriteEffects.None, (int)LayerType.Interface_1);
						}
						else
						{
							foreach (ButtonItem b in ClueButtons)
							{
								b.Color = c;
								((LORDELOR.managers.gui.Element)b).draw(gameTime);

								// The hover name is drawn one layer above the buttons and takes
								// the button's alpha for both the text and the outline.
								if (b.InputHover.IsActive)
								{
									M.Draw.drawTextCentered(FontName.Normal, M.Game.Items.ItemsByType[b.ItemID].Name, b.Position + new Vector2(0, -30), new Color(255, 255, 255, (int)b.Color.A), -0.015f * UtilMath.Rotation360, Vector2.One, SpriteEffects.None, (int)LayerType.Interface_1 + 1, 2, new Color(15, 20, 27, (int)b.Color.A));
								}
							}	
						}
					}
				}	
			}	
		}
	}
}
