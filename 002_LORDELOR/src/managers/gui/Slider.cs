/*
 * A value slider: a line with an arrow button at each end and a movable button between them,
 * mapping Progress in [0,1] onto CurrentValue in [MinValue,MaxValue]. Each update places the three
 * buttons from Position, Length and Progress, updates them, and turns mouse wheel, dragging, held
 * arrows and arrow clicks into value or progress changes. setValue and setProgress keep Progress,
 * CurrentValue and CurrentValueRounded consistent and recolor through ColorPoles. The slider draws
 * its own line, buttons and optional centered annotation.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;
using LORDELOR.managers.input;

namespace LORDELOR.managers.gui
{
	public class Slider : Element, IElementDrawable, IElementFocusable
	{
		public UtilFlags.Axis Orientation;
		
		public int Length;
		public int LineThickness;
		public Color LineColor;
		
		/// <summary>
		/// Position of the value within its range, kept in [0,1] by setProgress and setValue.
		/// </summary>
		public float Progress;
		public float MinValue;
		public float MaxValue;
		public float MinimalStep;
		
		public float CurrentValue;
		public int CurrentValueRounded;
		
		/// <summary>
		/// When set, values snap to whole numbers in setValue and setProgress.
		/// </summary>
		public bool Discretized;
		
		public Button SliderButton;
		public Button LeftArrow;
		public Button RightArrow;
		
		public bool HasAnnotation;
		public Vector2 AnnotationOffset;
		public Color TextColor;
		
		public bool IsDragging;
		public bool IsReactingOnMouseWheel;
		
		public bool HasInteraction;
		
		/// <summary>
		/// Colors spread evenly along Progress; when the list is non-null, progress changes recolor
		/// the line and buttons.
		/// </summary>
		public System.Collections.Generic.List<Color> ColorPoles;
		
		public InputModificatorDelayedRepetition SliderArrowRepetition;
		
		#region Stuff only to implement the interface
		
		public bool Visible { get; set; }
		public Color Color { get; set; }
		public float Rotation { get; set; }
		public Vector2 Scale { get; set; }
		public SpriteEffects SpriteEffects { get; set; }
		public int Layer { get; set; }
		
		#endregion
		
		public float Range {
			get { return MaxValue - MinValue; }
		}
		
		public int FontId { get; set; }
		public string Text { get; set; }
		public bool ReparseText { get; set; }
		
		#region Stuff to use as GUI element
		
		public bool IsFocused { get; set; }
		public int FocusOrderIndex { get; set; }
		
		#endregion
		
		/// <summary>
		/// sliderTextureName is unboxed with (int), so it must hold a boxed int. The base
		/// constructor runs the register hooks before any field here is set. setProgress(0.5f)
		/// starts at the midpoint, e.g. 5 for the range 0..10; Discretized is still false and
		/// ColorPoles still null then, so nothing snaps or recolors.
		/// </summary>
		public Slider(UtilFlags.Axis orientation,int length,int lineThickness,float minValue,float maxValue,float minimalStep,object sliderTextureName,Rectangle sliderButtonSource,Rectangle arrowSource,int layer) : base(Vector2.Zero, Point.Zero)
		{
			Visible = true;
			Color = Color.White;
			Rotation = 0f;
			Scale = Vector2.One;
			SpriteEffects = SpriteEffects.None;
			Layer = layer;
			
			Orientation = orientation;
			Length = length;
			LineThickness = lineThickness;
			LineColor = Color.White;
			
			// Button
			SliderButton = new Button((int)sliderTextureName,Vector2.Zero,Layer);
			SliderButton.Source = sliderButtonSource;
			SliderButton.Rotation = (Orientation == UtilFlags.Axis.Horizontal ? 0.0f : UtilMath.Rotation90);
			SliderButton.Size = new Point(sliderButtonSource.Width,sliderButtonSource.Height);
			
			// Arrows
			LeftArrow = new Button((int)sliderTextureName,Vector2.Zero,Layer);
			LeftArrow.Source = arrowSource;
			LeftArrow.SpriteEffects = SpriteEffects.FlipHorizontally;
			LeftArrow.Rotation = (Orientation == UtilFlags.Axis.Horizontal ? 0.0f : UtilMath.Rotation90);
			LeftArrow.Size = new Point(arrowSource.Width,arrowSource.Height);
			
			RightArrow = new Button((int)sliderTextureName,Vector2.Zero,Layer);
			RightArrow.Source = arrowSource;
			RightArrow.SpriteEffects = SpriteEffects.None;
			RightArrow.Rotation = (Orientation == UtilFlags.Axis.Horizontal ? 0.0f : UtilMath.Rotation90);
			RightArrow.Size = new Point(arrowSource.Width,arrowSource.Height);
			
			// Values
			MinValue = minValue;
			MaxValue = maxValue;
			MinimalStep = minimalStep;
			
			setProgress(0.5f);
			
			// Properties
			HasAnnotation = false;
			AnnotationOffset = Vector2.Zero;
			FontId = 0;
			Text = "";
			ReparseText = false;
			TextColor = Color.White;
			
			IsDragging = false;
			IsReactingOnMouseWheel = false;
			
			// Input modificators
			SliderArrowRepetition = new InputModificatorDelayedRepetition(InputModificatorDelayedRepetition.PresetType.Input);
			
			// GUI element
			IsFocused = false;
			FocusOrderIndex = -1;
		}
		
		/// <summary>
		/// Progress and values are copied directly without recoloring; IsFocused and HasInteraction
		/// keep their defaults.
		/// </summary>
		public Slider(Slider other) : base(other)
		{
			Visible = other.Visible;
			Color = other.Color.clone();
			Rotation = other.Rotation;
			Scale = other.Scale.clone();
			SpriteEffects = other.SpriteEffects;
			Layer = other.Layer;
			
			Orientation = other.Orientation;
			Length = other.Length;
			LineThickness = other.LineThickness;
			LineColor = other.LineColor;
			
			if(other.SliderButton != null)
			{
				SliderButton = (Button)other.SliderButton.clone();
			}
			
			if(other.LeftArrow != null)
			{
				LeftArrow = (Button)other.LeftArrow.clone();
			}
			
			if(other.RightArrow != null)
			{
				RightArrow = (Button)other.RightArrow.clone();
			}
			
			Progress = other.Progress;
			MinValue = other.MinValue;
			MaxValue = other.MaxValue;
			MinimalStep = other.MinimalStep;
			CurrentValue = other.CurrentValue;
			CurrentValueRounded = other.CurrentValueRounded;
			Discretized = other.Discretized;
			
			HasAnnotation = other.HasAnnotation;
			AnnotationOffset = other.AnnotationOffset.clone();
			FontId = other.FontId;
			Text = other.Text;
			ReparseText = other.ReparseText;
			TextColor = other.TextColor.clone();
			
			IsDragging = other.IsDragging;
			IsReactingOnMouseWheel = other.IsReactingOnMouseWheel;
			
			if(other.ColorPoles != null)
			{
				ColorPoles = new System.Collections.Generic.List<Color>();
				foreach(Color c in other.ColorPoles)
				{
					ColorPoles.Add(c.clone());
				}
			}
			
			SliderArrowRepetition = other.SliderArrowRepetition.clone();
			
			FocusOrderIndex = other.FocusOrderIndex;
		}
		
		public void setTextProperties(Vector2 offset, object fontName, Color textColor)
		{
			HasAnnotation = true;
			AnnotationOffset = offset;
			// Unboxed with (int), so fontName must hold a boxed int.
			FontId = (int)fontName;
			ReparseText = true;
			TextColor = textColor;
		}
		
		/// <summary>
		/// Sets the line and all three button colors, but not TextColor.
		/// </summary>
		public void setColors(Color color)
		{
			LineColor = color;
			if(SliderButton != null)
			{
				SliderButton.Color = color;
			}
			if(LeftArrow != null)
			{
				LeftArrow.Color = color;
			}
			if(RightArrow != null)
			{
				RightArrow.Color = color;
			}
		}
		
		/// <summary>
		/// Unlike setColors, this reads all three buttons without null checks, and it also fades
		/// TextColor and the icon colors.
		/// </summary>
		public void setAlpha(float alpha)
		{
			setColors(LineColor.setAlpha(alpha));
			
			TextColor = TextColor.setAlpha(alpha);
			
			SliderButton.Color = SliderButton.Color.setAlpha(alpha);
			SliderButton.IconColor = SliderButton.IconColor.setAlpha(alpha);
			
			LeftArrow.IconColor = LeftArrow.IconColor.setAlpha(alpha);
			RightArrow.IconColor = RightArrow.IconColor.setAlpha(alpha);
		}
		
		public void setSliderButtonIcon(Rectangle iconSource)
		{
			if(SliderButton != null)
			{
				SliderButton.IsIconShown = true;
				SliderButton.IconSource = iconSource;
			}
		}
		
		public void setArrowIconSource(Rectangle iconSource)
		{
			if(LeftArrow != null)
			{
				LeftArrow.IsIconShown = true;
				LeftArrow.IconSource = iconSource;
			}
			if(RightArrow != null)
			{
				RightArrow.IsIconShown = true;
				RightArrow.IconSource = iconSource;
			}
		}
		
		public override void update(GameTime gameTime)
		{
			// base.update runs Inputs and checkInputs first; all handling below needs all three
			// buttons to exist, otherwise HasInteraction stays false.
			base.update(gameTime);
			
			HasInteraction = false;
			
			if(SliderButton != null && LeftArrow != null && RightArrow != null)
			{
				if(IsReactingOnMouseWheel && MouseHandler.MouseWheelDelta != 0)
				{
					// A positive wheel delta lowers the value by one MinimalStep, a negative one
					// raises it.
					modifyValue(-UtilMath.sign(MouseHandler.MouseWheelDelta) * MinimalStep);
				}
				
				if(Orientation == UtilFlags.Axis.Horizontal)
				{
					// The arrows sit Length/2 before and after Position along the slider axis.
					LeftArrow.Position = Position + new Vector2(-0.5f * Length,0f);
				}
				else
				{
					LeftArrow.Position = Position + new Vector2(0f,-0.5f * Length);
				}
				LeftArrow.update(gameTime);
				
				if(Orientation == UtilFlags.Axis.Horizontal)
				{
					RightArrow.Position = Position + new Vector2(+0.5f * Length,0f);
				}
				else
				{
					RightArrow.Position = Position + new Vector2(0f,0.5f * Length);
				}
				RightArrow.update(gameTime);
				
				// Travel span of the button: with Length 200, arrow width 16 and button width 20
				// it is 200 - (32 + 10) = 158, so Progress 0 puts the button 79 before Position
				// and Progress 1 puts it 79 after. Both Source values must be set, as .Value is
				// read.
				int sliderButtonLength = Length - (LeftArrow.Source.Value.Width * 2 + SliderButton.Source.Value.Width / 2); 
				
				if(Orientation == UtilFlags.Axis.Horizontal)
				{
					SliderButton.Position = Position + new Vector2((Progress - 0.5f) * sliderButtonLength,-1);
				}
				else
				{
					SliderButton.Position = Position + new Vector2(-1,(Progress - 0.5f) * sliderButtonLength);
				}
				SliderButton.update(gameTime);
				
				// Dragging starts when the button is held and continues while the left mouse
				// button stays down, even off the button; release ends it. The drag is applied
				// only in frames where the mouse moved.
				if(SliderButton.InputHold.IsActive)
				{
					IsDragging = true;
				}
				if(!MouseHandler.MouseButtonLeftPressed)
				{
					IsDragging = false;
				}
				if(IsDragging && MouseHandler.MouseDelta != Vector2.Zero)
				{
					handleDragging();
				}
				
				// While either arrow is held, the repetition modifier decides which frames apply a
				// step, and the left arrow wins if both are held; releasing both resets it.
				if(LeftArrow.InputHold.IsActive || RightArrow.InputHold.IsActive)
				{
					SliderArrowRepetition.check(gameTime);
					if(SliderArrowRepetition.Active)
					{
						modifyValue(LeftArrow.InputHold.IsActive ? -MinimalStep : MinimalStep);
					}
				}
				else
				{
					SliderArrowRepetition.reset();
				}
				
				// Each arrow click goes through the click handlers for one MinimalStep.
				if(LeftArrow.InputClick.IsActive)
				{
					clickLeftSliderButton();
				}
				if(RightArrow.InputClick.IsActive)
				{
					clickRightSliderButton();
				}
				
				HasInteraction = SliderButton.HasInteraction || LeftArrow.HasInteraction || RightArrow.HasInteraction;
				
				// Focus is pushed down to the button every frame.
				SliderButton.IsFocused = IsFocused;
			}
		}
		/// <summary>
		/// Moves progress by the cursor's distance from the button's Position along the axis,
		/// divided by the full Length rather than the travel span: a cursor 30 pixels right with
		/// Length 200 adds 0.15. Distances under one pixel are ignored.
		/// </summary>
		private void handleDragging()
		{
			Vector2 cursorPosition = Manager2D.GuiManager.CursorPosition;
			Vector2 sliderButtonPosition = SliderButton.Position;
			
			float length = 0;
			if(Orientation == UtilFlags.Axis.Horizontal)
			{
				length = cursorPosition.X - sliderButtonPosition.X;
			}
			else
			{
				length = cursorPosition.Y - sliderButtonPosition.Y;
			}
			
			if(length >= 1 || length <= -1)
			{
				modifyProgress((float)UtilMath.round(length) / (float)this.Length);
			}
		}
		
		public void modifyValue(float modification)
		{
			setValue(CurrentValue + modification);
		}
		/// <summary>
		/// Clamps, rounds, snaps when Discretized, then derives Progress. Over 0..10, 12.6 gives
		/// value 10 and Progress 1; with Discretized, 3.4 gives 3 and Progress 0.3. ColorPoles
		/// apply only when Progress differs from its value at entry.
		/// </summary>
		public void setValue(float value)
		{
			float progressBefore = Progress;
			
			CurrentValue = UtilMath.force(value,MinValue,MaxValue);
			CurrentValueRounded = UtilMath.round(CurrentValue);
			
			if(Discretized)
			{
				CurrentValue = CurrentValueRounded;
			}
			
			Progress = UtilMath.force((CurrentValue - MinValue) / Range,0f,1f);
			if(progressBefore != Progress)
			{
				notifyProgressChange();
			}
		}
		
		public void modifyProgress(float modification)
		{
			setProgress(Progress + modification);
		}
		/// <summary>
		/// Clamps to [0,1] and maps onto the range, so 0.25 over 0..10 gives 2.5. In Discretized
		/// mode the work passes to setValue with the rounded value, whose change check compares
		/// against the unsnapped progress set here, not the progress from before this call.
		/// </summary>
		public void setProgress(float progress)
		{
			float progressBefore = Progress;
			
			Progress = UtilMath.force(progress,0f,1f);
			CurrentValue = MinValue + Progress * Range;
			CurrentValueRounded = UtilMath.round(CurrentValue);
			
			if(Discretized)
			{
				setValue(CurrentValueRounded);
			}
			else
			{
				if(progressBefore != Progress)
				{
					notifyProgressChange();
				}
			}
		}
		
		/// <summary>
		/// Maps Progress onto the pole list: with 3 poles, Progress 0.25 gives 0.5, so poles 0 and
		/// 1 are blended with fraction 0.5, passed as 1 - 0.5; Progress 0.5 gives exactly 1 and
		/// uses pole 1 alone.
		/// </summary>
		private void notifyProgressChange()
		{
			if(ColorPoles != null)
			{
				float interpolation = Progress * (ColorPoles.Count - 1f);
				int firstIndex = (int)UtilMath.force(UtilMath.floor(interpolation), 0f, ColorPoles.Count - 1);
				int secondIndex = (int)UtilMath.force(UtilMath.ceiling(interpolation),  0f, ColorPoles.Count - 1);
				if(firstIndex != secondIndex)
				{
					interpolation = (interpolation - firstIndex) / (secondIndex - firstIndex);
					Color firstColor = ColorPoles.ElementAt(firstIndex);
					Color secondColor = ColorPoles.ElementAt(secondIndex);
					setColors(Util.interpolateColors(firstColor,secondColor, 1f - interpolation));
				}
				else
				{
					setColors(ColorPoles.ElementAt(firstIndex));
				}
			}
		}
		
		public override void draw(GameTime gameTime)
		{
			// Items are submitted in the order line, arrows, button, annotation, all on the same
			// layer.
			base.draw(gameTime);
			
			if(Visible)
			{
				drawLine();
				
				if(LeftArrow != null)
				{
					LeftArrow.draw(gameTime);
				}
				if(RightArrow != null)
				{
					RightArrow.draw(gameTime);
				}
				if(SliderButton != null)
				{
					SliderButton.draw(gameTime);
				}
				
				if(HasAnnotation)
				{
					drawAnnotation();
				}
			}
		}
		/// <summary>
		/// Stretches the 1x1 white pixel to Length by LineThickness and centers it on Position; a
		/// horizontal Length of 200 and thickness of 4 put its corner at Position - (100,2).
		/// </summary>
		private void drawLine()
		{
			Vector2 lineOrigin = new Vector2(Length / 2f, LineThickness / 2f);
			Vector2 lineScale = new Vector2(Length, LineThickness);
			if(Orientation == UtilFlags.Axis.Vertical)
			{
				lineOrigin = new Vector2(LineThickness / 2f, Length / 2f);
				lineScale = new Vector2(LineThickness, Length);
			}
			
			Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel,Position - lineOrigin,new Rectangle(0,0,1,1),LineColor,0f,Vector2.Zero,lineScale,Layer);
		}
		/// <summary>
		/// Draws Text as stored, centered at Position plus AnnotationOffset.
		/// </summary>
		private void drawAnnotation()
		{
			Manager2D.DrawManager.drawTextCentered(FontId,Text,Position + AnnotationOffset,TextColor,0f,Vector2.One,SpriteEffects.None,Layer);
		}
		
		public void parseText()
		{
		}
		
		/// <summary>
		/// One MinimalStep down or up, clamped to the range by setValue.
		/// </summary>
		public void clickLeftSliderButton()
		{
			modifyValue(-MinimalStep);
		}
		public void clickRightSliderButton()
		{
			modifyValue(MinimalStep);
		}
		
		public override Element clone()
		{
			return new Slider(this);
		}
	}
}
