/*
 * Texture settings of a GUI element: a numeric texture id, an optional source rectangle
 * (nullable), and a UtilFlags drawing mode.
 */
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LORDELOR.managers.gui {
	public interface IElementTexture {
		int TextureId { get; set; }
		Rectangle? Source { get; set; }
		UtilFlags.DrawType DrawType { get; set; }
	}
}
