/*
 * Builds a vertical stack of collapsible categories, each a toggle button with a title above a
 * listing of elements. The constructor creates one button and one listing per title, wiring every
 * button's left-click to clickCategory and every listing's selection callback to selectElement.
 * Each frame update lays the buttons and listings out from top to bottom, showing a listing only
 * while its button is selected and pushing later categories down by the height of any open
 * listing. Selection is kept to one element across all listings: selecting in one listing clears
 * the others, and the change is passed on to SelectMethod. After any category click there is a
 * short block, so that the same click cannot also select an element.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using LORDELOR.managers.input;
using LORDELOR.common;
using Microsoft.Xna.Framework.Content;
using LORDELOR.managers.sound;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui
{
    public class CategoryListing
    {
        /// <summary>
        /// Signature of the outward callback raised by selectElement; selected is false when the
        /// element was deselected.
        /// </summary>
        public delegate void SelectDelegate(ListingElement element, bool selected);

        /// <summary>
        /// The number of titles sets the length of both CategoryButtons and Listings, which run in
        /// parallel: index i in each array belongs to the same category.
        /// </summary>
        public string[] CategoryTitles;

        public Button[] CategoryButtons;
        public Listing[] Listings;

        /// <summary>
        /// The element selected most recently across all listings, or null; set by selectElement
        /// and cleared by unselectAll and removeSelectedElement.
        /// </summary>
        public ListingElement SelectedElement;

        public Vector2 Position;

        public SelectDelegate SelectMethod;

        public int Layer;
        public float Indenting;

        public float CategoryHeight;
        public float CategoryGap;
        public int CategoryFontId;
        public Color CategoryTextColor;

        public int CategoryBackgroundTextureId;
        public Rectangle CategoryBackgroundSource;
        public Color CategoryBackgroundColor;

        public Vector2 CategoryTextOffset;
        public Vector2 CategoryVisOffset;
        public Rectangle CategoryVisSource;
        public Color CategoryVisColor;

        public IListingHandler ListingHandler;
        public int ListingFontId;
        public Color ListingTextColor;
        public float ListingGap;
        public Point ElementSize;

        public int ElementBackgroundTextureId;
        public Rectangle ElementBackgroundSource;
        public Color ElementBackgroundColor;
        public Color ElementHighlightColor;

        public Vector2 ElementTextOffset;

        public Button.ClickMethod ElementClickMethod;
        public int ElementClickSoundId;

        /// <summary>
        /// Milliseconds left during which element clicks are blocked; update sets it to 100 on any
        /// category click and counts it down to zero.
        /// </summary>
        public int CategorySelectionBlockCounter;

        /// <summary>
        /// Only tested for being above zero: at zero or below, update and draw do nothing at all.
        /// </summary>
        public float Alpha;

        /// <summary>
        /// Sums VisibleCount only over listings that are currently visible, that is, categories
        /// that are expanded; collapsed ones add nothing.
        /// </summary>
        public int VisibleCount
        {
            get
            {
                int count = 0;
                foreach (Listing listing in Listings)
                {
                    if (listing.Visible)
                    {
                        count += listing.VisibleCount;
                    }
                }
                return count;
            }
        }

        public CategoryListing(string[] categoryTitles, int layer, float indenting, float categoryHeight, float categoryGap, int categoryFontId, Color categoryTextColor, int categoryBackgroundTextureId, Rectangle categoryBackgroundSource, Color categoryBackgroundColor, Vector2 categoryTextOffset, Vector2 categoryVisOffset, Rectangle categoryVisSource, Color categoryVisColor, IListingHandler listingHandler, int listingFontId, Color listingTextColor, Point elementSize, float listingGap, int elementBackgroundTextureId, Rectangle elementBackgroundSource, Color elementBackgroundColor, Color elementHighlightColor, Vector2 elementTextOffset, Button.ClickMethod elementClickMethod, int elementClickSoundId)
        {
            this.CategoryTitles = categoryTitles;
            this.CategoryButtons = new Button[this.CategoryTitles.Length];
            this.Listings = new Listing[this.CategoryTitles.Length];

            this.Position = Vector2.Zero;

            this.Layer = layer;
            this.Indenting = indenting;

            this.CategoryHeight = categoryHeight;
            this.CategoryGap = categoryGap;
            this.CategoryFontId = categoryFontId;
            this.CategoryTextColor = categoryTextColor;

            this.CategoryBackgroundTextureId = categoryBackgroundTextureId;
            this.CategoryBackgroundSource = categoryBackgroundSource;
            this.CategoryBackgroundColor = categoryBackgroundColor;
            this.CategoryTextOffset = categoryTextOffset;
            this.CategoryVisOffset = categoryVisOffset;
            this.CategoryVisSource = categoryVisSource;
            this.CategoryVisColor = categoryVisColor;

            this.ListingHandler = listingHandler;
            this.ListingFontId = listingFontId;
            this.ListingTextColor = listingTextColor;
            this.ListingGap = listingGap;
            this.ElementSize = elementSize;

            this.ElementBackgroundTextureId = elementBackgroundTextureId;
            this.ElementBackgroundSource = elementBackgroundSource;
            this.ElementBackgroundColor = elementBackgroundColor;
            this.ElementHighlightColor = elementHighlightColor;

            this.ElementTextOffset = elementTextOffset;

            this.ElementClickMethod = elementClickMethod;
            this.ElementClickSoundId = elementClickSoundId;

            // Every button gets the same category styling; each is positioned later by update, not
            // here.
            for (int i = 0; i < CategoryButtons.Length; ++i)
            {
                this.CategoryButtons[i] = createCategoryButton();
            }

            for (int i = 0; i < Listings.Length; ++i)
            {
                this.Listings[i] = new Listing(this.ListingHandler, this.ListingFontId, this.ListingTextColor, this.Layer, this.ElementSize, this.ListingGap, this.ElementBackgroundTextureId, this.ElementBackgroundSource, this.ElementBackgroundColor, this.ElementHighlightColor, this.ElementTextOffset, this.ElementClickMethod, this.ElementClickSoundId);
                // Sends every listing's selection changes through selectElement, so one listing's
                // selection can clear the others.
                this.Listings[i].SelectMethod = this.selectElement;
            }

            this.Alpha = 1f;

            this.CategorySelectionBlockCounter = 0;
        }

        private Button createCategoryButton()
        {
            // The button size is taken from the background source rectangle, so the click area
            // matches the drawn background; the zero position is replaced each frame in update.
            Button button = new Button(this.CategoryBackgroundTextureId, Vector2.Zero, new Point(CategoryBackgroundSource.Width, CategoryBackgroundSource.Height), this.Layer);

            button.DrawType = UtilFlags.DrawType.Normal;
            button.Source = this.CategoryBackgroundSource;
            button.Color = this.CategoryBackgroundColor;
            button.EffectHighlightColor = this.ElementHighlightColor;
            button.SelectionEffectAlpha = 0.5f;
            button.PopFactor = 0.1f;
            // Left-click toggles the category open or closed through clickCategory.
            button.OnLeftClick = this.clickCategory;
            button.ClickSoundId = this.ElementClickSoundId;

            return button;
        }

        public void update(GameTime gameTime)
        {
            if (Alpha > 0f)
            {
                // Counts down by elapsed milliseconds and clamps at zero; after a click sets 100,
                // frames of 16 ms leave 84, 68 … 4, then 0 on the seventh frame.
                this.CategorySelectionBlockCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this.CategorySelectionBlockCounter < 0)
                {
                    this.CategorySelectionBlockCounter = 0;
                }

                Vector2 position = this.Position;
                for (int i = 0; i < Listings.Length; ++i)
                {
                    CategoryButtons[i].OriginPosition = position;
                    CategoryButtons[i].update(gameTime);
                    // This runs after the button update, so a click seen now blocks this listing
                    // and the later ones in this same pass; listings earlier in the loop pick up
                    // the block on the next frame.
                    if (CategoryButtons[i].InputClick.IsActive)
                    {
                        this.CategorySelectionBlockCounter = 100;
                    }

                    Listings[i].SelectionBlocked = this.CategorySelectionBlockCounter > 0;

                    foreach (ListingElement element in Listings[i].Elements)
                    {
                        // Interrupts each element's click input as well, so pending clicks in a
                        // blocked listing do not register.
                        element.InputClick.Interrupted = Listings[i].SelectionBlocked;
                    }

                    // The listing starts one category row below its button. With Position.Y 0,
                    // CategoryHeight 20 and CategoryGap 4, button 0 is at 0 and listing 0 at 24;
                    // button 1 is then at 78 if listing 0 is open with height 50, or at 24 if it
                    // is closed.
                    position += new Vector2(0, this.CategoryHeight + this.CategoryGap);
                    // Visibility is copied from the button state every frame, so a Visible value
                    // set elsewhere lasts only if the button's IsSelected agrees;
                    // navigateToElement sets both.
                    Listings[i].Visible = CategoryButtons[i].IsSelected;
                    Listings[i].Position = new Vector2(position.X + this.Indenting, position.Y);
                    Listings[i].update(gameTime);

                    if (Listings[i].Visible)
                    {
                        position += new Vector2(0, Listings[i].Height + this.CategoryGap);
                    }
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            if (Alpha > 0f)
            {
                for (int i = 0; i < Listings.Length; ++i)
                {
                    // The button and its title are skipped when the button colour is fully
                    // transparent; the listing is drawn either way.
                    if (CategoryButtons[i].Color.A > 0)
                    {
                        CategoryButtons[i].draw(gameTime);
                        drawCategory(i);
                    }

                    Listings[i].draw(gameTime);
                }
            }
        }

        private void drawCategory(int index)
        {
            // The title is scaled by the button's pop effect so that it grows with the button. The
            // indicator comes from CategoryVisSource on the background texture and is flipped
            // horizontally while the category is collapsed.
            Manager2D.DrawManager.drawText(Manager2D.DrawManager.Fonts.get(this.CategoryFontId), this.CategoryTitles[index], CategoryButtons[index].OriginPosition + this.CategoryTextOffset, CategoryTextColor, 0f, Vector2.Zero, new Vector2(CategoryButtons[index].EffectPop.Current), SpriteEffects.None, this.Layer);
            Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.get(this.CategoryBackgroundTextureId), CategoryButtons[index].OriginPosition + this.CategoryVisOffset, CategoryVisSource, CategoryVisColor, 0f, Vector2.Zero, Vector2.One, CategoryButtons[index].IsSelected ? SpriteEffects.None : SpriteEffects.FlipHorizontally, this.Layer);
        }

        public void addElement(int category, IListingElement data)
        {
            // Notification defaults to on.
            this.addElement(category, data, true);
        }

        public void addElement(int category, IListingElement data, bool notify)
        {
            this.Listings[category].addElement(data, notify);
        }

        public void removeElement(int category, ListingElement element)
        {
            this.removeElement(category, element, true);
        }

        public void removeElement(int category, ListingElement element, bool notify)
        {
            this.Listings[category].removeElement(element, notify);
        }

        /// <summary>
        /// Removes the selected element from the first listing that contains it. SelectedElement is
        /// then cleared, even when nothing was selected or no listing held the element.
        /// </summary>
        public void removeSelectedElement()
        {
            if (this.SelectedElement != null)
            {
                foreach (Listing listing in this.Listings)
                {
                    if (listing.containsElement(this.SelectedElement))
                    {
                        listing.removeElement(this.SelectedElement);
                        break;
                    }
                }
            }
            this.SelectedElement = null;
        }

        /// <summary>
        /// Returns the first listing that contains the element, searching in category order, or
        /// null.
        /// </summary>
        public Listing getListing(ListingElement element)
        {
            foreach (Listing listing in Listings)
            {
                if (listing.containsElement(element))
                {
                    return listing;
                }
            }
            return null;
        }

        public Listing getListingOfSelectedElement()
        {
            if (this.SelectedElement == null) return null;
            return getListing(SelectedElement);
        }

        public void clickCategory(Element sender)
        {
            // The toggle happens only while the button's click input is active, so a call without
            // an active click changes nothing.
            Button button = (Button)sender;
            if (button.InputClick.IsActive)
            {
                button.IsSelected = !button.IsSelected;
            }
        }

        /// <summary>
        /// On select, the element becomes SelectedElement and every other listing is cleared, which
        /// leaves at most one selection overall. On deselect, SelectedElement is cleared whichever
        /// element it was. SelectMethod is raised in both cases.
        /// </summary>
        public void selectElement(Listing listing, ListingElement element, bool selected)
        {
            if (selected)
            {
                SelectedElement = element;
                foreach (Listing l in Listings)
                {
                    if (l != listing)
                    {
                        l.unselectAll();
                    }
                }
            }
            else
            {
                SelectedElement = null;
            }
            if (this.SelectMethod != null)
            {
                this.SelectMethod(element, selected);
            }
        }

        public void unselectAll()
        {
            foreach (Listing listing in this.Listings)
            {
                listing.unselectAll();
            }
            this.SelectedElement = null;
        }

        /// <summary>
        /// The element must belong to one of the listings. It is selected if not already selected,
        /// then its category alone is expanded and every other category is collapsed, with button
        /// and listing state set together.
        /// </summary>
        public void navigateToElement(ListingElement element)
        {
            Listing listing = this.getListing(element);
            if (!element.IsSelected)
            {
                listing.select(element);
            }
            for (int i = 0; i < this.Listings.Length; ++i)
            {
                if (listing == Listings[i])
                {
                    CategoryButtons[i].IsSelected = true;
                    Listings[i].Visible = true;
                }
                else
                {
                    CategoryButtons[i].IsSelected = false;
                    Listings[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns the first element found for data across the listings in category order, or null.
        /// </summary>
        public ListingElement getElementByData(IListingElement data)
        {
            foreach (Listing listing in Listings)
            {
                ListingElement element = listing.getElementByData(data);
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
