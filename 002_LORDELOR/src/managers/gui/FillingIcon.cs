/*
 * Draws a fill gauge from two regions of one texture, an empty state and a full state, split along
 * FillingDirection by Progress, with an icon centred on top and an optional horizontal threshold
 * line. validateSources turns the progress into the sub-rectangles CurrentEmptySource and
 * CurrentFullSource. draw offsets each part by its sub-rectangle so the two meet at the fill edge.
 * update advances the Pop effect, which both raises alpha and enlarges the scale, derives Visible
 * from the resulting alpha and rebuilds the hover regions when RefreshInputAreas is set.
 * checkInputs then fires the hover callbacks and shows or hides the tooltip; this gauge has no
 * highlight effect.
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
    public class FillingIcon : Element, IElementDrawable, IElementTexture, IElementTooltip
    {

		#region Delegates
		
        public delegate void HoverMethod(Element sender);
		public HoverMethod OnHover;

        public delegate void HoverEnterMethod(Element sender);
		public HoverEnterMethod OnHoverEnter;

        public delegate void HoverLeaveMethod(Element sender);
		public HoverLeaveMethod OnHoverLeave;

        public delegate void TooltipShowMethod(Element sender);
		public TooltipShowMethod OnTooltipShow;
		
		#endregion

		#region Public Variables
        
        public PlayerInput InputHover;
		public PlayerInput InputHoverEnter, InputHoverLeave;

		public Point4 InputAreaGrow;
		
		// Current texture to be drawn. This is the unchanging part of the icon.
		public int IconTextureId;
		
		// Current source rectangle of the icon being drawn.
		public Rectangle IconSource;
		
		/// <summary>
		/// Tint for the empty part; draw replaces its alpha through setAlpha(finalAlpha).
		/// </summary>
		public Color EmptyColor;

		/// <summary>
		/// Tint for the full part; draw replaces its alpha through setAlpha(finalAlpha).
		/// </summary>
		public Color FullColor;
		
		/// <summary>
		/// Part of the empty region still shown, relative to Source's top-left corner; rebuilt by
		/// validateSources.
		/// </summary>
		public Rectangle CurrentEmptySource;
		
		/// <summary>
		/// Part of the full region shown, relative to FullSource's top-left corner; rebuilt by
		/// validateSources.
		/// </summary>
		public Rectangle CurrentFullSource;
		
		// Complete source rectangle of the icon when filled. Its size will also determine
		// the size of this element. Needs to be updated manually.
		public Rectangle FullSource;
		
		/// <summary>
		/// Written only by validateSources. Values outside 0 to 1 are stored as given, but the
		/// split they produce is clamped to the region.
		/// </summary>
		float progress;
		
		public UtilFlags.Direction FillingDirection;
		
		// Alpha is similar to this Color's Alpha, but also affected by the Pop effect.
		public float Alpha;
		
		/// <summary>
		/// Alpha plus Pop.Current, clamped to 0 to 1 on each update; every part drawn uses it.
		/// </summary>
		float finalAlpha;
		
		/// <summary>
		/// Keyframes 0, 0.9, 1, 0.9, 0. Its value is added to alpha, and 0.3 times its value is
		/// added to the scale in draw, so at the peak of 1 the gauge is drawn 0.3 larger. Copies
		/// get a new Pop.
		/// </summary>
		public Dynamic Pop;
		
		public bool HasThreshold;
		
		/// <summary>
		/// Fraction of the FullSource height, counted from the bottom, where the line is drawn when
		/// HasThreshold is set.
		/// </summary>
		public float Threshold;
		
        public Color ThresholdColor;
		
		#endregion
		
		#region Implemented Public Variables

        /// <summary>
        /// Position minus Origin; setting it moves Position by the same amount.
        /// </summary>
        public Vector2 OriginPosition
        {
            get
            {
				return Position - Origin;
			}
			set
			{
				Position = value + Origin;
			}
		}
		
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
		
		public UtilFlags.DrawType DrawType { get; set; }
		
		public TextBlock Tooltip { get; set; }
		
		public bool IsTooltipActive { get; set; }
		
		public bool IsTooltipDrawn { get; set; }
		
		public Vector2 TooltipOffset { get; set; }
		
		#endregion

		#region Custom Properties
        
        /// <summary>
        /// Only a changed value calls validateSources. Setting the current value does nothing,
        /// which is why init and the copy constructor also call validateSources directly.
        /// </summary>
        public float Progress
        {
			get
			{
				return this.progress;
			}
			set
			{
				if( this.progress != value )
					validateSources( value );
			}
		}

        #endregion

		#region Constructors

        /// <summary>
        /// The base receives the empty region's size, but init then replaces Size with the full
        /// region's size.
        /// </summary>
        public FillingIcon(int bubbleTextureId, int iconTextureId, Rectangle emptySource, Color emptyColor, Rectangle fullSource,  Color fullColor, Rectangle iconSource, UtilFlags.Direction fillingDirection, int layer)
        : base(
			Vector2.Zero,
            new Point( emptySource.Width, emptySource.Height )
 		)
        {
			init( bubbleTextureId, iconTextureId, emptySource, emptyColor, fullSource, fullColor, iconSource, fillingDirection, layer );
		}
    
        /// <summary>
        /// FullSource and FillingDirection are copied before Progress, so a changed progress is
        /// split against the copy's own region. The final validateSources covers the case where the
        /// setter skipped because the value already matched.
        /// </summary>
        public FillingIcon( FillingIcon other ) : base( other )
        {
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
			
			DrawType = other.DrawType;
			
			if( other.Tooltip != null )
				Tooltip = other.Tooltip.clone();
			IsTooltipActive = other.IsTooltipActive;
			IsTooltipDrawn = other.IsTooltipDrawn;
			TooltipOffset = other.TooltipOffset;
			
			InputAreaGrow = other.InputAreaGrow.clone();
			
			IconTextureId = other.IconTextureId;
			FullSource = other.FullSource.clone();

			FillingDirection = other.FillingDirection;
			Alpha = other.Alpha;
			Pop = new Dynamic( Dynamic.Style.Single, new float[] { 0f, 0.9f, 1f, 0.9f, 0f }, new float[] { 0.1f, 0.05f, 0.01f } );

			Progress = other.Progress;
			
			EmptyColor = other.EmptyColor.clone();
			FullColor = other.FullColor.clone();
			IconSource = other.IconSource.clone();
			
			HasThreshold = other.HasThreshold;
			Threshold = other.Threshold;
			ThresholdColor = other.ThresholdColor.clone();

			validateSources( progress );
		}
		
		#endregion
        
        /// <summary>
        /// FullSource must be set before Progress and the final validateSources. Progress = 0
        /// equals the field's starting value, so the setter does nothing, and the explicit call
        /// builds the first sub-rectangles. HasThreshold stays false.
        /// </summary>
        void init( int textureId, int iconTextureId, Rectangle emptySource, Color emptyColor, Rectangle fullSource,  Color fullColor, Rectangle iconSource, UtilFlags.Direction fillingDirection, int layer )
        {
			// Managed Properties.
			RefreshInputAreas = true;

			// Replaces the size the base constructor took from emptySource.
			Size = new Point( fullSource.Width, fullSource.Height );
			
			// Properties.
			Visible = true;
			Color = Color.White;
			Rotation = 0f;
			Scale = Vector2.One;
			SpriteEffects = SpriteEffects.None;
			Layer = layer;
			
			TextureId = textureId;
			Source = emptySource;
			
			IsTooltipActive = true;
			IsTooltipDrawn = true;
			
			InputAreaGrow = new Point4( 0, 0, 0, 0 );
			
			TooltipOffset = new Vector2( 30, 30 );
			
			IconTextureId = iconTextureId;
			FillingDirection = fillingDirection;
			Alpha = 1f;
			
			FullSource = fullSource;
			Progress = 0f;
			EmptyColor = emptyColor;
			FullColor = fullColor;
			IconSource = iconSource;
			
			Pop = new Dynamic( Dynamic.Style.Single, new float[] { 0f, 0.9f, 1f, 0.9f, 0f }, new float[] { 0.1f, 0.05f, 0.01f } );
			
			ThresholdColor = Color.White;
			validateSources( progress );
		}

		/// <summary>
		/// Three mouse inputs with empty regions; update gives them real areas once
		/// RefreshInputAreas is set.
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
			
			Inputs = new System.Collections.Generic.List<PlayerInput>()
			{
				InputHover,
				InputHoverEnter,
				InputHoverLeave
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

        public override void update(GameTime gameTime)
        {
			// Pop advances first, so finalAlpha and Visible reflect this frame's pop.
			Pop.update( gameTime );
			
			finalAlpha = UtilMath.force( Alpha + Pop.Current, 0f, 1f );

			// Visible is overwritten on every update, so the gauge is hidden by bringing Alpha
			// plus Pop to 0 or below, not by setting Visible.
			Visible = finalAlpha > 0f;
			
			if( RefreshInputAreas )
			{
				RefreshInputAreas = false;
				
				foreach( PlayerInput input in Inputs )
				{
					// Centres the region when Source and Size differ: a 48x48 Source with a 40x40
					// Size gives an offset of (8,8), which moves the 40x40 box 4 pixels right and
					// 4 down.
					Point offsetControlSize = Point.Zero;
					if( Source != null )
						offsetControlSize = new Point( (Source.Value.Width - Size.X), (Source.Value.Height - Size.Y) );
					
					input.updateAreaData( new RegionBox( (int)Position.X - (int)Origin.X + offsetControlSize.X / 2 - InputAreaGrow.D, (int)Position.Y - (int)Origin.Y + offsetControlSize.Y / 2 - InputAreaGrow.A, Size.X + InputAreaGrow.D + InputAreaGrow.B, Size.Y + InputAreaGrow.A + InputAreaGrow.C ) );
				}
			}
			
			base.update( gameTime );
			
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
        
        /// <summary>
        /// Stores progress and splits FullSource's width or height at the rounded, clamped fill
        /// amount. With width 40 and progress 0.25, Right yields 10, so full is (0,0,10,h) and
        /// empty is (10,0,30,h). Left yields 30, so empty is (0,0,30,h) and full is (30,0,10,h),
        /// filling from the right edge. Any other direction leaves both rectangles unchanged.
        /// </summary>
        public void validateSources( float progress )
        {
			this.progress = progress;
			int width = FullSource.Width;
			int height = FullSource.Height;
			if( FillingDirection == UtilFlags.Direction.Right )
			{
				int fillability = UtilMath.roundAndForce( progress * width, 0, width );
				CurrentEmptySource = new Rectangle( fillability, 0, width - fillability, height );
				CurrentFullSource = new Rectangle( 0, 0, fillability, height );
			}
			else if( FillingDirection == UtilFlags.Direction.Left )
			{
				int fillability = UtilMath.roundAndForce( (1f - progress) * width, 0, width );
				CurrentEmptySource = new Rectangle( 0, 0, fillability, height );
				CurrentFullSource = new Rectangle( fillability, 0, width - fillability, height );
			}
			else if( FillingDirection == UtilFlags.Direction.Down )
			{
				// Down fills from the top, so the full part covers the first rows; Up below
				// mirrors this and fills from the bottom.
				int fillability = UtilMath.roundAndForce( progress * height, 0, height );
				CurrentEmptySource = new Rectangle( 0, fillability, width, height - fillability );
				CurrentFullSource = new Rectangle( 0, 0, width, fillability );
			}
			else if( FillingDirection == UtilFlags.Direction.Up )
			{
				int fillability = UtilMath.roundAndForce( (1f - progress) * height, 0, height );
				CurrentEmptySource = new Rectangle( 0, 0, width, fillability );
				CurrentFullSource = new Rectangle( 0, fillability, width, height - fillability );
			}
		}
        
		protected override void checkInputs()
		{
			// Inputs are blocked only when update found finalAlpha at 0; this gauge has no global
			// block or input-ignore flag.
			InputHover.Blocked = !Visible;
			InputHoverEnter.Blocked = !Visible;
			InputHoverLeave.Blocked = !Visible;
			
			base.checkInputs();
			
			if( !firstRun )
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
				
				// Pop enlarges every part by 0.3 times its value. Each part's offset inside the
				// gauge is scaled the same way, so the empty and full pieces stay joined while
				// popped; the empty part reads Source.Value, so Source must be set.
				Vector2 popScale = (Scale + new Vector2( Pop.Current * 0.3f ));
				
				if( HasThreshold )
				{
					// Position is treated as the gauge's centre. A 1x1 white pixel is stretched to
					// FullSource.Width + 6 by 2, starting 3 pixels left of the left edge; with a
					// 40x40 FullSource and Threshold 0.75 it sits at Position + (-23, -11).
					Manager2D.DrawManager.draw(
						Manager2D.DrawManager.Textures.WhitePixel,
						Position + new Vector2( -FullSource.Width / 2f - 3, -FullSource.Height / 2f + (1 - Threshold) * FullSource.Height - 1),
						new Rectangle( 0, 0, 1, 1 ),
						ThresholdColor.setAlpha( finalAlpha ),
						0f,
						Vector2.Zero,
						new Vector2( FullSource.Width + 6, 2 ),
						Layer
					);
				}
				
				// Empty.
				Manager2D.DrawManager.draw(
					Manager2D.DrawManager.Textures.get( TextureId ),
					Position + new Vector2( CurrentEmptySource.X, CurrentEmptySource.Y ) * popScale,
					new Rectangle(
						Source.Value.X + CurrentEmptySource.X,
						Source.Value.Y + CurrentEmptySource.Y,
						CurrentEmptySource.Width,
						CurrentEmptySource.Height
					),
					EmptyColor.setAlpha( finalAlpha ),
					Rotation,
					Origin,
					popScale,
					SpriteEffects,
					Layer
				);
				
				// Full.
				Manager2D.DrawManager.draw(
					Manager2D.DrawManager.Textures.get( TextureId ),
					Position + new Vector2( CurrentFullSource.X, CurrentFullSource.Y ) * popScale,
					new Rectangle(
						FullSource.X + CurrentFullSource.X,
						FullSource.Y + CurrentFullSource.Y,
						CurrentFullSource.Width,
						CurrentFullSource.Height
					),
					FullColor.setAlpha( finalAlpha ),
					Rotation,
					Origin,
					popScale,
					SpriteEffects,
					Layer
				);
				
				// Icon.
				if( IconSource.Width > 0 && IconSource.Height > 0 )
				{
					// Drawn at Position and rotated about its own centre, white at finalAlpha, and
					// only when IconSource has a positive width and height.
					Manager2D.DrawManager.draw(
						Manager2D.DrawManager.Textures.get( IconTextureId ),
						Position,
						IconSource,
						Color.White.setAlpha( finalAlpha ),
						Rotation,
						new Vector2( IconSource.Width / 2f, IconSource.Height / 2f ),
						popScale,
						SpriteEffects,
						Layer
					);
				}

				drawTooltip( gameTime );
			}
		}
        
        /// <summary>
        /// Gated on Color.A, even though Color does not tint any part of the gauge.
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
		/// Skipped on the first two runs; only raises OnHoverEnter.
		/// </summary>
		public void hoverEnter()
		{
			if( !firstRun && !secondRun )
			{
				if( OnHoverEnter != null )
					OnHoverEnter( this );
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
		/// Unlike hoverEnter, only the first run is skipped.
		/// </summary>
		public void hoverLeave()
		{
			if( !firstRun )
			{
				if( OnHoverLeave != null )
					OnHoverLeave( this );
			}
		}
		
		public void hoverLeaveTooltip()
		{
			if( Tooltip != null && !firstRun )
				Tooltip.hide();
		}

        /// <summary>
        /// Goes through the copy constructor, so the clone shares its delegates and starts with a
        /// new Pop.
        /// </summary>
        public override Element clone()
        {
            return new FillingIcon( this );
        }

        public override String ToString()
        {
            return "FillingIcon:" + Id + " at {X:" + Position.X + ",Y:" + Position.Y + "}";
        }
    }
}
