/*
 * Declares a type with only an empty constructor and no other members.
 */
using LORDELOR.common;
using LORDELOR.agent;

namespace LORDELOR.managers.gui.textbox {
	public class TextBoxEventHandler {
		public TextBoxEventHandler() {
		}
	}
}
