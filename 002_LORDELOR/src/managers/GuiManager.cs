using System.Xml.Serialization;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.gui.helper;
using LORDELOR.managers.gui.intro;
using LORDELOR.managers.gui.localization;
using LORDELOR.managers.gui.old;

namespace LORDELOR.managers
{
	/// <summary>
	/// This class manages the Gui of the Game.
	/// If you want ingoing and outgoing information about your game attach your gui to this class.
	/// Make sure to not regard any <see cref="HideInterface">HideInterface</see>.
	/// </summary>
	public abstract class GuiManager
	{
		// ################################  Fields  ################################
		/// <summary>
		/// it true all elements of the interface should not be accessible.
		/// </summary>
		public bool HideInterface;

		public LocalizationManager Localization;

		/// <summary>
		/// Handles the parsing between localisation tags and their variables.
		/// </summary>
		public TextParser TextParsing;
		public ColorManager Colors;
		public ControlHintHandler ControlHints;
		public IntroManager Intro;
		public Element FocusedElement;
		public bool HasElementFocus { get { return FocusedElement != null; } }

		public GuiElementList[] GuiElementLists;
		protected Vector2 cursorSize;
		public Vector2 CursorOffset { get { return new Vector2(-cursorSize.X / 2, -cursorSize.Y / 2); } }
		public Vector2 CursorSize { get { return cursorSize; } }
		public Vector2 CursorPosition { get { return MouseHandler.MousePosition; } }
		public Vector2 MapCursorPosition { get { return Manager2D.ScreenManager.screenCoordToMap(CursorPosition); } }

		
		public OverlayFadeHandler OverlayFades;
		public SlideTextHandler SlideTexts;


		// ################################  Constructors  ################################
		public GuiManager() { }


		// ###########################  Public  Methods  ##########################
		/// <summary>
		/// Used to initialize the interface object.
		/// </summary>
		public virtual void initialize()
		{
			initialize(0, Vector2.Zero);
		}

		/// <summary>
		/// Used to initialize the interface object.
		/// </summary>
		/// <param name="colorCount">The number of elements that can be used for coloring sprites.</param>
		public virtual void initialize(int colorCount, Vector2 hardwareCursorOffset)
		{
			HideInterface = false;
			TextParsing = new TextParser();
			if (colorCount > 0)
			{
				Colors = new ColorManager(colorCount);
			}
			cursorSize = new Vector2(2, 2);

			Game2D.Instance.initializeHardwareCursor(Manager2D.Opts.UseHardwareCursor, "cursor", hardwareCursorOffset);

			OverlayFades = new OverlayFadeHandler();
		}

		public virtual void onExit(GameTime gameTime)
		{ }

		/// <summary>
		/// Updates the interface.
		/// </summary>
		public virtual void update(GameTime gameTime)
		{
			if (Intro != null) { Intro.update(gameTime); }

			if (GuiElementLists != null)
			{
				foreach (GuiElementList list in GuiElementLists)
				{
					list.update(gameTime);
				}
			}

			handleInterfaceInputs(gameTime);

			OverlayFades.update(gameTime);
			if (SlideTexts != null) { SlideTexts.update(gameTime); }
		}

		public virtual void handleInterfaceInputs(GameTime gameTime)
		{
			if (GuiElementLists == null) { return; }

			foreach (GuiElementList list in GuiElementLists)
			{
				list.handleInputs(gameTime);
			}
		}
		
		/// <summary>
		/// Draws the interface.
		/// </summary>
		public virtual void draw(GameTime gameTime)
		{
			if (Intro != null) { Intro.draw(gameTime); }

			if (GuiElementLists != null)
			{
				foreach (GuiElementList list in GuiElementLists)
				{
					list.draw(gameTime);
				}
			}

			OverlayFades.draw(gameTime);
			if (SlideTexts != null) { SlideTexts.draw(gameTime); }
        }

		public void focusElement(Element element)
		{
			if (FocusedElement != null)
			{
				unfocusElement();
			}
			FocusedElement = element;
		}

		public void unfocusElement() { unfocusElement(true); }
		public void unfocusElement(bool pingback)
		{
			if (pingback)
			{
				if (FocusedElement != null)
				{
					FocusedElement.unfocus();
				}
			}
			FocusedElement = null;
		}

		/// <summary>
		/// Retrieves all inputs of all interface elements that will be used by the inputmanager.
		/// </summary>
		/// <returns>A list of all inputs of the gui.</returns>
		public virtual List<PlayerInput> getInterfaceInputs()
		{
			List<PlayerInput> interfaceInputs = new List<PlayerInput>();

			if (GuiElementLists == null) { return interfaceInputs; }

			foreach (GuiElementList list in GuiElementLists)
			{
				interfaceInputs.AddRange(list.getInputs());
			}

			return interfaceInputs;
		}


		/// <summary>
		/// Makes shure every interface element beside the provided is not focused.
		/// </summary>
		/// <param name="element">the element that is allowed to be focused (if tabable)</param>
		public virtual void unfocusAllBut(InterfaceElement element)
		{
		}

		/// <summary>
		/// Finds the next tabable element and makes it focused.
		/// </summary>
		/// <param name="element">The current focused element.</param>
		public virtual void focusNext(InterfaceElement element)
		{
		}

		/// <summary>
		/// Called when the RESOLUTION has been changed. This method has to be called manually after a change in the Settings.
		/// Call your code to reset size-, and location-dependent stuff (like fading-overlays) here.
		/// </summary>
		public virtual void resetResolutionDependentSettings()
		{ }

		public virtual bool tooltipsAllowed(int layer)
		{
			return true;
		}


		// ########################  SUB  ########################
		public class GuiElementList
		{
			public bool Active;
			public List<InterfaceElement> Elements;


			public GuiElementList(List<InterfaceElement> elements)
			{
				Active = true;
				Elements = elements;
			}

			public void update(GameTime gameTime)
			{
				if (Active)
				{
					foreach (InterfaceElement element in Elements)
					{
						element.update(gameTime);
					}
				}
			}

			public void draw(GameTime gameTime)
			{
				if (Active)
				{
					foreach (InterfaceElement element in Elements)
					{
						element.draw(gameTime);
					}
				}
			}

			public List<PlayerInput> getInputs()
			{
				List<PlayerInput> inputs = new List<PlayerInput>();

				foreach (InterfaceElement element in Elements)
				{
					inputs.AddRange(element.getInputs());
				}

				return inputs;
			}

			public void handleInputs(GameTime gameTime)
			{
				if (Active)
				{
					foreach (InterfaceElement element in Elements)
					{
						element.handleInputs(gameTime);
					}
				}
			}
		}
	}
}
