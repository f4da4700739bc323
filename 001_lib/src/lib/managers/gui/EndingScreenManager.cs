/*
 * Runs the end-of-session screen in three modes: Scoring, OnlineSync and Leaderboard. show or
 * reshow reads the game state and leaderboards, then builds the flying item icons and the
 * leaderboard rows. In Scoring mode, update flies the icons into the score total and then runs a
 * countdown that reveals the best, medal and rank lines. Scoring then moves to OnlineSync, which
 * waits until the leaderboards stop syncing and then rebuilds the rows as the Leaderboard view.
 * Leaderboard returns to the main menu through end(). Alpha from the shared Fade dynamic drives
 * every drawn element, and the nested ItemIcon and Entry classes reach back into the manager
 * through M.Gui.EndingScreen.
 */
using System;
using System.Linq;
using System.IO.Compression;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;
using LORDELOR.managers.gui;

using BrushwoodBuddies.lib.agent;
using BrushwoodBuddies.lib.agent.creatures;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class EndingScreenManager
	{
		/// <summary>
		/// Set true by show and showLoadingScreen and cleared by hide, reshow and clickScope; while
		/// true, show does nothing and confirm input is handled.
		/// </summary>
		public bool IsActive;

		/// <summary>
		/// Stays true after hide until Fade brings Alpha to exactly zero, so the fade-out is still
		/// drawn.
		/// </summary>
		public bool IsVisible;

		public EndingScreenManager.EndingScreenModeType Mode;

		/// <summary>
		/// Countdown in milliseconds; -1 means no countdown is running, and only values above zero
		/// are decremented.
		/// </summary>
		public int AutoNextModeIn;

		/// <summary>
		/// Holds AutoNextModeIn as it was at the end of the previous update, so a threshold
		/// crossing is caught in exactly one frame.
		/// </summary>
		public int LastAutoNextModeIn;

		public bool IsScoringCanceled;

		public float Alpha;

		public LORDELOR.common.Dynamic Fade;

		public BrushwoodBuddies.lib.managers.gui.ButtonCircle YesButton;

		public BrushwoodBuddies.lib.managers.gui.ButtonCircle ScopeButton;

		public System.Collections.Generic.List<LORDELOR.common.Dynamic> Effects;

		/// <summary>
		/// Scenario id given to show; it is the leaderboard key and the index into
		/// M.Game.Scenarios.Scenarios.
		/// </summary>
		public int ModeId;

		public int Score;

		public Microsoft.Xna.Framework.Vector2 ScorePosition;

		public LORDELOR.common.Dynamic ScorePop;

		public LORDELOR.common.Dynamic NewBestRotation;

		public LORDELOR.common.Dynamic NewBestScale;

		public int ScoreTextWidth;

		public System.Collections.Generic.List<BrushwoodBuddies.lib.managers.gui.EndingScreenManager.ItemIcon> Items;

		/// <summary>
		/// Rank of the run just scored, or of the best own entry outside Scoring; 0 means no rank.
		/// </summary>
		public int Rank;

		/// <summary>
		/// Rank of the best own entry before this run was added; 0 when there was none.
		/// </summary>
		public int PrevRank;

		/// <summary>
		/// 0 means no medal; values from 1 up pick a 36-pixel-wide cell in the medal sprite row.
		/// </summary>
		public int Medal;

		/// <summary>
		/// In Scoring mode this becomes true when the score ties or beats the stored best, or when
		/// a Steam result reports a rank above 0.
		/// </summary>
		public bool NewPersonalBest;

		/// <summary>
		/// Score of the best own entry after this run; -1 when the run was added but no best entry
		/// was found.
		/// </summary>
		public int BestScore;

		public System.Collections.Generic.List<BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy> Creatures;

		public System.Collections.Generic.List<BrushwoodBuddies.lib.managers.gui.EndingScreenManager.Entry> Entries;

		/// <summary>
		/// Running maximum of the row score widths; it aligns every row's avatar and name column.
		/// </summary>
		public int MaxEntryScoreWidth;

		public int BestRank;

		public LORDELOR.common.Dynamic WaitForSyncRotation;

		/// <summary>
		/// True for the global board, false for the Steam friends-only board; clickScope toggles
		/// it.
		/// </summary>
		public bool IsScopeGlobal;

		/// <summary>
		/// 0 selects YesButton and 1 selects ScopeButton, matching their MenuOrderIndex values.
		/// </summary>
		public int CurrentMenuPointer;

		public EndingScreenManager ()
		{
			// Drives Alpha for the whole screen: show calls swapSmart(false), hide calls
			// swapSmart(true), and update hides the screen when Current reaches 0.
			Fade = new LORDELOR.common.Dynamic (
				LORDELOR.common.Dynamic.Style.SIGMOID_REVERSED,
				new float[] { 0, 0.80f, 0.90f, 0.95f, 1.0f },
				new float[] { 0.05f, 0.04f, 0.03f, 0.02f }
			);

			// Both buttons use 149x149 cells of the interface texture at the given source
			// coordinates.
			YesButton = createButton (clickYes, 1651, 1);
			YesButton.MenuOrderIndex = 0;
			ScopeButton = createButton (clickScope, 1352, 451);
			ScopeButton.MenuOrderIndex = 1;
			// This cell is drawn instead while the scope is friends-only, because update sets
			// IsAltSourceInUse from !IsScopeGlobal.
			ScopeButton.AltSource = new Rectangle (1502, 451, 149, 149);

			AutoNextModeIn = -1;
			LastAutoNextModeIn = -1;
			IsScoringCanceled = false;

			// Overshoot pulse for the score text, restarted by reset(true) each time an item icon
			// lands.
			ScorePop = new LORDELOR.common.Dynamic (
				LORDELOR.common.Dynamic.Style.SIGMOID_REVERSED,
				new float[] { 1.0f, 1.5f, 0.7f, 1.1f, 1.0f },
				new float[] { 0.1f, 0.08f, 0.04f, 0.02f }
			);

			// Small swing between +1% and -1% of a full turn, applied to the new-best label.
			NewBestRotation = new LORDELOR.common.Dynamic (
				LORDELOR.common.Dynamic.Style.SMOOTH_SWAPPABLE,
				new float[] { 0f, .01f * UtilMath.Rotation360, -.01f * UtilMath.Rotation360, 0f },
				new float[] { 0.001f, 0.001f, 0.001f }
			);
			NewBestRotation.activate ();

			NewBestScale = new LORDELOR.common.Dynamic (
				LORDELOR.common.Dynamic.Style.SMOOTH_SWAPPABLE,
				new float[] { 1f, 1.1f, 1f },
				new float[] { 0.001f, 0.001f }
			);
			NewBestScale.activate ();

			// Turns a full circle and spins the loading icon drawn while the board syncs.
			WaitForSyncRotation = new LORDELOR.common.Dynamic (
				LORDELOR.common.Dynamic.Style.SMOOTH_SWAPPABLE,
				new float[] { 0f, UtilMath.Rotation360 },
				new float[] { 0.30f }
			);
			WaitForSyncRotation.activate ();

			// Each entry is updated once per visible frame in update; Fade is updated on its own
			// right after these.
			Effects = new System.Collections.Generic.List<LORDELOR.common.Dynamic> () {
				ScorePop, NewBestRotation, NewBestScale, WaitForSyncRotation
			};

			initScoreScreen ();
			initLeaderboardScreen ();

			IsScopeGlobal = true;

			CurrentMenuPointer = 0;
		}

		/// <summary>
		/// Only the constructor calls this; show resets the scoring fields again on each show.
		/// </summary>
		private void initScoreScreen ()
		{
			Score = 0;
			ScorePosition = Vector2.Zero;
			ScoreTextWidth = 0;

			Items = new System.Collections.Generic.List<BrushwoodBuddies.lib.managers.gui.EndingScreenManager.ItemIcon> ();
			Rank = 0;
			PrevRank = 0;
			Medal = 0;
			NewPersonalBest = false;
			BestScore = 0;

			Creatures = new System.Collections.Generic.List<BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy> ();
			// Five dummy creatures stand in a row below the score; the last two are turned by
			// faceLeft(false, true).
			Creatures.Add (new BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy (BrushwoodBuddies.lib.managers.game.CreatureHandler.CreatureType.Machicken));
			Creatures.Add (new BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy (BrushwoodBuddies.lib.managers.game.CreatureHandler.CreatureType.Witch));
			Creatures.Add (new BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy (BrushwoodBuddies.lib.managers.game.CreatureHandler.CreatureType.Woody));
			Creatures.Add (new BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy (BrushwoodBuddies.lib.managers.game.CreatureHandler.CreatureType.Turnip));
			Creatures.Last<BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy> ().VisualPart.faceLeft (false, true);
			Creatures.Add (new BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy (BrushwoodBuddies.lib.managers.game.CreatureHandler.CreatureType.Ghost));
			Creatures.Last<BrushwoodBuddies.lib.agent.creatures.AgentCreatureDummy> ().VisualPart.faceLeft (false, true);
		}

		private void initLeaderboardScreen ()
		{
			Entries = new System.Collections.Generic.List<BrushwoodBuddies.lib.managers.gui.EndingScreenManager.Entry> ();
			MaxEntryScoreWidth = 0;
			BestRank = 0;
		}

		private BrushwoodBuddies.lib.managers.gui.ButtonCircle createButton (LORDELOR.managers.gui.Button.ClickMethod clickMethod, int sourceX, int sourceY)
		{
			BrushwoodBuddies.lib.managers.gui.ButtonCircle result = new BrushwoodBuddies.lib.managers.gui.ButtonCircle (
				new Rectangle (sourceX, sourceY, 149, 149), .28f, false
			);
			result.OnLeftClick = clickMethod;
			result.setDynamicScale (1f);
			result.ClickSoundId = 0;
			result.MenuLine = 0;

			return result;
		}

		/// <summary>
		/// Per-frame driver; most work runs only while IsVisible, but the previous-countdown record
		/// and the Exit check in OnlineSync run on every call.
		/// </summary>
		public void update (GameTime gameTime)
		{
			if (IsVisible) {

				// Keyboard or gamepad navigation applies only when ScopeButton is showing, because
				// otherwise YesButton is the only choice; a pointer of -1 is reset to 0.
				if (!M.Input.IsMousePrimaryUse && ScopeButton.Visible) {
					if (CurrentMenuPointer == -1) {
						CurrentMenuPointer = 0;
					}

					if (M.Input.isActive (ActionName.MenuLeft) || M.Input.isActive (ActionName.MenuRight)) {
						if (!M.Gui.Messages.IsVisible) {
							// Either left or right toggles between 0 and 1, but only while no
							// message box is visible.
							CurrentMenuPointer = CurrentMenuPointer == 1 ? 0 : 1;
							M.Sound.play (SoundName.Click);
						}
					}
				}

				if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Leaderboard &&
					M.Input.isActive (ActionName.UnselectAll)) {
					yes (true);
				}

				// Score slides are cleared on every visible frame, so none stay over this screen.
				M.Gui.ScoreSlides.Slides.Clear ();

				// Width of the score in the big-number font; drawScoreScreen uses it to put the
				// medal just right of the number.
				ScoreTextWidth = (int)M.Draw.Fonts.get ((int)FontName.BigNumbers).MeasureString (UtilFormat.toString (Score)).X;

				foreach (LORDELOR.common.Dynamic effect in Effects) {
					effect.update (gameTime);
				}

				Fade.update (gameTime);
				Alpha = Fade.Current;
				YesButton.setMenuSelection (0, CurrentMenuPointer);
				ScopeButton.setMenuSelection (0, CurrentMenuPointer);
				YesButton.Visible = (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Scoring ||
					Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Leaderboard);
				YesButton.setAllAlpha (Alpha);

				ScopeButton.Visible = M.Steam.IsActive && Mode == EndingScreenManager.EndingScreenModeType.Leaderboard &&
				M.Opts.SyncLeaderboardsOnline;
				ScopeButton.setAllAlpha (Alpha);

				// With both buttons shown they sit 50 pixels left and right of center, 300 below
				// it; otherwise YesButton is centered.
				YesButton.Position = M.Screen.ScreenCenter + new Vector2 (ScopeButton.Visible ? -50 : 0, 300);
				ScopeButton.Position = M.Screen.ScreenCenter + new Vector2 (50f, 300);
				ScopeButton.IsAltSourceInUse = !IsScopeGlobal;
				((Element)YesButton).update (gameTime);
				((Element)ScopeButton).update (gameTime);

				ScorePosition = M.Screen.ScreenCenter;

				if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Scoring) {
					updateScoreScreen (gameTime);
				} else if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Leaderboard) {
					updateLeaderboardScreen (gameTime);
				} else if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.OnlineSync &&
					!M.Game.Player.Leaderboards.IsSyncing) {
					endOnlineSync ();
				}

				// When the countdown runs out in Scoring it skips to OnlineSync without a click,
				// as yes() would; in Leaderboard it ends the session.
				if (AutoNextModeIn > 0) {
					AutoNextModeIn -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
					if (AutoNextModeIn <= 0) {
						AutoNextModeIn = -1;
						if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Scoring) {
							Items.Clear ();
							Mode = EndingScreenManager.EndingScreenModeType.OnlineSync;
						} else if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Leaderboard) {
							end ();
						}
					}

					if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.Scoring) {
						// The countdown starts at ScoringDisplayTime, so these thresholds fall 2,
						// 3 and 4 seconds after it starts. A stone sound plays when the best label
						// appears at 2 s, when a medal appears at 3 s, and when the rank appears
						// at 4 s if Steam is inactive or a new best was set. The && clauses bind
						// tighter than the ||.
						if (LastAutoNextModeIn > M.Params.ScoringDisplayTime - 4000 &&
							AutoNextModeIn <= M.Params.ScoringDisplayTime - 4000 &&
							(!M.Steam.IsActive || (M.Steam.IsActive && NewPersonalBest)) ||
							Medal > 0 && LastAutoNextModeIn > M.Params.ScoringDisplayTime - 3000 && AutoNextModeIn <= M.Params.ScoringDisplayTime - 3000 ||
							NewPersonalBest && LastAutoNextModeIn > M.Params.ScoringDisplayTime - 2000 && AutoNextModeIn <= M.Params.ScoringDisplayTime - 2000) {
							M.Sound.play (SoundName.Stone0);
						}
					}
				}

				// This exact-zero test is the only place IsVisible goes false, so Fade must end at
				// 0 for the screen to disappear.
				if (Alpha == 0) {
					IsVisible = false;
				}

				if (IsActive) {
					if (M.Input.isActive (ActionName.MenuOkay) || M.Input.isActive (ActionName.MenuBack)) {

						// When the scope choice is showing under keyboard or gamepad control,
						// confirm acts on the selected button and Back always means yes.
						if (Mode == EndingScreenManager.EndingScreenModeType.Leaderboard && ScopeButton.Visible &&
							!M.Input.IsMousePrimaryUse) {
							if (CurrentMenuPointer == 0 || M.Input.isActive (ActionName.MenuBack)) {
								yes (true);
							} else {
								ScopeButton.click ();
							}
						} else {
							yes (true);
						}
					}
				}
			}

			// Recorded after the countdown step, so the next frame compares against this frame's
			// value.
			LastAutoNextModeIn = AutoNextModeIn;

			if (Mode == BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.OnlineSync &&
				M.Input.isActive (ActionName.Exit)) {
				end ();
			}
		}

		/// <summary>
		/// When online sync is enabled, the leaderboard rows are rebuilt from the refreshed data.
		/// reshow runs show with OnlineSync mode and no new fade, and then Mode is forced to
		/// Leaderboard.
		/// </summary>
		private void endOnlineSync ()
		{
			if (M.Opts.SyncLeaderboardsOnline) {
				M.Gui.EndingScreen.reshow (BrushwoodBuddies.lib.managers.gui.EndingScreenManager.EndingScreenModeType.OnlineSync, ModeId);
			}

			Mode = EndingScreenManager.EndingScreenModeType.Leaderboard;
			AutoNextModeIn = -1;
		}

		private void updateScoreScreen (GameTime gameTime)
		{
			// Picks up a rank the Steam upload reported after show ran. The stored values are set
			// back to -1, so each result is applied once.
			if (M.Steam.IsActive && M.Game.Player.Leaderboards.SteamResultRank >= 0) {
				this.Rank = M.Game.Player.Leaderboards.SteamResultRank;
				this.PrevRank = M.Game.Player.Leaderboards.SteamResultPrevRank;
				this.NewPersonalBest = Rank > 0;
				M.Game.Player.Leaderboards.SteamResultRank = -1;
				M.Game.Player.Leaderboards.SteamResultPrevRank = -1;
			}

			Vector2 creaturePositionOffset = M.Screen.ScreenCenter + new Vector2 (0, 150);
			for (int i = 0; i < Creatures.Count; i++) {
				// X offsets run -150, -75, 0, 75, 150 for the five creatures, so the row is
				// centered 150 pixels below screen center.
				Creatures [i].BodilyPart.Center = creaturePositionOffset + new Vector2 (-150 + i * 75, 0);
				Creatures [i].update (gameTime);
				// An idle creature is restarted with animate(4), so the creatures keep animating.
				if (!((LORDELOR.agent.VisualAnimated)Creatures [i].VisualPart).IsAnimating) {
					((LORDELOR.agent.VisualAnimated)Creatures [i].VisualPart).animate (4);
				}
			}

			for (int i = 0; i < Items.Count; i++) {
				Items [i].update (gameTime);
				// An icon turns invisible when it reaches the score; it is removed, the score
				// pops, and white score particles burst at ScorePosition.
				if (!Items [i].IsVisible) {
					Items.RemoveAt (i);
					ScorePop.reset (true);
					M.Draw.Particles.getEmitter (ParticleEmitterName.Score).EmitterType.ParticleColor.SampleStart = Color.White;
					M.Draw.Particles.getEmitter (ParticleEmitterName.Score).EmitterType.ParticleColor.SampleEnd = Color.White;
					M.Draw.Particles.getEmitter (ParticleEmitterName.Score).emitAt (ScorePosition);
				}
			}

			// The countdown starts once every icon has landed. With no crafted items at all, it
			// starts on the first Scoring frame.
			if (Items.Count == 0 && AutoNextModeIn == -1) {
				AutoNextModeIn = M.Params.ScoringDisplayTime;
			}
		}

		private void updateLeaderboardScreen (GameTime gameTime)
		{
			setLeaderboardScreenPosition ();

			for (int i = 0; i < Entries.Count; i++) {
				Entries [i].Alpha = Alpha;
				Entries [i].update (gameTime);
			}
		}

		/// <summary>
		/// Rows are stacked 50 pixels apart from 310 above center, at x = center - 400. Each row's
		/// score width becomes the running maximum, so from the second call on every row shares the
		/// widest value. The separator row has width 0.
		/// </summary>
		private void setLeaderboardScreenPosition ()
		{
			for (int i = 0; i < Entries.Count; i++) {
				Entries [i].Position = M.Screen.Center + new Vector2 (-400, -310 + i * 50);
				MaxEntryScoreWidth = UtilMath.max (Entries [i].TextScoreLength, MaxEntryScoreWidth);
				Entries [i].TextScoreLength = MaxEntryScoreWidth;
			}
		}

		public void draw (GameTime gameTime)
		{
			if (IsVisible) {
				// Dark full-screen backdrop at 98% of the fade value, drawn under the rest of the
				// interface layer.
				M.Draw.draw (TextureName.WhitePixel, Vector2.Zero, null, new Color (15, 31, 37).setAlpha (Fade.Current * .98f),
					0f, Vector2.Zero, M.Screen.RealScreenSize.pointToVector2 (), (int)LayerType.Interface_1);

				if (Mode != EndingScreenManager.EndingScreenModeType.OnlineSync) {
					((Element)YesButton).draw (gameTime);
				}

				if (Mode == EndingScreenManager.EndingScreenModeType.Scoring) {
					drawScoreScreen (gameTime);
				} else if (Mode == EndingScreenManager.EndingScreenModeType.Leaderboard) {
					drawLeaderboardScreen (gameTime);
					((Element)ScopeButton).draw (gameTime);
				}

				// While syncing, a second 70% overlay and a spinning icon in the centre cover the
				// screen.
				if (M.Game.Player.Leaderboards.IsSyncing &&
					Mode == EndingScreenManager.EndingScreenModeType.OnlineSync) {
					M.Draw.draw (TextureName.WhitePixel, Vector2.Zero, null, new Color (15, 31, 37).setAlpha (.7f),
						0f, Vector2.Zero, M.Screen.RealScreenSize.pointToVector2 (), (int)LayerType.Interface_1);
					M.Draw.drawCentered (TextureName.Interface, M.Screen.ScreenCenter, new Rectangle (662, 534, 55, 55),
						Color.White, WaitForSyncRotation.Current, Vector2.One, (int)LayerType.Interface_2);
				}
			}
		}

		private void drawScoreScreen (GameTime gameTime)
		{
			M.Draw.drawTextCentered (FontName.BigNumbers, UtilFormat.toString (Score), ScorePosition, Color.White.setAlpha (Alpha),
				0, new Vector2 (ScorePop.Current), SpriteEffects.None, (int)LayerType.Interface_1);
			foreach (EndingScreenManager.ItemIcon item in Items) {
				item.draw (gameTime);
			}

			foreach (AgentCreatureDummy creature in Creatures) {
				creature.draw (gameTime);
			}

			// The reveal lines are drawn only while the countdown runs, and each appears once its
			// threshold in update has been passed.
			if (AutoNextModeIn > 0) {
				if (AutoNextModeIn <= M.Params.ScoringDisplayTime - 3000 && Medal > 0) {
					// Medal cell x is 97 + (Medal - 1) * 36, so medals 1, 2 and 3 read from x 97,
					// 133 and 169.
					M.Draw.draw (TextureName.Interface, ScorePosition + new Vector2 (ScoreTextWidth / 2f + 10, -23),
						new Rectangle (97 + (Medal - 1) * 36, 398, 35, 35), new Color (1f, 1f, 1f, Fade.Current * .98f),
						0f, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
				}

				if (NewPersonalBest && AutoNextModeIn <= M.Params.ScoringDisplayTime - 2000 && Rank > 0) {
					TextFontDescriptor bestDesc = new TextFontDescriptor (
						3, M.Gui.Localization.get (TextFlag.Leaderboards, 1)
					);
					M.Draw.drawTextCentered (bestDesc.Font, bestDesc.Text, ScorePosition + new Vector2 (0, 25),
						new Color (255, 204, 66).setAlpha (Alpha), NewBestRotation.Current, new Vector2 (.25f * NewBestScale.Current),
						SpriteEffects.None, (int)LayerType.Interface_1);
				}

				// The "#" in the localized rank text is replaced by Rank. A second line with
				// PrevRank is added only when the run beat an earlier entry that had a numerically
				// larger, that is worse, rank.
				if (AutoNextModeIn <= M.Params.ScoringDisplayTime - 4000 && Rank > 0) {
					TextFontDescriptor rankDesc = new TextFontDescriptor (
						3,
						M.Gui.Localization.get (TextFlag.Leaderboards, 0).Replace ("#", UtilFormat.toString (Rank))
					);
					M.Draw.drawTextCentered (rankDesc.Font, rankDesc.Text, ScorePosition + new Vector2 (0, 60),
						new Color (255, 204, 66).setAlpha (Alpha), 0f, new Vector2 (1f), SpriteEffects.None, (int)LayerType.Interface_1);

					if (PrevRank > 0 && PrevRank < Rank && NewPersonalBest) {
						rankDesc = new TextFontDescriptor (0,
							M.Gui.Localization.get (TextFlag.Leaderboards, 4).Replace ("#", UtilFormat.toString (PrevRank)));
						M.Draw.drawTextCentered (rankDesc.Font, rankDesc.Text, ScorePosition + new Vector2 (0, 90),
							new Color (255, 204, 66).setAlpha (Alpha), 0f, new Vector2 (1f), SpriteEffects.None, (int)LayerType.Interface_1);
					}
				}
			}
		}

		private void drawLeaderboardScreen (GameTime gameTime)
		{
			foreach (EndingScreenManager.Entry entry in Entries) {
				entry.draw (gameTime);
			}

			// Lines under the rows are positioned from the last row, so nothing is drawn when
			// Entries is empty.
			if (Entries.Count > 0) {
				UtilDraw.drawLine (Entries.Last ().Position + new Vector2 (0, 80), Entries.Last ().Position + new Vector2 (800, 80),
					new Color (1f, 1f, 1f, Alpha), 5, (int)LayerType.Interface_1);

				Scenario scenario = M.Game.Scenarios.Scenarios [ModeId];

				// The four placeholders #1 to #4 in the localized text are replaced with best
				// rank, best score, scenario name and leaderboard version.
				if (Rank > 0 && !M.Steam.IsActive) {
					TextFontDescriptor bestScoreDesc = new TextFontDescriptor (0,
						M.Gui.Localization.get (TextFlag.Leaderboards, 3).Replace ("#1", UtilFormat.toString (BestRank))
							.Replace ("#2", UtilFormat.toString (BestScore)).Replace ("#3", scenario.Name).Replace ("#4", UtilFormat.toString (M.Params.LeaderboardVersion)));
					M.Draw.drawText (bestScoreDesc.Font, bestScoreDesc.Text, Entries.Last ().Position + new Vector2 (0, 100),
						new Color (91, 255, 133).setAlpha (Alpha), (int)LayerType.Interface_1);
				}

				TextFontDescriptor bronze = new TextFontDescriptor (0, UtilFormat.toString (scenario.PointsForBronze));
				TextFontDescriptor silver = new TextFontDescriptor (0, UtilFormat.toString (scenario.PointsForSilver));
				TextFontDescriptor gold = new TextFontDescriptor (0, UtilFormat.toString (scenario.PointsForGold));
				float spaceFont = 5f;
				float spaceImage = 17f;
				// Three icon-and-number pairs for bronze, silver and gold. totalWidth adds their
				// text widths, three 17-pixel icons and six 5-pixel gaps, so the group ends near
				// center + 400, the right end of the 800-pixel rule.
				float totalWidth = bronze.Bounds.X + silver.Bounds.X + gold.Bounds.X + 6 * spaceFont + 3 * spaceImage;

				Vector2 grid = new Vector2 (M.Screen.Center.X + 400 - totalWidth, Entries.Last ().Position.Y + 100);
				M.Draw.draw (TextureName.Interface, grid + new Vector2 (0f, 2f), new Rectangle (43, 398, 17, 17), new Color (1f, 1f, 1f, Alpha),
					0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
				M.Draw.drawText (bronze.Font, bronze.Text, grid + new Vector2 (spaceImage + spaceFont, 0), new Color (1f, 1f, 1f, Alpha),
					(int)LayerType.Interface_1);
				M.Draw.draw (TextureName.Interface, grid + new Vector2 (bronze.Bounds.X + spaceImage + 2 * spaceFont, 2f),
					new Rectangle (61, 398, 17, 17), new Color (1f, 1f, 1f, Alpha),
					0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
				M.Draw.drawText (silver.Font, silver.Text, grid + new Vector2 (bronze.Bounds.X + 2 * spaceImage + 3 * spaceFont, 0),
					new Color (1f, 1f, 1f, Alpha), (int)LayerType.Interface_1);
				M.Draw.draw (TextureName.Interface, grid + new Vector2 (bronze.Bounds.X + silver.Bounds.X + 2 * spaceImage + 4 * spaceFont, 2f),
					new Rectangle (79, 398, 17, 17), new Color (1f, 1f, 1f, Alpha),
					0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
				M.Draw.drawText (gold.Font, gold.Text, grid + new Vector2 (bronze.Bounds.X + silver.Bounds.X + 3 * spaceImage + 5 * spaceFont, 0),
					new Color (1f, 1f, 1f, Alpha), (int)LayerType.Interface_1);
			}
		}

		/// <summary>
		/// Switches to the OnlineSync spinner without rebuilding rows. clickScope clears IsActive
		/// first so that this call takes effect.
		/// </summary>
		public void showLoadingScreen ()
		{
			if (!IsActive) {
				M.Sound.stopMusic ();

				IsActive = true;
				IsVisible = true;
				IsScoringCanceled = false;
				Fade.swapSmart (false);
				Mode = EndingScreenManager.EndingScreenModeType.OnlineSync;

				AutoNextModeIn = -1;
				LastAutoNextModeIn = -1;

				Score = 0;
				Items.Clear ();
			}
		}

		public void show (EndingScreenManager.EndingScreenModeType mode, int scenarioId)
		{
			show (mode, scenarioId, true);
		}

		/// <summary>
		/// Clearing IsActive lets show run again while the screen is up. The fade is left alone so
		/// the screen does not flash.
		/// </summary>
		public void reshow (EndingScreenManager.EndingScreenModeType mode, int scenarioId)
		{
			IsActive = false;
			show (mode, scenarioId, false);
		}

		/// <summary>
		/// Resets all per-show state, queues one icon per crafted item and scores a finished run in
		/// Scoring mode. It then builds the leaderboard rows. It does nothing while already active.
		/// </summary>
		public void show (EndingScreenManager.EndingScreenModeType mode, int scenarioId, bool swapFade)
		{
			if (!IsActive) {
				M.Sound.stopMusic ();

				IsActive = true;
				IsVisible = true;
				IsScoringCanceled = false;
				this.Mode = mode;
				if (swapFade) {
					Fade.swapSmart (false);
				}
				// Both buttons' hover scales are reset to their unhovered end state, so neither
				// opens looking hovered.
				if (YesButton.DynHoverScale.IsSwapped) {
					YesButton.DynHoverScale.swap (false);
				}
				YesButton.DynHoverScale.setToEnd ();

				if (ScopeButton.DynHoverScale.IsSwapped) {
					ScopeButton.DynHoverScale.swap (false);
				}
				ScopeButton.DynHoverScale.setToEnd ();

				AutoNextModeIn = -1;
				LastAutoNextModeIn = -1;

				Score = 0;
				Items.Clear ();

				if (M.Game.State.CraftedItems != null) {
					// Items and scores are paired by index, up to the shorter of the two lists.
					for (int i = 0; i < M.Game.State.CraftedItems.Count && i < M.Game.State.CraftedItemScores.Count; i++) {
						this.Items.Add (
							new BrushwoodBuddies.lib.managers.gui.EndingScreenManager.ItemIcon (M.Game.State.CraftedItems [i],
								M.Game.State.CraftedItems.Count, M.Game.State.CraftedItemScores [i])
						);
					}
				}

				M.Gui.ScoreSlides.Slides.Clear ();

				ModeId = scenarioId;

				LeaderboardEntry bestOwnAfter = null;
				Rank = 0;
				PrevRank = 0;
				Medal = 0;
				BestScore = 0;
				NewPersonalBest = false;
				LeaderboardEntry currentEntry = null;

				if (mode == EndingScreenManager.EndingScreenModeType.Scoring) {
					int currentScore = M.Game.State.Score;
					// The best entry is read before addEntry, so PrevRank reflects standing before
					// this run.
					LeaderboardEntry bestOwnBefore = M.Game.Player.Leaderboards.getBestOwnEntry (ModeId);

					M.Game.Player.Leaderboards.addEntry (ModeId, currentScore);
					currentEntry = M.Game.Player.Leaderboards.LastAddedOwnEntry;
					M.Game.Player.Leaderboards.uploadAndRefresh (ModeId);

					bestOwnAfter = M.Game.Player.Leaderboards.getBestOwnEntry (ModeId);
					if (currentEntry != null) {
						this.Rank = currentEntry.Rank;
						if (bestOwnBefore != null) {
							this.PrevRank = bestOwnBefore.Rank;
						} else {
							this.PrevRank = 0;
						}
						this.Medal = currentEntry.Medal;

						this.BestScore = bestOwnAfter != null ? bestOwnAfter.Score : -1;
						// BestScore is -1 when no best entry is found, so any score then counts as
						// a new best.
						this.NewPersonalBest = currentScore >= BestScore;
					}
				} else {
					if (mode == EndingScreenManager.EndingScreenModeType.OnlineSync &&
						!M.Steam.IsActive) {
						currentEntry = M.Game.Player.Leaderboards.LastAddedOwnEntry;
					}

					bestOwnAfter = M.Game.Player.Leaderboards.getBestOwnEntry (ModeId);

					if (bestOwnAfter != null) {
						this.Rank = bestOwnAfter.Rank;
						this.Medal = bestOwnAfter.Medal;
						this.BestScore = bestOwnAfter.Score;
						this.NewPersonalBest = false;
					}
				}

				if (bestOwnAfter != null) {
					BestRank = bestOwnAfter.Rank;
				} else {
					BestRank = 0;
				}

				Entries.Clear ();
				MaxEntryScoreWidth = 0;

				System.Collections.Generic.List<LeaderboardEntry> bestEntries = M.Game.Player.Leaderboards.getBest (ModeId, 10);

				// With no specific entry to mark, the best own entry is highlighted instead.
				if (currentEntry == null) {
					currentEntry = bestOwnAfter;
				}

				bool currentEntryIsInTopTen = false;
				if (currentEntry != null) {
					foreach (LeaderboardEntry bestEntry in bestEntries) {
						// The comparison is by reference, so only the same leaderboard object
						// counts as in the top ten.
						if ((object)bestEntry == (object)currentEntry) {
							currentEntryIsInTopTen = true;
							break;
						}
					}
				}

				if (currentEntryIsInTopTen) {
					for (int i = 0; i < bestEntries.Count; i++) {
						this.Entries.Add (new EndingScreenManager.Entry (bestEntries.ElementAt (i), currentEntry));
					}
				} else {
					// The top of the board shows at most 5 entries when a separate own section
					// follows, else at most 10. With 10 top entries and the player outside them, 5
					// show, then a separator. emptyLinesToFilln = 10 - 5 - 1 = 4, so 4 entries are
					// requested from place Place - 3.
					int maxPlayers = UtilMath.min (currentEntry != null ? 5 : 10, bestEntries.Count);
					for (int i = 0; i < maxPlayers; i++) {
						this.Entries.Add (new EndingScreenManager.Entry (bestEntries.ElementAt (i), currentEntry));
					}
					if (currentEntry != null) {
						this.Entries.Add (new EndingScreenManager.Entry ());

						int emptyLinesToFilln = 10 - maxPlayers - 1;
						if (emptyLinesToFilln >= 2) {
							int ranking = currentEntry.Place - (emptyLinesToFilln - 1);

							System.Collections.Generic.List<LeaderboardEntry> playersAroundMe =
							   M.Game.Player.Leaderboards.getBestFromPlace (ModeId, ranking, emptyLinesToFilln);

							for (int i = 0; i < playersAroundMe.Count; i++) {
								this.Entries.Add (new EndingScreenManager.Entry (playersAroundMe.ElementAt (i), currentEntry));
							}
						}
					}
				}
				// Positions are set here once so the first drawn frame is laid out before update
				// runs.
				setLeaderboardScreenPosition ();
			}
		}

		public void hide ()
		{
			if (IsActive) {
				IsActive = false;
				Fade.swapSmart (true);

				// The profile is saved once per hide, when the screen leaves its active state.
				M.Game.saveProfile ();

				CurrentMenuPointer = 0;
			}
		}

		/// <summary>
		/// Reports SessionWon, returns to the main menu, opens its scoreboard selection and stops
		/// any countdown.
		/// </summary>
		public void end ()
		{
			M.Game.Events.notifyBaseEvent (GameEventHandler.GameEventType.SessionWon);
			M.Game.changeMode (GameStateManagerImpl.GameMode.MainMenu);
			M.Gui.MainMenu.ScoreBoardSelection.show ();
			AutoNextModeIn = -1;
			LastAutoNextModeIn = -1;
		}

		public void clickYes (LORDELOR.managers.gui.Element sender)
		{
			yes (false);
		}

		/// <summary>
		/// Advances one step: from Scoring to OnlineSync, dropping any icons still in flight so
		/// their points are never added, or from Leaderboard to the main menu. In OnlineSync it
		/// does nothing.
		/// </summary>
		private void yes (bool playSound)
		{
			if (playSound) {
				M.Sound.play (SoundName.Click);
			}

			if (Mode == EndingScreenManager.EndingScreenModeType.Scoring) {
				IsScoringCanceled = false;
				AutoNextModeIn = -1;
				LastAutoNextModeIn = -1;
				Items.Clear ();
				Mode = EndingScreenManager.EndingScreenModeType.OnlineSync;
			} else if (Mode == EndingScreenManager.EndingScreenModeType.Leaderboard) {
				end ();
			}
		}

		public void clickScope (LORDELOR.managers.gui.Element sender)
		{
			// Toggles between global and friends-only boards, shows the spinner and asks for a
			// fresh upload. The OnlineSync path in update then rebuilds the rows when syncing
			// ends.
			if (M.Steam.IsActive) {
				IsScopeGlobal = !IsScopeGlobal;
				M.Game.Player.Leaderboards.IsSteamFriendsOnly = !this.IsScopeGlobal;
				IsActive = false;
				M.Gui.EndingScreen.showLoadingScreen ();
				M.Game.Player.Leaderboards.uploadAndRefresh (ModeId);
			}
		}

		/// <summary>
		/// One leaderboard row. When Parent is null it is the separator line drawn between the top
		/// entries and the player's own section.
		/// </summary>
		public class Entry
		{
			public BrushwoodBuddies.lib.managers.game.LeaderboardEntry Parent;

			public bool IsOwn;

			public float Alpha;

			public Microsoft.Xna.Framework.Vector2 Position;

			public Microsoft.Xna.Framework.Color Color;

			public string TextRank;

			public string TextScore;

			public string TextName;

			public Microsoft.Xna.Framework.Graphics.Texture2D Avatar;

			public int TextScoreLength;

			public Entry ()
			{
			}

			public Entry (BrushwoodBuddies.lib.managers.game.LeaderboardEntry parent, BrushwoodBuddies.lib.managers.game.LeaderboardEntry current)
			{
				this.Parent = parent;

				Alpha = 1f;
				Position = Vector2.Zero;
				Color = Color.White;

				// The highlighted entry is green; the player's other entries get a paler green,
				// and all the rest are white.
				if (current != null && (object)parent == (object)current) {
					Color = new Color (91, 255, 133);
				} else if (parent.isOwnEntry ()) {
					Color = new Color (204, 255, 212);
				}

				TextRank = UtilFormat.toString (parent.Rank) + ".";
				TextScore = UtilFormat.toString (parent.Score);
				// Measured in the row font so setLeaderboardScreenPosition can align the avatar
				// and name columns.
				TextScoreLength = (int)UtilText.measure ((int)FontName.MediumText, TextScore).X;
				TextName = parent.Name;
				Avatar = parent.Avatar;
			}

			public void update (Microsoft.Xna.Framework.GameTime gameTime)
			{
			}

			public void draw (Microsoft.Xna.Framework.GameTime gameTime)
			{
				if (Parent != null) {
					drawText (TextRank, new Vector2 (50, 0), Color);
					if (Parent.Medal > 0) {
						drawMedal (Parent.Medal, new Vector2 (0, 4));
					}
					drawText (TextScore, new Vector2 (150, 0), Color);
					drawAvatar ();
					// Columns: medal at 0, rank at 50, score at 150, avatar at 230 plus the shared
					// score width, and the name 40 pixels after that.
					drawText (TextName, new Vector2 (230 + TextScoreLength + 40, 0), Color);
				} else {
					drawText (M.Gui.Localization.get (TextFlag.Leaderboards, 2), new Vector2 (10, -8f), Color.White);
				}
			}

			private void drawText (string text, Vector2 offset, Color color)
			{
				M.Draw.drawText (FontName.MediumText, text, Position + offset, color.setAlpha (Alpha),
				0, Vector2.Zero, Vector2.One, SpriteEffects.None, (int)LayerType.Interface_1);
			}

			private void drawMedal (int medal, Vector2 offset)
			{
				M.Draw.draw (TextureName.Interface, Position + offset, new Rectangle (97 + (medal - 1) * 36, 398, 35, 35), new Color (1f, 1f, 1f, Alpha),
				0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
			}

			private void drawAvatar ()
			{
				if (Avatar != null) {
					// A one-pixel border is cropped off each side of the avatar texture.
					M.Draw.draw (Avatar, Position + new Vector2 (230 + TextScoreLength, 7), new Rectangle (1, 1, Avatar.Width - 2, Avatar.Height - 2),
						new Color (1f, 1f, 1f, Alpha), 0, Vector2.Zero, Vector2.One, (int)LayerType.Interface_1);
				}
			}
		}

		/// <summary>
		/// One crafted item that waits a random delay, then flies from off-screen into the score
		/// and adds its points when it lands.
		/// </summary>
		public class ItemIcon
		{
			public bool IsVisible;

			public int Item;

			public int Score;

			public Microsoft.Xna.Framework.Vector2 Position;

			public int StartDelay;

			public float RandomSpeedFactor;

			public ItemIcon (int item, int totalCount, int score)
			{
				this.Item = item;
				Position = M.Screen.sampleRandomOutOfScreenPosition (50f);
				IsVisible = true;
				// The delay ceiling grows by 1000 ms for every 20 items: with 40 items, round(2) *
				// 1000 + 5000 gives 7000 ms. StartDelay is this ceiling scaled by randomFloat().
				int slideDelayMax = 5000 + (int)UtilMath.round (totalCount * 0.05f) * 1000;
				this.StartDelay = (int)UtilMath.round (UtilRandom.randomFloat () * slideDelayMax);
				this.Score = score;
				// A speed factor just above 1, so icons launched together still land at different
				// times.
				RandomSpeedFactor = 1 + UtilRandom.randomFloat (.1f);
			}

			public void update (Microsoft.Xna.Framework.GameTime gameTime)
			{
				if (IsVisible) {
					StartDelay -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
					if (StartDelay <= 0) {
						StartDelay = 0;
					}

					if (StartDelay == 0) {
						Vector2 target = M.Gui.EndingScreen.ScorePosition;
						float delta = (target - Position).Length ();
						// Within 30 pixels the icon bursts and adds its Score to the shared
						// EndingScreen instance, not to any manager passed in.
						if (delta <= 30f) {
							M.Sound.play (SoundName.Burst);
							IsVisible = false;
							M.Gui.EndingScreen.Score += Score;
						} else {
							Vector2 dir = target - Position;
							dir.Normalize ();
							// The step per update is clamp(distance / 500, .1, 1) * 20 * speed
							// factor. At 250 pixels away that is 0.5 * 20 = 10 pixels times the
							// factor. The icon slows as it closes in but never drops below 2
							// pixels times the factor.
							Position += dir * new Vector2 (UtilMath.force (delta / 500f, .1f, 1f) * 20 * RandomSpeedFactor);
						}
					}
				}
			}

			public void draw (Microsoft.Xna.Framework.GameTime gameTime)
			{
				if (IsVisible) {
					// Item holds an item type id, used here as the key into ItemsByType.
					BrushwoodBuddies.lib.managers.game.Item itemObj = M.Game.Items.ItemsByType [Item];
					M.Draw.drawCentered (itemObj.getTextureId (), Position, itemObj.getSource (), new Color (1f, 1f, 1f, M.Gui.EndingScreen.Alpha),
						0, Vector2.One, (int)LayerType.Interface_1);
				}
			}
		}

		/// <summary>
		/// Scoring flies items into the score, OnlineSync waits for the leaderboard refresh, and
		/// Leaderboard shows the ranked rows.
		/// </summary>
		public enum EndingScreenModeType
		{
			Scoring,
			OnlineSync,
			Leaderboard
		}
	}
}
