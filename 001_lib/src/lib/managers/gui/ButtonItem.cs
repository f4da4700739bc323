/*
 * A square button shows an item icon and opens the recipe screen for that item when clicked. When
 * IsRespectingDiscovery is set and the player has not discovered the item, the icon is hidden and
 * a dark silhouette with an overlay is drawn in its place. Hover scaling works as on the circular
 * buttons, with DynHoverScale steered by the hover state. Its offset is added in the getFinalScale
 * override, not to Scale. Gamepad or keyboard menu selection enlarges the button by 1.2 and pins
 * the highlight effect at its end value.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LORDELOR.common;
using LORDELOR.managers.gui;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonItem : Button
	{
		public int ItemID;
		public Vector2 BaseScale;
		public Dynamic DynHoverScale;
		public bool IsIngameButton;
		public bool BlocksHistory;
		public bool IsRespectingDiscovery;

		public bool IsMenuSelected;
		public int MenuLine;
		public int MenuOrderIndex;

		public ButtonItem (int itemID, bool showBackground, bool isIngameButton, bool respectsDiscovery)
			: base ((int)TextureName.Interface, Vector2.Zero, new Point (M.Params.ItemOutcomeButtonSize, M.Params.ItemOutcomeButtonSize), isIngameButton ? 6 : 7)
		{
			ItemID = itemID;
			IsIngameButton = isIngameButton;
			IsRespectingDiscovery = respectsDiscovery;

			OnLeftClick = click;

			Color = new Color (28, 28, 34);
			Source = new Rectangle (257, 452, M.Params.ItemOutcomeButtonSize, M.Params.ItemOutcomeButtonSize);

			IsIconShown = true;
			IconOffset = new Vector2 (10f);
			IconTextureId = (int)TextureName.Items;
			// setIcon replaces the Items texture id set just above with the texture of this
			// particular item.
			setIcon (itemID);

			BaseScale = Vector2.One;

			EffectHighlightColor = new Color (173, 67, 255);
			DynHoverScale = new Dynamic (
				Dynamic.Style.Cosine,
				new float[]{ 1.09f, 1.095f, 1.075f, 1.05f, 0.975f, 1f },
				new float[]{ 0.001f, 0.002f, 0.003f, 0.004f, 0.005f });
			DynHoverScale.setToEnd ();

			ClickSoundId = 0;

			// Without a background, only the icon is drawn.
			IgnoreSourceDrawing = !showBackground;

			if (IsIngameButton) {
				// GlobalBlockIndex is set only for in-game buttons.
				GlobalBlockIndex = 0;
			}

			BlocksHistory = false;

			IsMenuSelected = false;
			MenuLine = -1;
			MenuOrderIndex = -1;
		}

		public void setMenuSelection(int menuLine, int menuPointer)
		{
			// Unlike ButtonCircle, a matching line with mouse as primary input keeps the previous
			// selection. Only a different menu line clears it.
			if (MenuLine >= 0 && MenuLine == menuLine && (M.Input.IsGamepadPrimaryUse || M.Input.IsKeyboardPrimaryUse)) {
				IsMenuSelected = MenuOrderIndex >= 0 && MenuOrderIndex == menuPointer;
			} else if (MenuLine != menuLine) {
				IsMenuSelected = false;
			}
		}

		public override void update(GameTime gameTime)
		{
			DynHoverScale.update (gameTime);
			base.update (gameTime);

			if (InputHover.IsActive && !DynHoverScale.IsSwapped || !InputHover.IsActive && DynHoverScale.IsSwapped) {
				if (DynHoverScale.Active) {
					DynHoverScale.ProgressFactor = 5f;
				} else {
					DynHoverScale.swap(true, true);
					DynHoverScale.ProgressFactor = 2f;
				}
			}

			// Re-evaluated every update, so discovering the item reveals the icon without
			// rebuilding the button.
			IsIconShown = !IsRespectingDiscovery || M.Game.Player.isItemDiscovered (ItemID);
			if (IsMenuSelected) {
				Scale = BaseScale * 1.2f;
				// Holding the highlight at its end value keeps the selected button fully
				// highlighted while it stays selected.
				EffectHighlight.Current = EffectHighlight.End;
			} else {
				Scale = BaseScale;
			}
		}

		public override void draw(GameTime gameTime)
		{
			base.draw (gameTime);

			// Both draws reuse the button Color alpha, so the silhouette fades with the button.
			if (!IsIconShown) {
				Vector2 finalScale = getFinalScale ();
				M.Draw.drawSilhouette (
					M.Game.Items.ItemsByType [ItemID].getTextureId (),
					Position,
					Source,
					new Color(15, 20, 27, (int)Color.A),
					Rotation,
					Origin,
					finalScale,
					Layer
				);

				M.Draw.drawCentered (
					9,
					Position,
					new Rectangle (258, 523, 50, 50),
					new Color (255, 255, 255, (int)Color.A),
					Rotation,
					finalScale,
					Layer
				);
			}
		}

		public void setIcon(int itemID)
		{
			IconTextureId = M.Game.Items.ItemsByType [itemID].getTextureId ();
			IconSource = M.Game.Items.ItemsByType [itemID].getSource ();
		}

		public void click(Element sender)
		{
			// The third argument is the negation of BlocksHistory. Because BlocksHistory defaults
			// to false, that argument is true unless a caller sets it.
			M.Gui.RecipeScreen.show (ItemID, IsIngameButton, !BlocksHistory);
		}

		protected override Vector2 getFinalScale()
		{
			Vector2 finalScale = base.getFinalScale ();
			// For example, BaseScale 1, base scale 1, selected and hover Current 1.05 give 1.2 +
			// 0.05 = 1.25.
			return BaseScale * finalScale * (IsMenuSelected ? 1.2f : 1f) + new Vector2(DynHoverScale.Current - 1f);
		}
	}
}
