/*
 * Draws a rectangular visual in one of two ways: as a flat colour block, or as a nine-part frame
 * cut from one texture and stretched over the parent's body size. When the basic properties carry
 * a negative texture id, initializeTextures paints a texture of the requested size with the fill
 * colour, and doDraw draws it in one call. Otherwise doDraw tiles the 3x3 grid of squares found at
 * SourceOffset. The public properties read and write fields of the shared FillProperties object
 * directly. init applies Transparency to the fill alpha and the texture alpha once, at
 * construction.
 */
using System;
using System.Xml.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.common;
using static LORDELOR.managers.Manager2D;
	
namespace LORDELOR.agent{
	public class VisualFill3x3 : Visual{
		/// <summary>
		/// Holds the caller's FillProperties object itself, not a copy, so init's alpha change to
		/// BackgroundColor is visible through the caller's reference too, and later edits through
		/// either reference change what is drawn.
		/// </summary>
		public FillProperties FillProps;
		
		public Vector2 FillSourceOffset{
			get{return FillProps.SourceOffset;}
			set{FillProps.SourceOffset = value;}
		}
		public Point BackgroundFillTextureSquareSize{
			get{return FillProps.BackgroundFillTextureSquareSize;}
			set{FillProps.BackgroundFillTextureSquareSize = value;}
		}
		public Color BackgroundColor{
			get{return FillProps.BackgroundColor;}
			set{FillProps.BackgroundColor = value;}
		}
		/// <summary>
		/// Setting this after construction only stores the number; the alpha that init wrote into
		/// BackgroundColor and TextureColor is not recomputed.
		/// </summary>
		public float Transparency{
			get{return FillProps.Transparency;}
			set{FillProps.Transparency = value;}
		}
		
		private bool useBackgroundColor;
		
		public VisualFill3x3(Visual.BasicProperties basicProperties, FillProperties fillProperties)
		    : base(basicProperties, null, null){
			init(basicProperties, fillProperties);
		}
		public VisualFill3x3(Visual.BasicProperties basicProperties, EffectProperties effectProperties, FillProperties fillProperties)
		    : base(basicProperties, null, effectProperties){
			init(basicProperties, fillProperties);
		}
		public VisualFill3x3(Visual.BasicProperties basicProperties, Visual.PositionProperties positionProperties, FillProperties fillProperties)
		    : base(basicProperties, positionProperties, null){
			init(basicProperties, fillProperties);
		}
		public VisualFill3x3(Visual.BasicProperties basicProperties, Visual.PositionProperties positionProperties, EffectProperties effectProperties, FillProperties fillProperties)
		    : base(basicProperties, positionProperties, effectProperties){
			init(basicProperties, fillProperties);
		}
		
		private void init(Visual.BasicProperties basicProperties, FillProperties fillProperties){
			FillProps = fillProperties;
			// A texture id below zero selects flat colour mode for both initializeTextures and
			// doDraw.
			useBackgroundColor = basicProperties.TextureId < 0;
			// Transparency is scaled to a byte alpha with truncation, so values in 0..1 map to
			// 0..255; for example 0.5 gives 127.
			byte Tran = (byte)(fillProperties.Transparency * 255.0f);
			fillProperties.BackgroundColor.A = Tran;
			// TextureColor keeps its RGB and gets the same alpha, so both drawing modes are drawn
			// with the same transparency.
			TextureColor = new Color(TextureColor.R, TextureColor.G, TextureColor.B, Tran);
		}
		
		/// <summary>
		/// Acts only in flat colour mode, where it replaces Texture with a new width by height
		/// texture. Every pixel of that texture is BackgroundColor, including the alpha set in
		/// init. In tiled mode Texture is left as it is.
		/// </summary>
		public override void initializeTextures(int width, int height){
			if(useBackgroundColor){
				Texture = new Texture2D(Game2D.graphics.GraphicsDevice, width, height);
				Color[] data = new Color[Texture.Width * Texture.Height];
				Texture.GetData(data);
				for(int cc=0;cc<data.Length;cc++){
					data[cc] = FillProps.BackgroundColor;
				}
				Texture.SetData(data);
			}
		}
		
		/// <summary>
		/// Flat mode draws the whole texture once at the parent's position, using this visual's
		/// rotation, origin, scale and sprite effect. Tiled mode goes through drawFilled, whose
		/// pieces ignore those four settings.
		/// </summary>
		public override void doDraw(GameTime gameTime){
			if(useBackgroundColor){
				DrawManager.draw(Texture, Parent.BodilyPart.Position, null, TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer);
			}else{
				drawFilled();
			}
		}
		
		/// <summary>
		/// Nine-slice layout with square size S and target width W: the corners are full S squares,
		/// each edge repeats whole S pieces plus one partial piece, and the centre fills the space
		/// between them. Example with S.X = 16 and W = 50: the middle count is floor((50-32)/16) =
		/// 1, the remainder is floor(50-32-16)+1 = 3, and the right column starts at 16+16+3 = 35.
		/// The top row is then corner 0..16, full piece 16..32, 3 px piece 32..35, corner 35..51.
		/// </summary>
		private void drawFilled(){
			Point backgroundFillTextureSquareSize = FillProps.BackgroundFillTextureSquareSize;
			
			Vector2 position = Parent.BodilyPart.Position;
			
			float minLength = 2 * backgroundFillTextureSquareSize.X;
			float minHeight = 2 * backgroundFillTextureSquareSize.Y;
			
			Point length = Parent.BodilyPart.Size;
			
			// Below two squares the numerator is negative and the count drops below zero, so every
			// middle loop draws nothing.
			int neededMiddleLengths = (int)Math.Floor((length.X - minLength)/(float)backgroundFillTextureSquareSize.X);
			// The +1 keeps the remainder at least 1 whenever the size is two squares or more, so
			// the remainder checks below pass in that range; for W = 48 the remainder is 1 and the
			// right column sits at 33.
			int neededRemainderLength = (int)Math.Floor(length.X - minLength - (neededMiddleLengths * backgroundFillTextureSquareSize.X)) + 1;
			int neededMiddleHeights = (int)Math.Floor((length.Y - minHeight)/(float)backgroundFillTextureSquareSize.Y);
			int neededRemainderHeight = (int)Math.Floor(length.Y - minHeight - (neededMiddleHeights * backgroundFillTextureSquareSize.Y)) + 1;
			
			// The right column and bottom row start after the first corner, the whole middle
			// pieces and the remainder; the middle and remainder pieces below are placed against
			// these offsets.
			int rightPartOffsetX = backgroundFillTextureSquareSize.X + (neededMiddleLengths * backgroundFillTextureSquareSize.X) + neededRemainderLength;
			int bottomPartOffsetY = backgroundFillTextureSquareSize.Y + (neededMiddleHeights * backgroundFillTextureSquareSize.Y) + neededRemainderHeight;
			
			// Corners come first, always at full square size.
			drawPart(UtilFlags.Grid.TopLeft, position + new Vector2(0, 0));
			drawPart(UtilFlags.Grid.TopRight, position + new Vector2(rightPartOffsetX, 0));
			drawPart(UtilFlags.Grid.BottomLeft, position + new Vector2(0, bottomPartOffsetY));
			drawPart(UtilFlags.Grid.BottomRight, position + new Vector2(rightPartOffsetX, bottomPartOffsetY));
			
			for(int cc=0;cc<neededMiddleLengths;cc++){
				drawPart(UtilFlags.Grid.TopMiddle, position + new Vector2((cc + 1) * backgroundFillTextureSquareSize.X, 0));
			}
			// The partial piece is cut from the left part of the TopMiddle source square,
			// neededRemainderLength wide, and placed right after the last whole piece.
			if(neededRemainderLength > 0){
				drawPart(UtilFlags.Grid.TopMiddle, position + new Vector2((neededMiddleLengths + 1) * backgroundFillTextureSquareSize.X, 0), neededRemainderLength, backgroundFillTextureSquareSize.Y);
			}
			for(int cc=0;cc<neededMiddleLengths;cc++){
				drawPart(UtilFlags.Grid.BottomMiddle, position + new Vector2((cc + 1) * backgroundFillTextureSquareSize.X, bottomPartOffsetY));
			}
			if(neededRemainderLength > 0){
				drawPart(UtilFlags.Grid.BottomMiddle, position + new Vector2((neededMiddleLengths + 1) * backgroundFillTextureSquareSize.X, bottomPartOffsetY), neededRemainderLength, backgroundFillTextureSquareSize.Y);
			}
			
			// The left and right edges use the same scheme vertically, ending each edge with a
			// partial piece neededRemainderHeight tall.
			for(int cc=0;cc<neededMiddleHeights;cc++){
				drawPart(UtilFlags.Grid.MiddleLeft, position + new Vector2(0, (cc + 1) * backgroundFillTextureSquareSize.Y));
			}
			if(neededRemainderHeight > 0){
				drawPart(UtilFlags.Grid.MiddleLeft, position + new Vector2(0, (neededMiddleHeights + 1) * backgroundFillTextureSquareSize.Y), backgroundFillTextureSquareSize.X, neededRemainderHeight);
			}
			for(int cc=0;cc<neededMiddleHeights;cc++){
				drawPart(UtilFlags.Grid.MiddleRight, position + new Vector2(rightPartOffsetX, (cc + 1) * backgroundFillTextureSquareSize.Y));
			}
			if(neededRemainderHeight > 0){
				drawPart(UtilFlags.Grid.MiddleRight, position + new Vector2(rightPartOffsetX, (neededMiddleHeights + 1) * backgroundFillTextureSquareSize.Y), backgroundFillTextureSquareSize.X, neededRemainderHeight);
			}
			
			// The centre is drawn in three parts. First come whole MiddleMiddle squares for every
			// middle column and row, with a partial-height piece at the bottom of each column.
			// Then comes a partial-width column just before the right edge, whose bottom cell is
			// cut to both remainders.
			for(int cX=0;cX<neededMiddleLengths;cX++){
				for(int cY=0;cY<neededMiddleHeights;cY++){
					drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2((cX + 1) * backgroundFillTextureSquareSize.X, (cY + 1) * backgroundFillTextureSquareSize.Y));
				}
				if(neededRemainderHeight > 0){
					// bottomPartOffsetY - neededRemainderHeight equals (neededMiddleHeights + 1) *
					// S.Y, the same row as the edge remainders.
					drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2((cX + 1) * backgroundFillTextureSquareSize.X, bottomPartOffsetY - neededRemainderHeight), backgroundFillTextureSquareSize.X, neededRemainderHeight);
				}
			}
			if(neededRemainderLength > 0){
				for(int cc=0;cc<neededMiddleHeights;cc++){
					drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(rightPartOffsetX - neededRemainderLength, (cc + 1) * backgroundFillTextureSquareSize.Y), neededRemainderLength, backgroundFillTextureSquareSize.Y);
				}
				if(neededRemainderHeight > 0){
					drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(rightPartOffsetX - neededRemainderLength, bottomPartOffsetY - neededRemainderHeight), neededRemainderLength, neededRemainderHeight);
				}
			}
		}
		
		/// <summary>
		/// Full-square overload, used for the corners and for whole middle pieces.
		/// </summary>
		private void drawPart(UtilFlags.Grid grid, Vector2 position){
			drawPart(grid, position, FillProps.BackgroundFillTextureSquareSize.X, FillProps.BackgroundFillTextureSquareSize.Y);
		}
		
		/// <summary>
		/// Picks the source cell from the grid value: 0, 1 or 2 squares across for left, middle or
		/// right, and 0, 1 or 2 squares down for top, middle or bottom. It then shifts by
		/// SourceOffset truncated to whole pixels; with S = (16,16) and SourceOffset (64,0),
		/// MiddleRight reads from (96,16). The lengthX by lengthY rectangle starts at the cell's
		/// top-left and is drawn unscaled and unrotated.
		/// </summary>
		private void drawPart(UtilFlags.Grid grid, Vector2 position, int lengthX, int lengthY){
			Point backgroundFillTextureSquareSize = FillProps.BackgroundFillTextureSquareSize;
			int offsetX = 0;
			int offsetY = 0;
			
			if(grid == UtilFlags.Grid.TopMiddle || grid == UtilFlags.Grid.MiddleMiddle || grid == UtilFlags.Grid.BottomMiddle){
				offsetX = backgroundFillTextureSquareSize.X;
			}else if(grid == UtilFlags.Grid.TopRight || grid == UtilFlags.Grid.MiddleRight || grid == UtilFlags.Grid.BottomRight){
				offsetX = 2 * backgroundFillTextureSquareSize.X;
			}
			if(grid == UtilFlags.Grid.MiddleLeft || grid == UtilFlags.Grid.MiddleMiddle || grid == UtilFlags.Grid.MiddleRight){
				offsetY = backgroundFillTextureSquareSize.Y;
			}else if(grid == UtilFlags.Grid.BottomLeft || grid == UtilFlags.Grid.BottomMiddle || grid == UtilFlags.Grid.BottomRight){
				offsetY = 2 * backgroundFillTextureSquareSize.Y;
			}
			
			offsetX += (int)FillProps.SourceOffset.X;
			offsetY += (int)FillProps.SourceOffset.Y;
			
			DrawManager.draw(Texture, position, new Rectangle(offsetX, offsetY, lengthX, lengthY), TextureColor, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, Layer);
		}
		
		/// <summary>
		/// Builds the copy through the constructor that matches which optional property sets are
		/// present. Each set and the FillProperties are cloned, so the copy does not share
		/// FillProps. The last branch is taken whenever effectProperties is null, and it clones
		/// positionProperties.
		/// </summary>
		public override Visual clone(){
			if(positionProperties != null && effectProperties != null){
				return new VisualFill3x3(basicProperties.clone(), positionProperties.clone(), effectProperties.clone(), FillProps.clone());
			}else if(effectProperties != null){
				return new VisualFill3x3(basicProperties.clone(), effectProperties.clone(), FillProps.clone());
			}else{
				return new VisualFill3x3(basicProperties.clone(), positionProperties.clone(), FillProps.clone());
			}
		}
		
		/// <summary>
		/// SourceOffset is where the 3x3 grid starts in the texture,
		/// BackgroundFillTextureSquareSize is the size of one grid square, BackgroundColor is the
		/// flat-mode colour, and Transparency is the 0..1 opacity applied by VisualFill3x3.init.
		/// </summary>
		public class FillProperties{
			public Vector2 SourceOffset;
			public Point BackgroundFillTextureSquareSize;
			public Color BackgroundColor;
			public float Transparency;			
			
			/// <summary>
			/// Leaves SourceOffset at zero and BackgroundColor at the default Color with all
			/// channels zero, so the grid starts at the texture's top-left corner.
			/// </summary>
			public FillProperties(Point backgroundFillTextureSquareSize, float transparency){
				BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
				Transparency = transparency;
			}
			public FillProperties(Vector2 sourceOffset, Point backgroundFillTextureSquareSize, Color backgroundColor, float transparency){
				SourceOffset = sourceOffset;
				BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
				BackgroundColor = backgroundColor;
				Transparency = transparency;
			}
			
			/// <summary>
			/// Copies every field into fresh values, keeping whatever alpha init already wrote into
			/// BackgroundColor.
			/// </summary>
			public FillProperties clone(){
				return new FillProperties(new Vector2(SourceOffset.X, SourceOffset.Y), new Point(BackgroundFillTextureSquareSize.X, BackgroundFillTextureSquareSize.Y), new Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A), Transparency);
			}
		}
	}
}
