/*
 * Draws one texture region as a GUI element with a hover highlight and an optional tooltip that
 * follows the cursor. registerInputs creates three mouse inputs (hover, hover enter, hover leave)
 * with empty regions. Whenever Position or Size changes, or refresh is called, RefreshInputAreas
 * is set, and the next update rebuilds every region from Position, Origin, Source size and
 * InputAreaGrow. After the base class evaluates the inputs, checkInputs fires the hover callbacks
 * and shows or hides the tooltip. update holds EffectHighlight at its end value while hovered, and
 * draw overlays the texture's silhouette tinted by that value.
 */
using System;
using LORDELOR.common;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    public class AnnotatedIcon : Element, IElementDrawable, IElementTexture, IElementTooltip
    {

		#region Delegates
		
        public delegate void HoverMethod(Element sender);
		/// <summary>
		/// Invoked on each checkInputs pass while the hover input is active, except on the first
		/// run or while IsIgnoringInput is set.
		/// </summary>
		public HoverMethod OnHover;

        public delegate void HoverEnterMethod(Element sender);
		public HoverEnterMethod OnHoverEnter;

        public delegate void HoverLeaveMethod(Element sender);
		public HoverLeaveMethod OnHoverLeave;

        public delegate void TooltipShowMethod(Element sender);
		public TooltipShowMethod OnTooltipShow;
		
		#endregion

		#region Public Variables
		
		/// <summary>
		/// When true, hover callbacks are not fired and the silhouette is drawn with zero alpha,
		/// but tooltips still show and hide; copies start with this false.
		/// </summary>
		public bool IsIgnoringInput;
        
        public PlayerInput InputHover;
		public PlayerInput InputHoverEnter, InputHoverLeave;
		
		/// <summary>
		/// Grows the hover region beyond the source rectangle, as update uses it: A extends the
		/// top, B the right, C the bottom and D the left edge.
		/// </summary>
		public Point4 InputAreaGrow;
		
		public Dynamic EffectHighlight;
        public Color EffectHighlightColor;
		
		/// <summary>
		/// When true and the hover input is active, draw uses HoverSource in place of Source.
		/// </summary>
		public bool UseHoverSource;
		
		/// <summary>
		/// Passed to the input manager's isBlockedGlobally in checkInputs; init sets it to -1.
		/// </summary>
		public int GlobalBlockIndex;
		
		#endregion
		
		#region Implemented Public Variables
		
		/// <summary>
		/// True when any registered input is active in the current pass.
		/// </summary>
		public bool HasInteraction
		{
			get
			{
				foreach( PlayerInput input in Inputs )
				{
					if( input.IsActive )
						return true;
				}
				
				return false;
			}
		}

        /// <summary>
        /// Position minus Origin; e.g. with Origin (16,16), setting this to (0,0) puts Position at
        /// (16,16).
        /// </summary>
        public Vector2 OriginPosition
        {
            get
            {
				return Position + new Vector2(-Origin.X, -Origin.Y);
			}
			set
			{
				Position = new Vector2(value.X + Origin.X, value.Y + Origin.Y);
			}
		}
		
		/// <summary>
		/// The value is rounded, and the regions are flagged for rebuilding only when the rounded
		/// point differs, so repeated sets to the same point cost no rebuild.
		/// </summary>
		public Vector2 Position
		{
			get
			{
				return position ;
			}
			set
			{
				Vector2 resultPosition =  value.round();
				
				if( resultPosition != position )
				{
					position = resultPosition;
					RefreshInputAreas = true;
				}
			}
		}
		
		/// <summary>
		/// Flags a region rebuild on every set, although update sizes the regions from Source
		/// rather than from Size.
		/// </summary>
		public Point Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
				RefreshInputAreas = true;
			}
		}
        
        public bool Visible { get; set; }
        
        public Color Color { get; set; }
		
        public float Rotation { get; set; }
        
        public Vector2 Scale { get; set; }
        
        public SpriteEffects SpriteEffects { get; set; }
        
        public int Layer { get; set; }
        
        public int TextureId { get; set; }
        
		public Rectangle? Source { get; set; }
		
		public Rectangle? HoverSource { get; set; }
		
		public UtilFlags.DrawType DrawType { get; set; }
		
		/// <summary>
		/// When true, a Normal draw skips the texture itself but still draws the silhouette
		/// highlight.
		/// </summary>
		public bool IgnoreSourceDrawing { get; set; }
		
		public TextBlock Tooltip { get; set; }
		
		public bool IsTooltipActive { get; set; }
		
		public bool IsTooltipDrawn { get; set; }
		
		public Vector2 TooltipOffset { get; set; }
		
		#endregion

		#region Constructors
        
        /// <summary>
        /// Both object arguments are unboxed to int, so each must hold a boxed int or the cast
        /// throws; init also takes Size from the rectangle.
        /// </summary>
        public AnnotatedIcon(object textureId, Rectangle rectangle, Object layer) : base( Vector2.Zero)
        {
			init( (int) textureId, rectangle, (int) layer );
		}
    
        /// <summary>
        /// Delegates are shared with the source element, while Color, Source, HoverSource, Tooltip
        /// and InputAreaGrow go through clone(). IsIgnoringInput and IgnoreSourceDrawing are reset
        /// to false, and RefreshInputAreas makes the copy rebuild its regions on its first update.
        /// </summary>
        public AnnotatedIcon( AnnotatedIcon other ) : base( other )
        {
			RefreshInputAreas = true;

			IsIgnoringInput = false;
			
			OnHover = other.OnHover;
			OnHoverEnter = other.OnHoverEnter;
			OnHoverLeave = other.OnHoverLeave;
			OnTooltipShow = other.OnTooltipShow;
			
			Visible = other.Visible;
			Color = other.Color.clone();
			Rotation = other.Rotation;
			Scale = other.Scale;
			SpriteEffects = other.SpriteEffects;
			Layer = other.Layer;
			
			TextureId = other.TextureId;
			if( other.Source != null )
				Source = other.Source.Value.clone();
			if( other.HoverSource != null )
				HoverSource = other.HoverSource.Value.clone();
			
			UseHoverSource = other.UseHoverSource;
			
			IgnoreSourceDrawing = false;
			
			DrawType = other.DrawType;
			
			if( other.Tooltip != null )
				Tooltip = other.Tooltip.clone();
			IsTooltipActive = other.IsTooltipActive;
			IsTooltipDrawn = other.IsTooltipDrawn;
			TooltipOffset = other.TooltipOffset;
			
			InputAreaGrow = other.InputAreaGrow.clone();
			GlobalBlockIndex = other.GlobalBlockIndex;
		}
		
		#endregion
        
        void init( int textureId, Rectangle source, int layer )
        {
			// Managed Properties.
			RefreshInputAreas = true;
			
			// Properties.
			Visible = true;
			Color = Color.White;
			Rotation = 0f;
			Scale = Vector2.One;
			SpriteEffects = SpriteEffects.None;
			Layer = layer;
			
			TextureId = textureId;
			Source = source;
			Size = new Point( source.Width, source.Height );
			
			IsTooltipActive = true;
			IsTooltipDrawn = true;
			
			InputAreaGrow = new Point4( 0, 0, 0, 0 );
			
			TooltipOffset = new Vector2( 30, 30 );
			
			GlobalBlockIndex = -1;
		}

		/// <summary>
		/// Each input starts with an empty RegionBox; its real area is set only by update after
		/// RefreshInputAreas is raised.
		/// </summary>
		protected override void registerInputs()
		{
			base.registerInputs();
			
			InputHover = new PlayerInput(
				"",
				0,
				null,
				null,
				new InputMouse(
					PlayerInput.UsePressLock.DoesNotUsePressLock,
					new RegionBox( 0, 0, 0, 0 ),
					true,
					InputMouse.MouseEvent.Hover
				),
				null,
				null,
				true
			);
			
			InputHoverEnter = new PlayerInput(
				"",
				0,
				null,
				null,
				new InputMouse(
					PlayerInput.UsePressLock.DoesNotUsePressLock,
					new RegionBox( 0, 0, 0, 0 ),
					true,
					InputMouse.MouseEvent.HoverEnter
				),
				null,
				null,
				true
			);
			
			InputHoverLeave = new PlayerInput(
				"",
				0,
				null,
				null,
				new InputMouse(
					PlayerInput.UsePressLock.DoesNotUsePressLock,
					new RegionBox( 0, 0, 0, 0 ),
					true,
					InputMouse.MouseEvent.HoverLeave
				),
				null,
				null,
				true
			);
			
			// HasInteraction and the region rebuild in update both walk this list.
			Inputs = new System.Collections.Generic.List<PlayerInput>()
			{
				InputHover,
				InputHoverEnter,
				InputHoverLeave
			};
		}
		
		protected override void registerEffects()
		{
			base.registerEffects();
			
			// Runs once from 0 to 0.2; draw multiplies it by Color.A / 255, so a fully opaque icon
			// is highlighted at no more than 0.2 alpha.
			EffectHighlight = new Dynamic( Dynamic.Style.Single, new[] { 0f, 0.2f }, 200 );
			EffectHighlightColor = new Color( 255, 255, 255, 255 );
			
			Effects = new System.Collections.Generic.List<Dynamic>()
			{
				EffectHighlight
			};
		}
		
		/// <summary>
		/// Builds a white TextBlock with a fixed width of tooltipWidth, sets its fade speed and
		/// hides it until hoverEnterTooltip shows it.
		/// </summary>
		public void initializeTooltip( TextParser parserReference, TextBackground tooltipBackground, int tooltipFontId, float tooltipFadeFactor, int tooltipWidth, int tooltipLayer )
		{
			Tooltip = new TextBlock( parserReference, Color.White, tooltipBackground, tooltipFontId, tooltipLayer );
			Tooltip.UseFixedSizeX = true;
			Tooltip.FixedSize = new Vector2( tooltipWidth, 0 );
			Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
			Tooltip.hide();
		}
		
		/// <summary>
		/// Use after changing Source or InputAreaGrow, since neither of them raises the flag.
		/// </summary>
		public void refresh()
		{
			RefreshInputAreas = true;
		}

        public override void update(GameTime gameTime)
        {
			if( RefreshInputAreas )
			{
				RefreshInputAreas = false;
				
				// Source must have a value here. Example: Position (100,50), Origin (0,0), a 32x32
				// Source and InputAreaGrow (2,2,2,2) give a box at (98,48), 36 by 36.
				foreach( PlayerInput input in Inputs )
					input.updateAreaData( new RegionBox( (int)Position.X + -(int)Origin.X - InputAreaGrow.D, (int)Position.Y - (int)Origin.Y - InputAreaGrow.A, Source.Value.Width + InputAreaGrow.D + InputAreaGrow.B, Source.Value.Height + InputAreaGrow.A + InputAreaGrow.C ) );
			}

			base.update( gameTime );
			
			// While hovered the highlight is pinned to its end value; once not hovered it is reset
			// to 0 only after the effect stops running, so an effect restarted by hoverLeave can
			// run.
			if( InputHover.IsActive )
			{
				EffectHighlight.Current = EffectHighlight.End;
			}
			else if( !InputHover.IsActive && !EffectHighlight.Active )
			{
				EffectHighlight.Current = 0f;
			}
			
			// The tooltip is moved to the cursor plus TooltipOffset on every update, adjusted by
			// forceOnScreen, even while it is hidden.
			if( Tooltip != null )
			{
				Tooltip.setPosition(
					Manager2D.ScreenManager.forceOnScreen(
						Manager2D.GuiManager.CursorPosition + TooltipOffset,
						Tooltip.UsedSize,
						new Point( 50, 50 )
					)
				);
				
				Tooltip.update( gameTime );
			}
        }

		protected override void checkInputs()
		{
            // A hidden element, or one whose GlobalBlockIndex is blocked, has all three inputs
            // blocked before the base class evaluates them.
            bool isIgnoringGlobal = !Visible || Manager2D.InputManager.isBlockedGlobally( GlobalBlockIndex );
			InputHover.Blocked = isIgnoringGlobal;
			InputHoverEnter.Blocked = isIgnoringGlobal;
			InputHoverLeave.Blocked = isIgnoringGlobal;
			
			base.checkInputs();
			
			// Callbacks are skipped on the first run; the tooltip block below does not check
			// IsIgnoringInput.
			if( !firstRun && !IsIgnoringInput )
			{
				if( InputHover.IsActive )
					hover();
				
				if( InputHoverEnter.IsActive )
					hoverEnter();
				
				if( InputHoverLeave.IsActive )
					hoverLeave();
			}

			// Tooltips.
			if( !firstRun && IsTooltipActive )
			{
				// If enter and leave are both active in one pass, leave runs second and the
				// tooltip ends hidden.
				if( InputHoverEnter.IsActive )
					hoverEnterTooltip();
				
				if( InputHoverLeave.IsActive )
					hoverLeaveTooltip();
			}
		}

        public override void draw(GameTime gameTime)
        {
			if( Visible )
			{
				base.draw( gameTime );

				Rectangle? useSource = Source;
				if( UseHoverSource && InputHover.IsActive )
					useSource = HoverSource;
				
				// Only Normal draws the texture. Normal and None both draw the silhouette, and any
				// other DrawType draws just the tooltip.
				if( DrawType == UtilFlags.DrawType.Normal || DrawType == UtilFlags.DrawType.None  )
				{
					if( DrawType == UtilFlags.DrawType.Normal )
					{
						if( !IgnoreSourceDrawing )
						{
							Manager2D.DrawManager.draw(
								Manager2D.DrawManager.Textures.get( TextureId ),
								Position,
								useSource,
								Color,
								Rotation,
								Origin,
								Scale,
								SpriteEffects,
								Layer
							);
						}
					}
					
					if( Manager2D.DrawManager.Textures.hasSilhouette( TextureId ) )
					{
						// The highlight value is scaled by Color.A, e.g. 0.2 × 128 / 255 ≈ 0.1 at
						// half opacity, and becomes 0 while IsIgnoringInput is set.
						Manager2D.DrawManager.draw(
							Manager2D.DrawManager.Textures.getSilhouette( TextureId ),
							Position,
							useSource,
							EffectHighlightColor.setAlpha( (IsIgnoringInput ? 0 : EffectHighlight.Current) * (Color.A / 255f) ),
							Rotation,
							Origin,
							Scale,
							SpriteEffects,
							Layer
						);
					}
				}
				
				drawTooltip( gameTime );
			}
		}
		
		/// <summary>
		/// Draws only while hovered, with the tooltip both active and drawn and Color not fully
		/// transparent; draw calls this only when Visible.
		/// </summary>
		public void drawTooltip( GameTime gameTime )
		{
			if( Tooltip != null && IsTooltipDrawn && IsTooltipActive && InputHover.IsActive )
			{
				if( Color.A > 0 )
					Tooltip.draw( gameTime );
			}
		}
		
		public void hover()
		{
			if( OnHover != null )
				OnHover( this );
		}
		
		/// <summary>
		/// Skipped on the first two runs; restarts EffectHighlight, passing whether the hover input
		/// is active.
		/// </summary>
		public void hoverEnter()
		{
			if( !firstRun && !secondRun )
			{
				if( OnHoverEnter != null )
					OnHoverEnter( this );
				
				EffectHighlight.restart( true, InputHover.IsActive );
			}
		}
		
		public void hoverEnterTooltip()
		{
			if( Tooltip != null && !firstRun && !secondRun )
			{
				if( OnTooltipShow != null )
					OnTooltipShow( this );
				
				Tooltip.show();
			}
		}
		
		/// <summary>
		/// Unlike hoverEnter, only the first run is skipped; the highlight is restarted the same
		/// way.
		/// </summary>
		public void hoverLeave()
		{
			if( !firstRun )
			{
				if( OnHoverLeave != null )
					OnHoverLeave( this );
				
				EffectHighlight.restart( true, InputHover.IsActive );
			}
		}
		
		public void hoverLeaveTooltip()
		{
			if( Tooltip != null && !firstRun )
				Tooltip.hide();
		}

        /// <summary>
        /// Goes through the copy constructor, so the clone shares its delegates with this element.
        /// </summary>
        public override Element clone()
        {
            return new AnnotatedIcon( this );
        }

        public override String ToString()
        {
            return "Labeled Icon:" + Id + " at {X:" + Position.X + ",Y:" + Position.Y + "}";
        }
    }
}
