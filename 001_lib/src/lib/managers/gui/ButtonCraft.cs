/*
 * Drives the crafting button, which slides up from the bottom edge at board start and away at
 * board end. Clicking it asks the board to craft its selection, and an item line under it shows
 * the selected and potential outcome items. Each update sets its sprite and jitter timing from
 * whether the board selection is perfect. It then derives alpha and position from FadeIn and
 * places the item line at the position without jitter. In score mode with a perfect selection it
 * looks up the matching recipe's score, which draw puts into the label.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers.gui;
using LORDELOR.common;

using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.gui;



namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonCraft : ButtonCircle
	{
		public RecipeLine Items;
		public Dynamic FadeIn;
		/// <summary>
		/// True for one update when the selection has just become perfect: cooldown still full and
		/// no jitter started in the previous update.
		/// </summary>
		public bool StartedJitteringPhase;
		public bool StartedJitteringThisTurn;
		public int JitterCooldown;
		public int NextCraftScore;
		
		public ButtonCraft() : base(new Rectangle(1,0,150,150), 1, true)
		{
			AltSource = new Rectangle(901,151,150,150);
			OnLeftClick = clickCraft;
			Items = new RecipeLine(Layer, false, true);
			#region misc
			FadeIn = new Dynamic(Dynamic.Style.Bounce,
			new float[]{0, 0.7f, 0.8f, 0.9f, 0.95f, 1, 1.05f, 0.975f, 1.015f, 1},
			new float[]{0.025f, 		0.0175f, 0.015f, 	0.0125f, 	0.01f, 		0.0075f, 	0.005f, 	0.0025f, 	0.001f});
			StartedJitteringPhase = false;
			StartedJitteringThisTurn = false;
			JitterCooldown = M.Params.CraftingButtonJitteringCooldown;
			GlobalBlockIndex = 0;
			ClickSoundId = -1;
			NextCraftScore = 0;
			#endregion
		}

		public void notifyBoardStart()
		{
			if (FadeIn.IsSwapped) FadeIn.swap(true);
			else FadeIn.reset(true);
			#region items
			// Empty lists clear the item line left over from the previous board.
			Items.show(new List<int>(), new List<int>(), true);
			#endregion
		}

		public void notifyBoardEnd()
		{
			if (!FadeIn.IsSwapped) FadeIn.swap(true);
			else FadeIn.reset(true);
		}

		public override void update(GameTime gameTime)
		{
			StartedJitteringPhase = false;
			if (!StartedJitteringThisTurn && 
				M.Game.State.Board.IsSelectionPerfect 
				&& JitterCooldown == M.Params.CraftingButtonJitteringCooldown) 
				StartedJitteringPhase = true;

			StartedJitteringThisTurn = false;

			if (M.Game.State.Board.IsSelectionPerfect)
			{IsAltSourceInUse = false;
			// jittering
				JitterCooldown -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
				if (JitterCooldown <= 0) JitterCooldown = 0;
				// A jitter waits for the previous one to finish and for the cooldown to run out;
				// while hovered the jitter is skipped but the cooldown still restarts.
				if (!DynJitter.Active && JitterCooldown <= 0) 
				{	if (!InputHover.IsActive) jitter();
					StartedJitteringThisTurn = true;
					JitterCooldown = M.Params.CraftingButtonJitteringCooldown;
				}
			}
			else 
			{ IsAltSourceInUse = true; 
				// Any imperfect selection refills the cooldown, so the first jitter comes a full
				// cooldown after the selection becomes perfect.
				JitterCooldown = M.Params.CraftingButtonJitteringCooldown;
			}
			#region misc
			FadeIn.update(gameTime);
			// Squaring makes alpha trail the slide: FadeIn 0.5 gives alpha 0.25.
			Color = Util.setAlpha(Color, FadeIn.Current*FadeIn.Current);
			Vector2 jitterOffset = new Vector2(DynJitter.Current*M.Params.ButtonJittering,0);
			// At FadeIn 0 the button sits on the bottom edge and moves by the full Y offset at 1;
			// it shifts left by the X offset while the discard button is visible.
			Vector2 startingBasePosition = new Vector2(M.Screen.RealScreenSizeHalf.X,M.Screen.RealScreenSize.Y+M.Params.getIngameButtonOffset().Y*FadeIn.Current);
			Position = new Vector2(startingBasePosition.X+(M.Gui.IngameMenu.DiscardButton.Visible ? -M.Params.getIngameButtonOffset().X : 0),startingBasePosition.Y)+jitterOffset;
			base.update(gameTime);
			// Removing jitterOffset keeps the item line still while the button shakes.
			Items.Position = Position-jitterOffset+new Vector2(0, getItemOutcomeButtonOffsetY());
			Items.update(gameTime);
			#endregion
			NextCraftScore = 0;
			if (M.Game.State.Scenario.IsScoreMode && M.Game.State.Board.IsSelectionPerfect) 
			{ Recipe perfectFit = M.Game.Recipes.getPerfectFit(M.Game.State.Board.SelectedItems);
				NextCraftScore = perfectFit.getScore();
			}
		}

		float getItemOutcomeButtonOffsetY()
		{ return M.Params.ItemOutcomeButtonOffsetYMin+(M.Params.ItemOutcomeButtonOffsetYMax-M.Params.ItemOutcomeButtonOffsetYMin)*M.Screen.ResolutionTrimFactorY;
		}

		float getItemOutcomeScale()
		{ return M.Params.ItemOutcomeScaleMin+(M.Params.ItemOutcomeScaleMax-M.Params.ItemOutcomeScaleMin)*M.Screen.ResolutionTrimFactor;
		}
					
		public override void draw(GameTime gameTime)
		{	
			#region button and items
			base.draw(gameTime);
			if (!M.Params.TrailerVersion) Items.draw(gameTime);
			#endregion
			#region icon above button
			if (InputHover.IsActive) 
				M.Draw.drawCentered(TextureName.Interface, Position+new Vector2(-Size.X/2,0), new Rectangle(405,542,45,45), Color.White, 0, Vector2.One, Layer);
			if (Visible)
			{
				string buttonText = "";
				// NextCraftScore is only nonzero for a perfect selection in score mode; the
				// label's # placeholder takes that score.
				if (M.Game.State.Scenario.IsScoreMode && NextCraftScore > 0)
					buttonText = M.Gui.Localization.get(TextFlag.Labels,4).Replace("#",UtilFormat.toString(NextCraftScore));
				else buttonText = M.Gui.Localization.get(TextFlag.Labels,0);

				Vector2 textOffset = Position+new Vector2(0,Size.Y*0.4f);
				M.Draw.drawCentered(TextureName.Interface, textOffset, new Rectangle(611, 459, 135, 24), Color, 0, Vector2.One, Layer);
				M.Draw.drawTextCentered(FontName.Normal, buttonText, textOffset, Color, 0, Vector2.One, SpriteEffects.None, Layer, 0, default(Color));
			}
			#endregion
		}
					
		void clickCraft(Element sender) { M.Game.State.Board.performCrafting(); }

		public void notifySelectionChange() { Items.show(M.Game.State.Board.SelectedItems, M.Game.State.Board.PotentialOutcomeItems, true); }
	}
}
