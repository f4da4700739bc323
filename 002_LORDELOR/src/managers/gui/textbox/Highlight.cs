using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.textbox {
	/// <summary>
	/// Highlight describes a change of font and color for a range of text in a textbox, starting at <b>Index</b> and spanning <b>Length</b> characters,
	/// optionally shifted by <b>Offset</b> and combined with a carriage return or a line break.
	/// </summary>
	public class Highlight {
		public SpriteFont Font;
		public Color Color;
		public int Index;
		public int Length;
		public Vector2 Offset;
		public bool CarriageReturn;
		public bool LineBreak;

		public Highlight(SpriteFont font, Color color, int index, int length) {
			init(font, color, index, length, Vector2.Zero, false, false);
		}

		public Highlight(SpriteFont font, Color color, int index, int length, Vector2 offset, bool carriageReturn, bool lineBreak) {
			init(font, color, index, length, offset, carriageReturn, lineBreak);
		}

		private void init(SpriteFont font, Color color, int index, int length, Vector2 offset, bool carriageReturn, bool lineBreak) {
			Font = font;
			Color = color;
			Index = index; Length = length;
			Offset = offset;
			CarriageReturn = carriageReturn;
			LineBreak = lineBreak;
		}
		
		public Highlight clone() {
			// The font is shared with the original. The color, offset and other fields are copied
			// as values.
			return new Highlight(Font, new Color(Color.R, Color.G, Color.B, Color.A), Index, Length, new Vector2(Offset.X, Offset.Y), CarriageReturn, LineBreak);
		}
		
		/// <summary>
		/// Comparison for sorting by Index, with nulls before any highlight. Equal indices compare
		/// as 0, so their relative order is left to the sort.
		/// </summary>
		public static int compareByIndex(Highlight x, Highlight y) {
		    if (x == null) {
		        if (y == null) { return 0; }
		        return -1;
		    }
		    if (y == null) { return 1; }
		    if (x.Index < y.Index) { return -1; }
			if (x.Index > y.Index) { return 1; }
		    return 0;
		}
	}
}
