using System;
using Microsoft.Xna.Framework;

namespace LORDELOR.common
{
    /// <summary>
    /// Line is a class with public mutable fields, so shorten and move change the line for every
    /// holder of the same reference.
    /// </summary>
    public class Line
    {
        #region fields
        /// <summary>
        /// First point of the line.
        /// </summary>
        public Vector2 P1;
        /// <summary>
        /// Second point of the line.
        /// </summary>
        public Vector2 P2;
        #endregion

        #region properties
        /// <summary>
        /// Determines if the line is horizontal.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                return P1.Y == P2.Y;
            }
        }

        /// <summary>
        /// Determines if the line is vertical.
        /// </summary>
        public bool IsVertical
        {
            get
            {
                return P1.X == P2.X;
            }
        }

        /// <summary>
        /// Determines the lowest X value of the farther west point (min x).
        /// </summary>
        public float MinX
        {
            get
            {
                return Math.Min(P1.X, P2.X);
            }
        }

        /// <summary>
        /// Determines the lowest Y value (min y).
        /// </summary>
        public float MinY
        {
            get
            {
                return Math.Min(P1.Y, P2.Y);
            }
        }

        /// <summary>
        /// Determines the highest X value of the farther east point (max x).
        /// </summary>
        public float MaxX
        {
            get
            {
                return Math.Max(P1.X, P2.X);
            }
        }

        /// <summary>
        /// Determines the highest Y value (max y).
        /// </summary>
        public float MaxY
        {
            get
            {
                return Math.Max(P1.Y, P2.Y);
            }
        }

        /// <summary>
        /// Determines if the line goes to the right, this means P1.X is lower than P2.X.
        /// </summary>
        public bool GoesRight
        {
            get
            {
                // GoesLeft is the negation of this, so it is also true for a vertical line;
                // GoesTop is likewise true for a horizontal line.
                return P1.X < P2.X;
            }
        }

        /// <summary>
        /// Determines if the line goes to the left, this means P1.X is higher than or equal to P2.X.
        /// </summary>
        public bool GoesLeft
        {
            get
            {
                return !GoesRight;
            }
        }

        /// <summary>
        /// Determines if the line goes to the bottom..
        /// </summary>
        public bool GoesBottom
        {
            get
            {
                return P1.Y < P2.Y;
            }
        }

        /// <summary>
        /// Determines if the line goes to the top, this means P1.Y is higher than or equal to P2.Y
        /// </summary>
        public bool GoesTop
        {
            get
            {
                return !GoesBottom;
            }
        }

        /// <summary>
        /// Gets the increase of the line (positive infinity for a vertical line).
        /// </summary>
        public float Increase
        {
            get
            {
                // A zero X extent also covers a line whose two points coincide, which gets
                // infinity too. A vertical line gets positive infinity whichever way it points.
                if (MaxX - MinX == 0f)
                {
                    return float.PositiveInfinity;
                }

                // Point order does not matter here: (0,0)->(2,4) and (2,4)->(0,0) both give 2.
                return (float)(P2.Y - P1.Y) / (P2.X - P1.X);
            }
        }

        /// <summary>
        /// Determines the length of the line.
        /// </summary>
        public float Length
        {
            get
            {
                // Euclidean length of P2 - P1; for (0,0)-(3,4) this is 5.
                return toDirection().Length();
            }
        }
        #endregion

        #region constructors
        public Line(Point p1, Point p2)
        {
            P1 = new Vector2(p1.X, p1.Y);
            P2 = new Vector2(p2.X, p2.Y);
        }

        public Line(int x1, int y1, int x2, int y2)
        {
            P1 = new Vector2(x1, y1);
            P2 = new Vector2(x2, y2);
        }

        public Line(Vector2 p1, Vector2 p2)
        {
            P1 = p1;
            P2 = p2;
        }

        public Line(float x1, float y1, float x2, float y2)
        {
            P1 = new Vector2(x1, y1);
            P2 = new Vector2(x2, y2);
        }
        #endregion

        #region methods
        /// <summary>
        /// Determines the direction vector of the line.
        /// </summary>
        public Vector2 toDirection()
        {
            float x = P2.X - P1.X;
            float y = P2.Y - P1.Y;
            return new Vector2(x, y);
        }

        /// <summary>
        /// Shortens the line at P1 and P2 (extends the line if the pixel value is negative).
        /// </summary>
        public void shorten(int pixel)
        {
            // Each axis is adjusted separately by the full pixel amount, so a diagonal loses pixel
            // on X and pixel on Y at each end. For example, (0,0)-(10,10) with shorten(2) becomes
            // (2,2)-(8,8). An axis with no extent is skipped, so horizontal and vertical lines do
            // not drift sideways.
            if (P1.X != P2.X)
            {
                if (P1.X < P2.X)
                {
                    P1 = new Vector2(P1.X + pixel, P1.Y);
                    P2 = new Vector2(P2.X - pixel, P2.Y);
                }
                else
                {
                    P1 = new Vector2(P1.X - pixel, P1.Y);
                    P2 = new Vector2(P2.X + pixel, P2.Y);
                }
            }

            // X changes above never touch Y, so this check sees the same Y order as before. A
            // pixel larger than half the extent carries the ends past each other: (0,0)-(4,0) with
            // shorten(3) gives (3,0)-(1,0).
            if (P1.Y != P2.Y)
            {
                if (P1.Y < P2.Y)
                {
                    P1 = new Vector2(P1.X, P1.Y + pixel);
                    P2 = new Vector2(P2.X, P2.Y - pixel);
                }
                else
                {
                    P1 = new Vector2(P1.X, P1.Y - pixel);
                    P2 = new Vector2(P2.X, P2.Y + pixel);
                }
            }
        }

        /// <summary>
        /// Determines if both lines are equal, mixed P1 and P2 is ok.
        /// </summary>
        public bool isEqual(Line other)
        {
            // Uses exact float equality of the points, with no tolerance.
            return (P1 == other.P1 && P2 == other.P2) || (P1 == other.P2 && P2 == other.P1);
        }

        /// <summary>
        /// Moves the line by a given offset.
        /// </summary>
        public void move(Vector2 offset)
        {
            P1 += offset;
            P2 += offset;
        }
        #endregion
    }
}
