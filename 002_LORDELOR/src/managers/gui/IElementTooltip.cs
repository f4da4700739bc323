using LORDELOR.managers.gui.text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LORDELOR.managers.gui {
	/// <summary>
	/// A tooltip holding element offers a simple paragraph that is shown when
	/// a property of the UI element is set accordingly (see interface).
	///
	/// The structure of the tooltip is not predefined. So text with images or important
	/// color characters is possible. But its up the the tooltip texts structure.
	/// </summary>
	public interface IElementTooltip {
		TextBlock Tooltip { get; set; }
		Vector2 TooltipOffset { get; set; }

		/// <summary>
		/// If true, the code of the interface will be called in the update method to
		/// determine if the tooltip should be drawn. IsTooltipDrawn will be set accordingly.
		/// </summary>
		bool IsTooltipActive { get; set; }

		/// <summary>
		/// Indicator if the tooltip was drawn. Resets after a draw call for at least one frame
		/// so one can place the popup before another UI element in the drawing process.
		/// </summary>
		bool IsTooltipDrawn { get; set; }

		/// <summary>
		/// Must be called before drawTooltip, because it supplies the parser, background, font,
		/// fade, width and layer the tooltip uses.
		/// </summary>
		void initializeTooltip(TextParser parserReference, TextBackground tooltipBackground,
						int tooltipFontId, float tooltipFadeFactor, int tooltipWidth, int tooltipLayer);

		/// <summary>
		/// Drawing is driven by IsTooltipDrawn, which update sets only while IsTooltipActive is
		/// true.
		/// </summary>
		void drawTooltip(GameTime gameTime);
	}
}
