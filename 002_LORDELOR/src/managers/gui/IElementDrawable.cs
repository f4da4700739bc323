/*
 * Rendering settings of a GUI element: visibility, tint, rotation, scale, sprite flipping via XNA
 * SpriteEffects, and a numeric draw layer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LORDELOR.managers.gui {
	public interface IElementDrawable {
		bool Visible { get; set; }

		Color Color { get; set; }
		
		float Rotation { get; set; }

		Vector2 Scale { get; set; }

		SpriteEffects SpriteEffects { get; set; }

		int Layer { get; set; }
	}
}
