/*
 * Owns the list of live SlideText instances, updates and draws them each frame, and drops any text
 * that reports itself invalid after its update. The shorter addSlideText overload fills in the
 * handler's default font and layer and passes no scale curve.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.managers.gui {
	public class SlideTextHandler {
		public List<SlideText> SlideTexts;
		public int DefaultFontId, DefaultLayer;

		public SlideTextHandler(int defaultFontId, int defaultLayer) {
			SlideTexts = new List<SlideText>();
			DefaultLayer = defaultLayer;
			DefaultFontId = defaultFontId;
		}

		public void update(GameTime gameTime) {
			// Walking backwards lets RemoveAt(i) drop an entry without shifting the entries that
			// are still to be visited.
			for (var i = SlideTexts.Count-1; i >= 0; i--) {
				SlideTexts[i].update(gameTime);
				if (!SlideTexts[i].IsValid) { SlideTexts.RemoveAt(i); }
			}
		}
		
		public void draw(GameTime gameTime) {
			// Texts are drawn in insertion order, so a text added later is drawn after the ones
			// added earlier.
			foreach (var slideText in SlideTexts) {
				slideText.draw(gameTime);
			}
		}

		public void addSlideText(string text, Color foregroundColor, Color borderColor, int borderSize, Vector2 position, Vector2 direction, int maxDuration, Dynamic speed, Dynamic fade) {
			addSlideText(text, foregroundColor, borderColor, borderSize, DefaultFontId, DefaultLayer, position, direction, maxDuration, speed, fade, null);
		}

		public void addSlideText(string text, Color foregroundColor, Color borderColor, int borderSize, int fontId, int layer, Vector2 position, Vector2 direction, int maxDuration, Dynamic speed, Dynamic fade, Dynamic scale) {
			SlideTexts.Add(new SlideText(text, foregroundColor, borderColor, borderSize, fontId, layer, position, direction, maxDuration, speed, fade, scale));
		}
	}
}
