/*
 * A small circular top-bar button with a fixed base scale of 0.28 that ignores screen size, drawn
 * on layer 7 with a caller-supplied click handler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.managers.gui;

namespace BrushwoodBuddies.lib.managers.gui
{
	public class ButtonTop : ButtonCircle
	{
		public ButtonTop (Rectangle source, ClickMethod clickMethod)
			: base (source, 0.28f, false)
		{
			OnLeftClick = clickMethod;
			Layer = 7;
		}
	}
}
