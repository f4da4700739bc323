/*
 * Groups interface elements so that a parent updates and draws its children after itself, and
 * arranges a fixed array of children in a grid once, at construction. Container passes each update
 * and doDraw call on to its children in array order. ContainerMatrix works out each child's
 * position from the container position, the expand direction, the number of cells per line and the
 * gaps, then hands that position to the child through updatePositionInformation. This code lays
 * children out only in init.
 */
using System;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui.old
{
    public class Container : InterfaceElement
    {
        /// <summary>
        /// Children are visited in array order. A null array makes update and doDraw throw, while
        /// an empty one leaves only the base behaviour.
        /// </summary>
        protected InterfaceElement[] children;

        /// <summary>
        /// Only name and bodily reach the base element. The array reference is stored as given, not
        /// copied.
        /// </summary>
        public Container(String name, Bodily bodily, InterfaceElement[] children)
            : base(name, null, bodily, null, null, null, null)
        {
            this.children = children;
        }

        public override void update(GameTime gameTime)
        {
            // The container's own update and draw run before its children's, so the children
            // always come after it.
            base.update(gameTime);

            foreach (var child in children)
            {
                child.update(gameTime);
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            foreach (var child in children)
            {
                child.doDraw(gameTime);
            }
        }
    }

    public class ContainerMatrix : Container
    {
        /// <summary>
        /// Down and Up fill rows left to right and stack the rows downward or upward. Left and
        /// Right fill columns top to bottom and stack the columns rightward or leftward.
        /// </summary>
        UtilFlags.Direction expandDirection;
        public UtilFlags.Direction ExpandDirection { get { return this.expandDirection; } }

        Vector2 position;
        /// <summary>
        /// Number of cells per line: a row for Down and Up, a column for Left and Right. With any
        /// children present, zero throws DivideByZeroException at i % broadness.
        /// </summary>
        int broadness;
        float verticalGap;
        float horizontalGap;
        

        public ContainerMatrix(String name, InterfaceElement[] children, Vector2 containerPosition, UtilFlags.Direction expandDirection, int broadness, float gap)
            :base(name, new Bodily(containerPosition, Point.Zero ), children )
        {
            // A single gap value serves as both the vertical and the horizontal gap.
            init(containerPosition, expandDirection, broadness, gap, gap);
        }

        public ContainerMatrix(String name, InterfaceElement[] children, Vector2 containerPosition, UtilFlags.Direction expandDirection, int broadness, float verticalGap, float horizontalGap)
            : base(name, new Bodily(containerPosition, Point.Zero), children)
        {
            init(containerPosition, expandDirection, broadness, verticalGap, horizontalGap);
        }

        private void init(Vector2 containerPosition, UtilFlags.Direction expandDirection, int broadness, float verticalGap, float horizontalGap)
        {
            this.expandDirection = expandDirection;
            this.position = containerPosition;
            this.broadness = broadness;
            this.verticalGap = verticalGap;
            this.horizontalGap = horizontalGap;

            Vector2 _position = containerPosition;
            // currentOffsetResize is how far the cursor has moved along the current line, so it
            // can rewind to the line's start. maxCellSize is the largest cross-size seen in that
            // line: height for rows, width for columns.
            float currentOffsetResize = 0;
            float maxCellSize = 0;

            for (int i = 0; i < children.Length; i++)
            {
                bool firstHorizontalAppears = i % broadness == 0;

                // Example with Down, broadness 2, gap 5 and children of 10x20, 30x40 and 15x15 at
                // (0,0). The first two children land at (0,0) and (15,0), leaving the cursor at
                // (50,0) and the tallest height at 40. Child 2 rewinds the cursor to (0,0), moves
                // it down 45, and lands at (0,45).
                if (firstHorizontalAppears)
                {
                    if (i > 0)
                    {
                        if (expandDirection == UtilFlags.Direction.Down || expandDirection == UtilFlags.Direction.Up)
                        {
                            _position -= new Vector2(currentOffsetResize, 0); //go back to X=0 to get the correct start x offset
                        }
                        else
                        {
                            _position -= new Vector2(0, currentOffsetResize);
                        }

                        if (expandDirection == UtilFlags.Direction.Down)
                        {
                            _position += new Vector2(0, maxCellSize + verticalGap);
                        }
                        else if (expandDirection == UtilFlags.Direction.Up)
                        {
                            _position -= new Vector2(0, maxCellSize + verticalGap);
                        }
                        else if (expandDirection == UtilFlags.Direction.Right)
                        {
                            _position += new Vector2(maxCellSize + horizontalGap, 0);
                        }
                        else if (expandDirection == UtilFlags.Direction.Left)
                        {
                            _position -= new Vector2(maxCellSize + horizontalGap, 0);
                        }

                        currentOffsetResize = 0;
                        maxCellSize = 0;
                    }
                }

                if (expandDirection == UtilFlags.Direction.Down || expandDirection == UtilFlags.Direction.Up)
                {
                    if (children[i].Bounds.Height > maxCellSize) maxCellSize = children[i].Bounds.Height;
                }
                else if (expandDirection == UtilFlags.Direction.Left || expandDirection == UtilFlags.Direction.Right)
                {
                    if (children[i].Bounds.Width > maxCellSize) maxCellSize = children[i].Bounds.Width;
                }

                // Left and Up anchor a child by its right or bottom edge, so the lines grow away
                // from the container position. Cells inside a line still advance rightward or
                // downward.
                Vector2 normalize = Vector2.Zero; //top left

                if (expandDirection == UtilFlags.Direction.Left)
                {
                    normalize = new Vector2(-children[i].Bounds.Width, 0); //top right
                }
                else if(expandDirection == UtilFlags.Direction.Up)
                {
                    normalize = new Vector2(0, -children[i].Bounds.Height); //bottom left
                }

                // Child sizes must already be set here, because they drive both the cursor step
                // and the line thickness.
                children[i].updatePositionInformation(_position + normalize);

                // Within a line, cells are spaced by horizontalGap in rows and by verticalGap in
                // columns.
                if (expandDirection == UtilFlags.Direction.Down || expandDirection == UtilFlags.Direction.Up)
                {
                    currentOffsetResize += children[i].Bounds.Width + horizontalGap;
                    _position += new Vector2(children[i].Bounds.Width + horizontalGap, 0);
                }
                else
                {
                    currentOffsetResize += children[i].Bounds.Height + verticalGap;
                    _position += new Vector2(0, children[i].Bounds.Height + verticalGap);
                }
            }
        }
    }
}
