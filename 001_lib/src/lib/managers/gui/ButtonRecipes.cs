/*
 * Drives the button that toggles the recipe screen; it slides in and out with the board like the
 * crafting button, shifted by an offset blended from the screen's trim factor. Visibility follows
 * RecipeScreen.isAllowed every frame. While IsGlowing it also draws a tinted silhouette whose
 * alpha follows Glow, and hovering clears IsGlowing.
 */
using Microsoft.Xna.Framework;

using LORDELOR.common;
using LORDELOR.managers.gui;


namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonRecipes : ButtonCircle
	{
		public Dynamic FadeIn;
		public Dynamic Glow;
		public bool IsGlowing;
		public int LastDiscoveredItemIndex;

		public ButtonRecipes() : base(new Rectangle(901,0,150,150), 0.28f, false)
		{	
			#region fade dynamics
			FadeIn = new Dynamic(Dynamic.Style.Bounce,
			new float[]{0, 0.7f, 0.8f, 0.9f, 0.95f, 1, 1.05f, 0.975f, 1.015f, 1},
			new float[]{0.025f, 		0.0175f, 0.015f, 	0.0125f, 	0.01f, 		0.0075f, 	0.005f, 	0.0025f, 	0.001f});
			#endregion
			OnLeftClick = clickRecipeButton;
			GlobalBlockIndex = 0;
			// Activated at once, so Glow keeps animating even while IsGlowing is false; it only
			// shows through the silhouette in draw.
			Glow = new Dynamic(Dynamic.Style.Bump, new float[]{0,0.75f}, new float[]{0.015f});
			Glow.activate();
			LastDiscoveredItemIndex = -1;
		}

		public void notifyBoardStart()
		{
			if (FadeIn.IsSwapped) FadeIn.swap(true);
			else FadeIn.reset(true);
		}

		public void notifyBoardEnd()
		{
			if (!FadeIn.IsSwapped) FadeIn.swap(true);
			else FadeIn.reset(true);
		}

		public override void update(GameTime gameTime)
		{
			#region fade
			FadeIn.update(gameTime);
			Glow.update(gameTime);
			Color = Util.setAlpha(Color, FadeIn.Current*FadeIn.Current);
			// Reassigned every update, so setting Visible elsewhere does not last.
			Visible = M.Gui.RecipeScreen.isAllowed();
			Position = new Vector2(M.Screen.RealScreenSizeHalf.X,M.Screen.RealScreenSize.Y+M.Params.getIngameButtonOffset().Y*FadeIn.Current+getRecipesButtonOffsetY())+
				new Vector2(DynJitter.Current*M.Params.ButtonJittering,0);
			base.update(gameTime);
			if (InputHover.IsActive) IsGlowing = false;
			#endregion
		}

		float getRecipesButtonOffsetY()
		{ return M.Params.RecipesButtonOffsetMin+(M.Params.RecipesButtonOffsetMax-M.Params.RecipesButtonOffsetMin)*M.Screen.ResolutionTrimFactorY;
		}
					
		public override void draw(GameTime gameTime)
		{	
			#region button
			base.draw(gameTime);
			if (Visible && IsGlowing) M.Draw.drawSilhouette(TextureId, Position, Source, Util.setAlpha(new Color(101,93,255),Glow.Current), Rotation, Origin, Scale, Layer);
			#endregion
		}
					
		void clickRecipeButton(Element sender)
		{ 
			if (M.Gui.RecipeScreen.IsActive) M.Gui.RecipeScreen.hide();
			else M.Gui.RecipeScreen.show(true, true);
		}

		public void notifyItemDiscovery(int itemIndex)
		{ if (!M.Game.State.IsInBoardStartingMode)
			{ 
				jitter();
				#region particles
				M.Draw.Particles.getEmitter(ParticleEmitterName.BurstTravelBubble).emitAt(Position);
				#endregion
			}
		}
	}
}
