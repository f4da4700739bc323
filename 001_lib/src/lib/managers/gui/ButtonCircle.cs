/*
 * A circular interface button whose drawn scale combines several parts: a base scale, a hover
 * animation offset, enlargement when a gamepad or keyboard menu has selected it, and a focus
 * factor. Each update advances both animations and recomputes Scale, either from the
 * screen-dependent button scale or directly from BaseScale. It then runs the base update.
 * Afterwards it steers the hover animation toward the current hover state. setMenuSelection only
 * changes BaseScale, so its effect shows up in the next update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.managers.gui;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonCircle : Button
	{
		public Dynamic DynJitter;
		public Dynamic DynHoverScale;

		public float BaseScale;
		public float OriginalBaseScale;
		public bool IsAdaptingScaleToScreenSize;

		public int AdditionalTag;
		public int Data;

		public bool IsChangingOnHover;

		public bool IsMenuSelected;
		public int MenuLine;
		public int MenuOrderIndex;
		
		public ButtonCircle(Rectangle source, float scale, bool adaptScreenSize)
			: base ((int)TextureName.Interface, Vector2.Zero, new Point (150, 150), 6)
		{
			IsAdaptingScaleToScreenSize = adaptScreenSize;

			Source = source;
			BaseScale = scale;
			OriginalBaseScale = scale;
			// DynHoverScale is still null at this point, which is why setDynamicScale null-checks
			// it. BaseScale must be assigned before this call.
			setDynamicScale (1f);

			DynJitter = new Dynamic (Dynamic.Style.Cosine,
				new float[]{ 0f, 1f, -1f, 0.5f, -0.3f, 0.2f, -0.1f, 0.05f, -0.01f, 0f },
				new float[]{ 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.05f, 0.025f, 0.0002f }
			);

			DynHoverScale = new Dynamic (
				Dynamic.Style.Cosine,
				new float[]{ 1.09f, 1.095f, 1.075f, 1.05f, 0.975f, 1f },
				new float[]{ 0.001f, 0.002f, 0.003f, 0.004f, 0.005f });
			// Starting at the end frame keeps the hover offset (Current - 1) at zero until the
			// pointer first hovers.
			DynHoverScale.setToEnd ();

			EffectHighlightColor = new Color (173, 67, 255);

			ClickSoundId = 0;

			IsChangingOnHover = true;

			IsMenuSelected = false;
			MenuLine = -1;
			MenuOrderIndex = -1;
		}

		public void setMenuSelection(int menuLine, int menuPointer)
		{
			// Selection needs a non-negative MenuLine matching the active line, and gamepad or
			// keyboard as the primary input. Otherwise BaseScale falls back to OriginalBaseScale.
			if (MenuLine >= 0 && MenuLine == menuLine && (M.Input.IsGamepadPrimaryUse || M.Input.IsKeyboardPrimaryUse)) {
				IsMenuSelected = MenuOrderIndex >= 0 && MenuOrderIndex == menuPointer;
				if (IsMenuSelected) {
					// Combined with the 1.5 factor in setDynamicScale, a selected button with
					// OriginalBaseScale 1 and scale 1 reaches 1.4 × 1.5 = 2.1, plus the hover
					// offset.
					BaseScale = OriginalBaseScale * 1.4f;
				} else {
					BaseScale = OriginalBaseScale;
				}
			} else {
				BaseScale = OriginalBaseScale;
			}
		}

		public void setDynamicScale(float scale)
		{
			// The hover offset is added, not multiplied. For example, BaseScale 0.28, scale 1 and
			// Current 1 give 0.28, and Size becomes 150 × 0.28 = 42 for a 150-pixel source.
			float hover = DynHoverScale != null ? DynHoverScale.Current - 1f : 0f;
			scale = BaseScale * scale * (IsMenuSelected ? 1.5f : 1f) + hover;

			Scale = new Vector2 (scale);
			OriginScale = Scale.clone ();

			// Source must hold a value here, since Value is read unconditionally.
			Size = new Point (UtilMath.round (Source.Value.Width * scale), UtilMath.round (Source.Value.Height * scale));
		}

		public override void update(GameTime gameTime)
		{
			DynJitter.update (gameTime);
			DynHoverScale.update (gameTime);

			if (IsAdaptingScaleToScreenSize) {
				setDynamicScale (M.Params.getIngameButtonScale ());
			} else {
				// This path skips setDynamicScale, so Size is not recomputed and the menu 1.5
				// factor is not applied.
				Scale = new Vector2(BaseScale + DynHoverScale.Current - 1f);
			}

			Scale = Scale * (IsFocused ? 1f + FocusScale : 1f);

			base.update (gameTime);

			// Acts when the hover state and IsSwapped disagree. A running animation only gets a
			// faster ProgressFactor of 5. A finished one is swapped and restarted at factor 2.
			if (InputHover.IsActive && !DynHoverScale.IsSwapped || !InputHover.IsActive && DynHoverScale.IsSwapped) {
				if (DynHoverScale.Active) {
					DynHoverScale.ProgressFactor = 5f;
				} else {
					DynHoverScale.swap (true, true);
					DynHoverScale.ProgressFactor = 2f;
				}
			}
		}

		public void jitter()
		{
			DynJitter.reset (true);
		}
	}
}
