/*
 * Base GUI element holding a rounded position plus a separate Offset, a size, focus flags and
 * optional lists of inputs and effects. Every constructor ends in initRegister, which resets the
 * run flags and calls the virtual registerInputs and registerEffects hooks so subclasses can fill
 * Inputs and Effects; those overrides run before the subclass constructor body. Each update
 * advances the inputs, calls checkInputs, advances the effects, then steps the run flags. focus
 * and unfocus keep the two focus flags in step with Manager2D.GuiManager.
 */
using Microsoft.Xna.Framework;

using LORDELOR.common;
using LORDELOR.managers.input;

namespace LORDELOR.managers.gui
 {
	public class Element
	{
		public delegate void OnFocusMethod(bool forced);
		public delegate void OnUnfocusMethod();
		
		public OnFocusMethod OnFocus;
		public OnUnfocusMethod OnUnfocus;
		
		public int Id;
		public int Tag;
		public object Appendage;
		
		protected Vector2 position;
		public Vector2 Offset;
		
		protected Point size;
		
		public Vector2 Origin {
			// Half the size, divided per axis by OriginScale: Size (100,40) with OriginScale (2,1)
			// gives (25,20).
			get { return new Vector2(Size.X / 2f * (1f / OriginScale.X),Size.Y / 2f * (1f / OriginScale.Y)); }
		}
		public Vector2 OriginPosition {
			get { return Position - Origin; }
			// Setting stores value + Origin, so reading back returns the same value only while
			// Offset is zero.
			set { Position = value + Origin; }
		}
		public Vector2 Position {
			// The stored field excludes Offset and is rounded on set, so assigning a read Position
			// back adds Offset into the stored value.
			get { return position + Offset; }
			set { position = value.round(); }
		}
		public Vector2 OriginScale;
		
		public Point Size {
			get { return size; }
			set { size = value; }
		}
		
		public System.Collections.Generic.List<PlayerInput> Inputs;
		public System.Collections.Generic.List<Dynamic> Effects;
		
		public bool RefreshInputAreas;
		
		public bool HasCommonFocus;
		public bool HasForcedFocus;
		public bool HasFocus {
			get { return HasCommonFocus || HasForcedFocus; }
		}
		
		/// <summary>
		/// firstRun is true until the first update finishes; secondRun is true only during the
		/// second update.
		/// </summary>
		protected bool firstRun;
		protected bool secondRun;
		
		public Element()
		{
			init(Vector2.Zero, Point.Zero);
		}
		public Element(Vector2 position)
		{
			init(position, Point.Zero);
		}
		public Element(Vector2 position,Point size)
		{
			init(position, size);
		}
		/// <summary>
		/// Offset, Appendage, delegates, focus flags and the lists are not copied; other's Position
		/// already includes its Offset, which becomes part of the stored position here.
		/// </summary>
		public Element(Element other)
		{
			Id = other.Id;
			Tag = other.Tag;
			
			Position = other.Position.clone();
			Size = other.Size.clone();
			OriginScale = other.OriginScale.clone();
			
			initRegister();
		}
		
		private void init(Vector2 position,Point size)
		{
			HasCommonFocus = false;
			HasForcedFocus = false;
			Id = 0;
			Tag = 0;
			Appendage = null;
			
			Position = position;
			Size = size;
			OriginScale = Vector2.One;
			
			initRegister();
		}
		
		protected void initRegister()
		{
			firstRun = true;
			secondRun = false;
			
			registerInputs();
			registerEffects();
		}
		
		protected virtual void registerInputs()
		{
			
		}
		public void reregisterInputs()
		{
			registerInputs();
		}
		protected virtual void registerEffects()
		{
			
		}
		
		public virtual void update(GameTime gameTime)
		{
			// Update inputs
			if(Inputs != null)
			{
				foreach(PlayerInput input in Inputs)
				{
					input.update(gameTime);
				}
			}
			
			// Check for input
			checkInputs();
			
			// Update effects
			if(Effects != null)
			{
				foreach(Dynamic effect in Effects)
				{
					effect.update(gameTime);
				}
			}
			
			// Manage run count
			if(firstRun)
			{
				firstRun = false;
				secondRun = true;
			}
			else
			{
				if(secondRun)
				{
					secondRun = false;
				}
			}
		}
		protected virtual void checkInputs()
		{
		}
		public virtual void draw(GameTime gameTime)
		{
		}
		
		public void focus()
		{
			focus(false);
		}
		/// <summary>
		/// OnFocus fires before the flags change. Only a non-forced call on an element without
		/// common focus registers it with the GuiManager; a forced call just sets HasForcedFocus.
		/// </summary>
		public virtual void focus(bool forced)
		{
			if(OnFocus != null)
			{
				OnFocus(forced);
			}
			
			HasForcedFocus = forced;
			if(!HasFocus)
			{
				HasCommonFocus = true;
				Manager2D.GuiManager.focusElement(this);
			}
		}
		/// <summary>
		/// Forced focus is always cleared; the GuiManager is told only when common focus was held.
		/// </summary>
		public virtual void unfocus()
		{
			if(OnUnfocus != null)
			{
				OnUnfocus();
			}
			
			HasForcedFocus = false;
			if(HasFocus)
			{
				HasCommonFocus = false;
				Manager2D.GuiManager.unfocusElement(false);
			}
		}
		
		public virtual Element clone()
		{
			return new Element(this);
		}
		
		public override string ToString()
		{
			return "Element:" + Id + " at {X:" + Position.X + ",Y:" + Position.Y + "}";
		}
	}
}
