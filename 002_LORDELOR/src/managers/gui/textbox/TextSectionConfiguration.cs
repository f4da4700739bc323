/*
 * Describes how a text section is laid out and drawn: color, font, width, paddings, line spacing,
 * word wrapping, centering and whether it starts fully progressed. The one-argument constructor
 * supplies defaults, and clone copies all fields while sharing the font object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox {
	public class TextSectionConfiguration {
		// Encapsulated member variables...
			public Color ForegroundColor;
			public SpriteFont Font;
			public int SectionWidth, SectionPaddingTop, SectionPaddingLeft;
			public int LineSpacing;
			public bool FullyProgressed;
			public bool WrapWords;
			public bool Centered;
		
		/// <summary>
		/// The defaults are white text, width 400, no padding, no extra line spacing, fully
		/// progressed, word-wrapped and not centered.
		/// </summary>
		public TextSectionConfiguration(SpriteFont font) {
			ForegroundColor = Color.White;
			Font = font;
			SectionWidth = 400;
			SectionPaddingTop = 0; SectionPaddingLeft = 0;
			LineSpacing = 0;
			FullyProgressed = true;
			WrapWords = true;
			Centered = false;
		}
		
		public TextSectionConfiguration(Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft, int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered) {
			ForegroundColor = foregroundColor;
			Font = font;
			SectionWidth = sectionWidth; SectionPaddingTop = sectionPaddingTop; SectionPaddingLeft = sectionPaddingLeft;
			LineSpacing = lineSpacing;
			FullyProgressed = fullyProgressed;
			WrapWords = wrapWords;
			Centered = centered;
		}
		
		public TextSectionConfiguration clone() {
			return new TextSectionConfiguration(ForegroundColor, Font, SectionWidth, SectionPaddingTop, SectionPaddingLeft, LineSpacing, FullyProgressed, WrapWords, Centered);
		}
	}
}
