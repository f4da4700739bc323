/*
 * Vertical list of ListingElement buttons that share one style. Adding, removing and moving rows
 * change Elements and then call validate, which renumbers PositionIndex and recomputes Height;
 * each row reads its index and Parent.Position in its own update to place itself. Selection is
 * single: select toggles the chosen row, clears the rest, updates SelectedElement and calls
 * SelectMethod. The Handler is told about adds and removes unless notify is false.
 */
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR.common;

namespace LORDELOR.managers.gui
{
	public class Listing
	{
		/// <summary>
		/// The last argument is true when the reported element ended up selected.
		/// </summary>
		public delegate void SelectDelegate(Listing listing,ListingElement element,bool selected);
		 
		public IListingHandler Handler;
		
		public System.Collections.Generic.List<ListingElement> Elements;
		public ListingElement SelectedElement;
		public int FontId;
		public Color TextColor;
		public int Layer;
		
		public Point ElementSize;
		public int ElementBackgroundTextureId;
		public Rectangle ElementBackgroundSource;
		public Color ElementBackgroundColor;
		public Color ElementHighlightColor;
		public Vector2 ElementTextOffset;
		public Button.ClickMethod ElementClickMethod;
		public int ElementClickSoundId;
		
		public float Gap;
		public bool Visible;
		
		public Vector2 Position;
		public float Height;
		/// <summary>
		/// All rows count or none, depending on Visible.
		/// </summary>
		public int VisibleCount {
			get {
				if(!Visible)
				{
					return 0;
				}
				return Elements.Count;
			}
		}
		
		public SelectDelegate SelectMethod;
		
		public float Alpha;
		
		public bool SelectionBlocked;
		
		public Listing(IListingHandler handler,
		int fontId,Color textColor,int layer,
		Point elementSize,
		float gap,int elementBackgroundTextureId,Rectangle elementBackgroundSource,Color elementBackgroundColor,Color elementHighlightColor,Vector2 elementTextOffset,Button.ClickMethod elementClickMethod,int elementClickSoundId)
		{
			Handler = handler;
			
			Elements = new System.Collections.Generic.List<ListingElement>();
			Position = Vector2.Zero;
			Height = 0f;
			Visible = true;
			FontId = fontId;
			TextColor = textColor;
			Layer = layer;
			
			ElementSize = elementSize;
			Gap = gap;
			ElementBackgroundTextureId = elementBackgroundTextureId;
			ElementBackgroundSource = elementBackgroundSource;
			ElementBackgroundColor = elementBackgroundColor;
			ElementHighlightColor = elementHighlightColor;
			ElementTextOffset = elementTextOffset;
			ElementClickMethod = elementClickMethod;
			ElementClickSoundId = elementClickSoundId;
			
			Alpha = 1f;
			
			SelectionBlocked = false;
		}
		
		public void update(GameTime gameTime)
		{
			// Rows are skipped entirely at zero alpha, so they also stop repositioning; Visible is
			// pushed down to each row first.
			if(Alpha > 0)
			{
				for(int i=0;i<Elements.Count;i++)
				{
					Elements[i].Visible = Visible;
					Elements[i].update(gameTime);
				}
			}
		}
		public void draw(GameTime gameTime)
		{
			if(Visible && Alpha > 0)
			{
				for(int i=0;i<Elements.Count;i++)
				{
					Elements[i].draw(gameTime);
				}
			}
		}
		
		/// <summary>
		/// Renumbers PositionIndex to match list order and recomputes Height: 3 rows of
		/// ElementSize.Y 30 with Gap 5 give 3*30 + 2*5 = 100. Rows space themselves by their own
		/// Height, taken from the background source, so the two agree only when ElementSize.Y
		/// equals that height.
		/// </summary>
		private void validate()
		{
			for(int i=0;i<Elements.Count;i++)
			{
				Elements.ElementAt(i).PositionIndex = i;
			}
			
			if(Elements.Count > 0)
			{
				Height = Elements.Count * ElementSize.Y + (Elements.Count - 1) * Gap;
			}
			else
			{
				Height = 0f;
			}
		}
		
		public void addElement(IListingElement data)
		{
			addElement(data, true);
		}
		public void addElement(IListingElement data, bool notify)
		{
			// The new row is appended, so its index is the count before adding; its size comes
			// from ElementBackgroundSource, not ElementSize.
			Elements.Add(new ListingElement(this, Elements.Count,data,ElementBackgroundTextureId,ElementBackgroundSource,ElementBackgroundColor,ElementHighlightColor,Layer,ElementClickMethod,ElementClickSoundId));
			validate();
			
			if(notify)
			{
				// Handler must be non-null whenever notify is true.
				Handler.notifyElementAdded(data);
			}
		}
		
		public void removeElement(ListingElement element)
		{
			removeElement(element, true);
		}
		public void removeElement(ListingElement element, bool notify)
		{
			// If the element is absent, List.Remove leaves the list unchanged, but validate and
			// the notification still run.
			Elements.Remove(element);
			validate();
			
			if(notify)
			{
				Handler.notifyElementRemoved(element.Data);
			}
		}
		
		public bool containsElement(ListingElement element)
		{
			foreach(ListingElement e in Elements)
			{
				// Reference comparison, not Data equality.
				if(e == element)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Out-of-range indices are ignored. Moving 0 to 2 in [A,B,C] gives [B,C,A].
		/// </summary>
		public void moveElement(int from, int to)
		{
			if(from >= 0 && from < Elements.Count && to >= 0 && to < Elements.Count)
			{
				var e = Elements.ElementAt(from);
				Elements.RemoveAt(from);
				Elements.Insert(to,e);
				validate();
			}
		}
		
		/// <summary>
		/// A second select of the selected row leaves nothing selected. If the element is not in
		/// the list, every row is cleared, SelectedElement is left as it was and SelectMethod is
		/// not called.
		/// </summary>
		public void select(ListingElement element)
		{
			if(!SelectionBlocked)
			{
				ListingElement lastSelected = null;
				foreach (ListingElement le in Elements)
				{
					if(le == element)
					{
						le.IsSelected = !le.IsSelected;
						lastSelected = le;
						if (le.IsSelected)
						{
							SelectedElement = le;
						}
						else
						{
							SelectedElement = null;
						}
					}
					else
					{
						le.IsSelected = false;
					}
				}
				
				if(SelectMethod != null && lastSelected != null)
				{
					SelectMethod(this, lastSelected, SelectedElement != null);
				}
			}
		}
		
		/// <summary>
		/// Does not call SelectMethod.
		/// </summary>
		public void unselectAll()
		{
			SelectedElement = null;
			foreach(ListingElement le in Elements)
			{
				le.IsSelected = false;
			}
		}
		
		public ListingElement getElementByData(IListingElement data)
		{
			foreach(ListingElement le in Elements)
			{
				// Matches by IListingElement.equal and returns the first hit.
				if(le.Data.equal(data))
				{
					return le;
				}
			}
			return null;
		}
	}
}
