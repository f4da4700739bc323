/*
 * A Listing row: a Button sized to its background source that places itself from the parent
 * position and its own index, selects itself in the parent when clicked, and draws the title over
 * its background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;

namespace LORDELOR.managers.gui
{
	public class ListingElement : Button
	{
		public Listing Parent;
		public int PositionIndex;
		public IListingElement Data;
		public float Height;
		
		/// <summary>
		/// Gets the title. A straight alias for Data.ListingTitle.
		/// </summary>
		/// <value>The title.</value>
		public string Title {
			get { return Data.ListingTitle; }
		}
		
		public float Alpha;
		
		public ListingElement(Listing parent, int positionIndex, IListingElement data,int textureId,Rectangle source,Color backgroundColor,Color highlightColor, int layer,ClickMethod clickMethod,int clickSoundId) : base(-1,Vector2.Zero, new Point(source.Width,source.Height), layer)
		{
			Parent = parent;
			PositionIndex = positionIndex;
			Data = data;
			Height = Size.Y;
			Position = Vector2.Zero;
			DrawType = UtilFlags.DrawType.Normal;
			
			// Visuals
			Source = source;
			TextureId = textureId;
			Color = backgroundColor;
			EffectHighlightColor = highlightColor;
			SelectionEffectAlpha = 0.5f;
			
			PopFactor = 0.1f;
			
			// Interactions
			OnLeftClick = clickMethod;
			ClickSoundId = clickSoundId;
			
			Alpha = 1f;
		}
		
		public override void update(GameTime gameTime)
		{
			// Runs on every update, even when hidden: with Parent.Position (10,20), Height 30, Gap
			// 5 and index 2, the row's origin position becomes (10,90).
			OriginPosition = Parent.Position + new Vector2(0,(Height + Parent.Gap) * PositionIndex);
			
			if(Parent.Visible && Alpha > 0)
			{
				// A fully transparent background also skips input, so such a row cannot be
				// clicked.
				if(Color.A > 0)
				{
					// Update of the base
					base.update(gameTime);
					
					// A click toggles this row through the parent, which clears all other rows.
					if(InputClick.IsActive)
					{
						Parent.select(this);
					}
				}
			}
		}
		public override void draw(GameTime gameTime)
		{
			if(Alpha > 0)
			{
				// The title is drawn at the origin position plus the listing's text offset, scaled
				// by the button's current pop value.
				if(Color.A > 0)
				{
					// Draw the background
					base.draw(gameTime);
					
					// Draw the text
					Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.get(Parent.FontId),Title,OriginPosition + Parent.ElementTextOffset,Parent.TextColor,0f,Vector2.Zero,new Vector2(EffectPop.Current),SpriteEffects.None,Parent.Layer);
				}
			}
		}
	}
}
