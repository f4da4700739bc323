/*
 * An item shown in a listing, with a settable title and an equal method comparing it to another
 * item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LORDELOR.managers.gui {
	public interface IListingElement {
		string ListingTitle { get; set; }

		bool equal(IListingElement other);
	}
}
