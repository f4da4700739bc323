/*
 * Steps through a sequence of text boxes as one dialog, showing one box at a time. The next box
 * comes from a Hierarchie of id links, optionally keyed by the chosen option, or, when there is no
 * Hierarchie, from the next array slot. checkOkay is the advance action: it finishes a box that is
 * still progressing when skipping is allowed, and otherwise evaluates options and jumps. A jump
 * resets and shows the target box and fires its appearing callback, then fires the closing
 * callback of the box that was left; when there is no follower, the conversation is hidden and
 * reset.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.managers.gui.old;

namespace LORDELOR.managers.gui.textbox {
	public class TextConversation : InterfaceElement {
			public bool ProgressSkipable;
			private int _textBoxPointer;
			private TextBox[] textBoxes;
			private Hierarchie hierarchie;
			private int conversationId;
			/// <summary>
			/// Indexes the array directly, so with no boxes any access throws; the null checks
			/// further down catch only a null element in the list.
			/// </summary>
			private    TextBox currentTextBox { get {
				return textBoxes[textBoxPointer];
			} }
			private int textBoxPointer { get {
				return _textBoxPointer;
			} set {
				// Setting the pointer to exactly the box count resets the conversation to hidden
				// at box 0; any other value goes through force with bounds 0 and Length-1.
				if (value == textBoxes.Length) { reset(); return; }
				_textBoxPointer = value.force(0, textBoxes.Length-1);
			} }
		
		public int ConversationId {
			get { return conversationId; }
		}
		
		public TextConversation(int id, List<TextBox> textes, Hierarchie hierarchie, bool progressSkipable) : base("conversation_"+id, null, null, null) {
			init(id, textes, progressSkipable, hierarchie);
		}
		
		public TextConversation(int id, List<TextBox> textes, List<HierarchieEntry> hierarchieEntries, bool progressSkipable) : base("conversation_"+id, null, null, null) {
			init(id, textes, progressSkipable, new Hierarchie(hierarchieEntries));
		}
		
		/// <summary>
		/// With no hierarchie, the follower of each box is the next box in list order.
		/// </summary>
		public TextConversation(int id, TextConfiguration config, List<TextBox> textes) : base("conversation_"+id, null, null, null) {
			init(id, textes, config.ProgressSkipable, null);
		}
		
		public TextConversation(int id, TextConfiguration config, List<TextBox> textes, Hierarchie hierarchie) : base("conversation_"+id, null, null, null) {
			init(id, textes, config.ProgressSkipable, hierarchie);
		}

		public TextConversation(int id, TextConfiguration config, List<TextBox> textes, List<HierarchieEntry> hierarchieEntries) : base("conversation_"+id, null, null, null) {
			init(id, textes, config.ProgressSkipable, new Hierarchie(hierarchieEntries));
		}
		
		public void applyConfiguration(TextConfiguration config) {
			ProgressSkipable = config.ProgressSkipable;
			foreach (var tb in textBoxes) {
				tb.applyConfiguration(config);
			}
		}

		/// <summary>
		/// The list is copied into an array, so later changes to the list do not affect the
		/// conversation; reset at the end starts it hidden at box 0.
		/// </summary>
		private void init(int id, List<TextBox> textes, bool progressSkipable, Hierarchie hierarchie) {
			conversationId = id;
			this.hierarchie = hierarchie;
			ProgressSkipable = progressSkipable;
			textBoxes = new TextBox[textes.Count];
			for (var i = 0; i < textes.Count; i++) {
				textBoxes[i] = textes.ElementAt(i);
			}
			reset();
		}
		
		public override void reset() {
			Visible = false;
			_textBoxPointer = 0;
		}
		
		public override void show() {
			Visible = true;
			// Only the current box is reset, which restarts its display.
			currentTextBox.reset(true);
		}

		public override void hide() {
			Visible = false;
		}

		public void checkOkay() {
			// When options exist, the jump happens only if the evaluated option is active; an
			// inactive option leaves the conversation on the current box.
			if (currentTextBox.IsFullyProgressed) {
				if (currentTextBox.HasOptions) {
					evaluateOption();
					if (evaluatedOptionIsActive()) {
						jumpToFollower(true);
					}
				} else {
					jumpToFollower(false);
				}
			} else if (ProgressSkipable) {
				currentTextBox.setFullyProgressed();
			}
		}
		
		private void jumpToFollower(bool useOption) {
			var sourceTextBoxId = currentTextBox.TextboxId;
			var sourceOptionId = -1;
			if (useOption) { sourceOptionId = evaluatedOptionId(); }
			// A box with a negative id never advances, and an option jump also needs a
			// non-negative option id.
			if (sourceTextBoxId >= 0) {
				if (!useOption || (useOption && sourceOptionId >= 0)) {
					var oldIndex = textBoxPointer;
					// Without a hierarchie, pointer 2 of 3 boxes looks at slot 3, which does not
					// exist, so -1 ends the conversation. The no-option path passes option -1 to
					// getFollower, which matches entries built without an option.
					var targetTextBoxId = hierarchie != null ? hierarchie.getFollower(sourceTextBoxId, sourceOptionId) : (oldIndex + 1 < textBoxes.Length ? textBoxes[oldIndex + 1].TextboxId : -1);
					if (targetTextBoxId >= 0) {
						// Target ids are searched linearly; if no box has the id, the pointer
						// stays put but the closing callback below still fires.
						for (var i = 0; i < textBoxes.Length; i++) {
							if (textBoxes[i].TextboxId == targetTextBoxId) {
								textBoxPointer = i;
								// currentTextBox now refers to the target, because the pointer was
								// just set.
								currentTextBox.reset(true);
								if (textBoxes[i].AppearingCall != null) {
									textBoxes[i].AppearingCall(this, textBoxes[i]);
								}
								break;
							}
						}
					} else {
						hide();
						reset();
					}
					// oldIndex was saved before the move, so the closing callback gets the box
					// that was left, after the next box has been shown or the conversation has
					// ended; the option id is read from that old box.
					if (textBoxes[oldIndex].ClosingCall != null) {
						textBoxes[oldIndex].ClosingCall(this, textBoxes[oldIndex], textBoxes[oldIndex].evaluatedOptionId());
					}
				}
			}
		}
		
		public override void update(GameTime gameTime) {
			// Update runs even while the conversation is hidden; only drawing checks Visible.
			textBoxes[textBoxPointer].update(gameTime);
		}

		public override void doDraw(GameTime gameTime) {
			if (Visible) {
					textBoxes[textBoxPointer].doDraw(gameTime);
			}
		}
		
		public void changeVariantTo(int sectionIndex, int variantIndex) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantTo(sectionIndex, variantIndex);
			}
		}
		
		public void changeVariantToFirst(int sectionIndex) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantToFirst(sectionIndex);
			}
		}
		
		public void changeVariantToLast(int sectionIndex) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantToLast(sectionIndex);
			}
		}
		
		public void changeVariantToNext(int sectionIndex) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantToNext(sectionIndex);
			}
		}
		
		public void changeVariantToPrevious(int sectionIndex) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantToPrevious(sectionIndex);
			}
		}
		
		public void changeVariantToRelative(int sectionIndex, int variantOffset) {
			if (currentTextBox != null) {
				currentTextBox.changeVariantToRelative(sectionIndex, variantOffset);
			}
		}
		
		public void rotateVariantOfSections(bool rotateLeft) {
			if (currentTextBox != null) {
				currentTextBox.rotateVariantOfSections(rotateLeft);
			}
		}

		public void evaluateOption() {
			if (currentTextBox != null) {
				currentTextBox.evaluateOption();
			}
		}
		
		public bool evaluatedOptionIsActive() {
			var result = false;
			if (currentTextBox != null) {
				result = currentTextBox.evaluatedOptionIsActive();
			}
			return result;
		}
		
		public int evaluatedOptionId() {
			var result = -1;
			if (currentTextBox != null) {
				result = currentTextBox.evaluatedOptionId();
			}
			return result;
		}

		/// <summary>
		/// textBoxIndex is an array position, not a TextboxId value.
		/// </summary>
		public void assignDelegationToTextBox(int textBoxIndex, TextBox.DelegateAppeared call) {
			textBoxes[textBoxIndex].AppearingCall = call;
		}
		
		public void assignDelegationToTextBox(int textBoxIndex, TextBox.DelegateClosed call) {
			textBoxes[textBoxIndex].ClosingCall = call;
		}
		
		/// <summary>
		/// Every box gets the same position.
		/// </summary>
		public override void updatePositionInformation(Vector2 position) {
			foreach (TextBox tb in textBoxes) {
				tb.Position = position;
			}
		}
	}
}
