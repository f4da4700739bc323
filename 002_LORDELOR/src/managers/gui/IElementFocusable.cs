using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LORDELOR.managers.gui {
	/// <summary>
	/// Lets elements take part in keyboard focus cycling in FocusOrderIndex order.
	/// </summary>
	public interface IElementFocusable {
		/// <summary>
		/// Blur or focus.
		/// </summary>
		bool IsFocused { get; set; }

		/// <summary>
		/// Normally used for UI menu handling with STRG+TAB key.
		/// </summary>
		int FocusOrderIndex { get; set; }
	}
}
