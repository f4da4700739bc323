/*
 * Wraps a TextBlock as a GUI element with a fixed text width. The text is reparsed lazily when the
 * text, font or layer changes, and the block is repositioned only when the element's position
 * changes. Update copies the color's alpha into the block, offsets it by minus half the first
 * line's height, updates it and then reports the block's used size as the element size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers.gui.text;
using LORDELOR.common;

namespace LORDELOR.managers.gui {
    public class TextBlockWrapper : Element, IElementDrawable, IElementText {
			protected  int layer, fontId;
			protected  string text;
		public TextBlock Block;
		private   Vector2 oldPosition;
		public bool Visible    { get; set; }
		public Color Color     { get; set; }
		public float Rotation  { get; set; }
		public Vector2 Scale   { get; set; }
		public SpriteEffects SpriteEffects { get; set; }
		/// <summary>
		/// The Layer, FontId and Text setters only set ReparseText; the block is rebuilt on the
		/// next update.
		/// </summary>
		public int Layer { get {
			return layer;
		} set {
			layer = value;
			ReparseText = true;
		} }
		public SpriteFont Font { get {
			return Manager2D.DrawManager.Fonts.get(fontId);
		} }
		public int FontId { get {
			return fontId;
		} set {
			fontId = value;
			ReparseText = true;
		} }
		public string Text { get {
			return text;
		} set {
			text = value;
			ReparseText = true;
		} }
		public bool ReparseText { get; set; }
		public bool IsTextLocalized        { get; set; }
		public int  TextLocalizationFlag   { get; set; }
		public int  TextLocalizationId     { get; set; }

		public TextBlockWrapper(int fontId, string text, int textWidth, int layer) : base(Vector2.Zero) {
			this.fontId = fontId;
			this.layer  = layer;
			this.text = text;
			Block = new TextBlock(Manager2D.GuiManager.TextParsing, Color.White, fontId, layer);
			Block.UseFixedSizeX = true; Block.FixedSize = new Vector2(textWidth, 0);
			// Starting at float.MinValue makes the first update see a changed position, so the
			// block gets positioned at least once unless Position itself is at that value.
			oldPosition = new Vector2(float.MinValue, float.MinValue);
			parseText();
		}

		public override void update(GameTime gameTime) {
			base.update(gameTime);
			if (ReparseText) { parseText(); }
			// An alpha of 255 gives 1.0, and 128 gives about 0.5.
			Block.CombinedAlpha = Color.A / 255.0f;
			if (oldPosition != Position) {
				var yOffset = 0.0f;
				if (Block.Lines.Count > 0) {
					yOffset = Block.Lines[0].Size.Y / 2.0f;
				}
				Block.setPosition(Position + new Vector2(0f, -yOffset));
			}
			Block.update(gameTime);
			// The copy is taken after the block update, so the next frame compares against this
			// frame's position.
			oldPosition = Position.clone();
			Size = new Point((int)Block.UsedSize.X, (int)Block.UsedSize.Y);
		}

		public override void draw(GameTime gameTime) {
			base.draw(gameTime);
			Block.draw(gameTime);
		}

		/// <summary>
		/// Only localized wrappers reload. The field is replaced directly and reparsed at once, so
		/// the Text setter and its lazy flag are bypassed.
		/// </summary>
		public void reloadLocalization() {
			if (IsTextLocalized) {
				text = Manager2D.GuiManager.Localization.get(TextLocalizationFlag, TextLocalizationId);
				parseText();
			}
		}

		public void parseText() {
			// A negative fontId parses nothing but still clears the flag; null text is set as an
			// empty string.
			if (fontId >= 0 && text != null) {
				Block.setText(OriginPosition, text);
			} else if (fontId >= 0) {
				Block.setText(OriginPosition, string.Empty);
			}
			ReparseText = false;
		}
	}
}
