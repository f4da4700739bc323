/*
 * Bundles the conversation, text box and text section settings into one object and exposes their
 * fields as pass-through properties, so callers can read or change values such as Padding or Font
 * without reaching into the nested configurations. A property setter writes straight into the
 * nested object, so anything else holding the same TextBoxConfiguration or
 * TextSectionConfiguration sees the change. Clone copies each nested part, so the copy can be
 * edited on its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox {
	public class TextConfiguration {
		// Encapsulated member variables...
			public TextConversationConfiguration ConversationConfig;
			public TextBoxConfiguration TextBoxConfig;
			public TextSectionConfiguration TextSectionConfig;
		
		/// <summary>
		/// The box-level properties below forward to TextBoxConfig and fail if it is null.
		/// </summary>
		public bool  ProgressSkipable {
			get { return TextBoxConfig.ProgressSkipable; }
			set { TextBoxConfig.ProgressSkipable = value; }
		}
		public Color BackgroundColor  {
			get { return TextBoxConfig.BackgroundColor; }
			set { TextBoxConfig.BackgroundColor = value; }
		}
		public Texture2D BackgroundFillTexture {
			get { return TextBoxConfig.BackgroundFillTexture; }
			set { TextBoxConfig.BackgroundFillTexture = value; }
		}
		public Point BackgroundFillTextureSquareSize {
			get { return TextBoxConfig.BackgroundFillTextureSquareSize; }
			set { TextBoxConfig.BackgroundFillTextureSquareSize = value; }
		}
		public int ProgressInterval {
			get { return TextBoxConfig.ProgressInterval; }
			set { TextBoxConfig.ProgressInterval = value; }
		}
		public Vector2 Position {
			get { return TextBoxConfig.Position; }
			set { TextBoxConfig.Position = value; }
		}
		public int   Padding {
			get { return TextBoxConfig.Padding; }
			set { TextBoxConfig.Padding = value; }
		}
		public float Transparency  {
			get { return TextBoxConfig.Transparency; }
			set { TextBoxConfig.Transparency = value; }
		}
		public int BackgroundLayer {
			get { return TextBoxConfig.BackgroundLayer; }
			set { TextBoxConfig.BackgroundLayer = value; }
		}
		public int TextLayer {
			get { return TextBoxConfig.TextLayer; }
			set { TextBoxConfig.TextLayer = value; }
		}
		
		/// <summary>
		/// The section-level properties forward to TextSectionConfig, which every constructor takes
		/// as given and never replaces with a default.
		/// </summary>
		public Color ForegroundColor {
			get { return TextSectionConfig.ForegroundColor; }
			set { TextSectionConfig.ForegroundColor = value; }
		}
		public SpriteFont Font {
			get { return TextSectionConfig.Font; }
			set { TextSectionConfig.Font = value; }
		}
		public int SectionWidth {
			get { return TextSectionConfig.SectionWidth; }
			set { TextSectionConfig.SectionWidth = value; }
		}
		public int SectionPaddingTop {
			get { return TextSectionConfig.SectionPaddingTop; }
			set { TextSectionConfig.SectionPaddingTop = value; }
		}
		public int SectionPaddingLeft {
			get { return TextSectionConfig.SectionPaddingLeft; }
			set { TextSectionConfig.SectionPaddingLeft = value; }
		}
		public int LineSpacing {
			get { return TextSectionConfig.LineSpacing; }
			set { TextSectionConfig.LineSpacing = value; }
		}
		public bool FullyProgressed {
			get { return TextSectionConfig.FullyProgressed; }
			set { TextSectionConfig.FullyProgressed = value; }
		}
		public bool WrapWords {
			get { return TextSectionConfig.WrapWords; }
			set { TextSectionConfig.WrapWords = value; }
		}
		public bool Centered {
			get { return TextSectionConfig.Centered; }
			set { TextSectionConfig.Centered = value; }
		}
		
		/// <summary>
		/// Creates a new conversation config and a default box config with the given layers; the
		/// section config passed in is shared with the caller.
		/// </summary>
		public TextConfiguration(int backgroundLayer, int textLayer, TextSectionConfiguration textSectionConfig) {
			init((new TextConversationConfiguration()),
			     (new TextBoxConfiguration(backgroundLayer, textLayer)),
			     textSectionConfig);
		}

		/// <summary>
		/// The box and section configs passed in are held by reference, not copied.
		/// </summary>
		public TextConfiguration(TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig) {
			init((new TextConversationConfiguration()), 
			     textBoxConfig,
			     textSectionConfig);
		}

		public TextConfiguration(TextConversationConfiguration conversationConfig, TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig) {
			init(conversationConfig, textBoxConfig, textSectionConfig);
		}
		
		private void init(TextConversationConfiguration conversationConfig, TextBoxConfiguration textBoxConfig, TextSectionConfiguration textSectionConfig) {
			ConversationConfig = conversationConfig;
			TextBoxConfig = textBoxConfig;
			TextSectionConfig = textSectionConfig;
		}
		
		/// <summary>
		/// Each nested config is cloned, but the Font and fill texture objects stay shared between
		/// the original and the copy.
		/// </summary>
		public TextConfiguration clone() {
			return new TextConfiguration(ConversationConfig.clone(), TextBoxConfig.clone(), TextSectionConfig.clone());
		}
	}
}
