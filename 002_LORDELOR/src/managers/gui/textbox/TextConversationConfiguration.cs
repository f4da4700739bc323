/*
 * Holds no settings; clone simply returns a new empty instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox {
	public class TextConversationConfiguration {
		public TextConversationConfiguration() {
		}
		
		public TextConversationConfiguration clone() {
			return new TextConversationConfiguration();
		}
	}
}
