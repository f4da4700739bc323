using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui
{
    /// <summary>
    /// An element that takes in many other elements as children and arranges them vertically/horizontally,
    /// taking in care of their size and a gap in between them.
    /// </summary>
    public class Arranger : Element, IElementDrawable, IList<Element>
    {
        /// <summary>
        /// Arranement determines how the content is actually placed on the screen. Note that both can be done gap-less.
        /// </summary>
        public enum ArrangementType
        {
            /// <summary>
            /// Elements are arranged vertically from top to bottom.
            /// </summary>
            Vertical,

            /// <summary>
            /// Elements are arranged horizontally from left to right.
            /// </summary>
            Horizontal,
        }

        /// <summary>
        /// Stores the child elements.
        /// </summary>
        protected List<Element> elements;
        
        /// <summary>
        /// Stores the data if this element determines if all children are visible.
        /// </summary>
        private bool visible;

        /// <summary>
        /// Stores the color of the element.
        /// </summary>
        private Color color;

        /// <summary>
        /// Stores the rotation of the element.
        /// </summary>
        private float rotation;

        /// <summary>
        /// Stores the scale of the element.
        /// </summary>
        private Vector2 scale;

        /// <summary>
        /// Stores the sprite effects of the element.
        /// </summary>
        private SpriteEffects spriteEffects;

        /// <summary>
        /// Stores the layer of the element.
        /// </summary>
        private int layer;

        /// <summary>
        /// The configured arrangement.
        /// </summary>
        public ArrangementType Arrangement;

        /// <summary>
        /// The configured gap in-between elements.
        /// </summary>
        public float Gap;

        public Element this[int i] { get { return this.elements[i]; } set { this.elements[i] = value; } }

        public Boolean IsReadOnly { get { return false; } set { } }

        public int Count
        {
            get
            {
                return this.elements.Count;
            }
        }

        public Vector2 Origin
        {
            get { return this.Position + new Vector2(this.Size.X / 2f, this.Size.Y / 2f); }
            set { this.Position = value - new Vector2(this.Size.X / 2f, this.Size.Y / 2f); }
        }

        public new Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = UtilMath.round(value);

                //validation is needed due to the fact that the element is partially composited of other elements
                this.validate();
            }
        }

        public new Point Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;

                //validation is needed due to the fact that the element is partially composited of other elements
                //it changes the elements positions, but NOT anything to do with the element itself
                this.validate();
            }
        }

        public Boolean Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;

                //validation is needed due to the fact that the element is partially composited of other elements
                //each element has its own visible that needs to be updated
                this.validate();
            }
        }

        public new Color Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        public new float Rotation
        {
            get { return this.rotation; }
            set
            {
                this.rotation = value;

                //validation is needed due to the fact that the element is partially composited of other elements
                //external rotation needs to be reapplied to elements
                this.validate();
            }
        }

        public new Vector2 Scale
        {
            get { return this.scale; }
            set
            {
                this.scale = value;

                //validation is needed due to the fact that the element is partially composited of other elements
                //external scaling needs to be reapplied to elements
                this.validate();
            }
        }

        public new SpriteEffects SpriteEffects
        {
            get { return this.spriteEffects; }
            set { this.spriteEffects = value; }
        }

        public new int Layer
        {
            get { return layer; }
            set
            {
                layer = value;

                //validation is needed due to the fact that the element is partially composited of other elements
                //external layers need to be reapplied to elements
                this.validate();
            }
        }

        /// <summary>
        /// Instantiates the element.
        /// </summary>
        public Arranger(Vector2 position, ArrangementType arrangement, float gap, int layer)
            : base(position)
        {
            this.elements = new List<Element>();
            this.Arrangement = arrangement;
            this.Gap = gap;
            this.Visible = true;
            this.Color = Color.White;
            this.Rotation = 0f;
            this.Scale = Vector2.One;
            this.SpriteEffects = SpriteEffects.None;
            this.Layer = layer;
        }

        /// <summary>
        /// Instantiates the element as a clone of another.
        /// </summary>
        public Arranger(Arranger other)
            : base(other)
        {
            this.elements = new List<Element>();
            this.Arrangement = other.Arrangement;
            this.Gap = other.Gap;
            this.visible = other.visible;
            this.color = other.color;
            this.rotation = other.rotation;
            this.scale = other.scale;
            this.spriteEffects = other.spriteEffects;
            this.layer = other.layer;

            //the elements are added bare, since they get validated when this element is validate[d]
            for (int i = 0; i < other.elements.Count; i++)
            {
                this.elements.Add(other.elements[i].clone());
            }
        }

        /// <summary>
        /// Updates the element.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            //update children
            //all inputs are also updated since every element is supposed to be interactive and receive fair input
            if (this.Visible)
            {
                for (int i = this.elements.Count - 1; i >= 0; i--)
                {
                    //infinite-loop inserting/removing aversion
                    if (i >= 0 && i < this.elements.Count)
                    {
                        this.elements[i].update(gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the element.
        /// </summary>
        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            //draw children
            //remembering the stacking context of the GUI, the first element gets drawn on top, so they're drawn backwards
            for (int i = this.elements.Count - 1; i >= 0; i--)
            {
                //infinite-loop inserting/removing aversion
                if (i >= 0 && i < this.elements.Count)
                {
                    this.elements[i].draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Sets the position of the arranger and forces a validation to happen.
        /// </summary>
        public void setPosition(Vector2 position)
        {
            this.Position = position;
            this.validate();
            this.refreshInputAreas();
        }

        /// <summary>
        /// Asks all the elements within this arranger to refresh their input areas.
        /// </summary>
        public void refreshInputAreas()
        {
            foreach (Element element in this.elements)
            {
                element.RefreshInputAreas = true;
            }
        }

        /// <summary>
        /// Makes sure the positioning and the size of the element is always auto-updated to reflect the elements.
        /// </summary>
        public void validate()
        {
            int accumW = 0, accumH = 0, maxW = 0, maxH = 0;

            for (int i = 0; i < this.elements.Count; i++)
            {
                //we give each computed element an id, that is, its index in the list
                this.elements[i].Id = i;

                accumW += this.elements[i].Size.X;
                accumH += this.elements[i].Size.Y;
                maxW = Math.Max(maxW, this.elements[i].Size.X);
                maxH = Math.Max(maxH, this.elements[i].Size.Y);

                //the vertical arrangement places each element one on top of the other
                if (this.Arrangement == ArrangementType.Vertical)
                {
                    this.elements[i].Position = this.Position + (i > 0 ?
                        new Vector2(0, accumH - this.elements[i].Size.Y + i * this.Gap)
                        : Vector2.Zero);
                }
                //the horizontal arrangement places each element next to the other
                else if (this.Arrangement == ArrangementType.Horizontal)
                {
                    this.elements[i].Position = this.Position + (i > 0 ?
                        new Vector2(accumW - this.elements[i].Size.X + i * this.Gap, 0)
                        : Vector2.Zero);
                }

                //some elements are drawable and have light required states
                IElementDrawable el = this.elements[i] as IElementDrawable;
                if (el != null)
                {
                    el.Visible = this.Visible;
                    el.Rotation = this.Rotation;
                    el.Scale = this.Scale;
                    el.Layer = this.Layer;
                }
            }

            int gaps = this.elements.Count > 1 ? (int)((this.elements.Count - 1) * this.Gap) : 0;
            this.size = this.Arrangement == ArrangementType.Vertical
                ? new Point(maxW, accumH + gaps)
                : new Point(accumW + gaps, maxH);
        }

        public override Element clone()
        {
            return new Arranger(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return this.elements.GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            this.elements.RemoveAt(index);
            this.validate();
        }

        public void Insert(int index, Element element)
        {
            this.elements.Insert(index, element);
            this.validate();
        }

        public int IndexOf(Element element)
        {
            return this.elements.IndexOf(element);
        }

        public bool Remove(Element element)
        {
            bool result = this.elements.Remove(element);
            this.validate();
            return result;
        }

        public void CopyTo(Element[] elements, int index)
        {
            this.elements.CopyTo(elements, index);
            this.validate();
        }

        public bool Contains(Element element)
        {
            return this.elements.Contains(element);
        }

        public void Clear()
        {
            this.elements.Clear();
            this.validate();
        }

        public void Add(Element element)
        {
            this.elements.Add(element);
            this.validate();
        }
    }
}
