using LORDELOR.managers.gui.text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Linq;

namespace LORDELOR.managers.gui {
	/// <summary>
	/// Changing Text directly does not reformat the element unless ReparseText is also set.
	/// </summary>
	public interface IElementText {

		/// <summary>
		/// The font to use. Normally defined in a kind of 'ComponentSet'.
		/// The pointer holds references to loaded SpriteFonts. So all the properties
		/// of the single SpriteFont are available.
		/// </summary>
		int FontId { get; set; }

		/// <summary>
		/// The text to display on the UI.
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// Should the text of the element be reparsed? This is normally done when the
		/// text changes. So be sure that if you set the text directly that you set this
		/// flag too!
		///
		/// This flag will be used by the reposition function. If the flag is false
		/// the UI element just will be scaled down or up, without reformatting the text
		/// fields.
		/// </summary>
		bool ReparseText { get; set; }

		/// <summary>
		/// IsTextLocalized: Whether this element holds the normal string or a
		///                  localization id (locationIndex).
		///
		/// textLocalizationFlag: Holds the kind of dictionary in which the
		///                       corresponding localization index is held.
		///                       The kind of languages.
		///
		/// textLocalizationId: Is that localization index to retrieve the
		///                     text for the element the element holds.
		/// </summary>
		bool IsTextLocalized { get; set; }
		/// <summary>
		/// Used only when IsTextLocalized is true. It selects the localization dictionary.
		/// </summary>
		int TextLocalizationFlag { get; set; }
		/// <summary>
		/// Used only when IsTextLocalized is true. It is the index looked up in that dictionary.
		/// </summary>
		int TextLocalizationId { get; set; }

		/// <summary>
		/// Parses the text (kind of left - right, top - bottom) and splits
		/// it at the width of the TextBlock. Derived from the Split within
		/// TextParser.
		/// </summary>
		void parseText();

		/// <summary>
		/// When the localization manager reloads the localization this
		/// method will get called to set the localized text for the
		/// elements.
		/// </summary>
		void reloadLocalization();
	}
}
