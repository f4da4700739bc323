/*
 * Builds lists of grid indices around a given index from fixed offset tables. getTargetIndices
 * adds one of four offset tables to an index, and getCircle keeps the cells of a square scan that
 * lie within a radius. getTileCountOfCircle counts getCircle's cells, and getNeighborOffsets grows
 * a covered set by its orthogonal neighbors, using addIfPossible to drop duplicates.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.common
{
    /// <summary> Utility class for grid related topics, such as part of a grid map. </summary>
    public class UtilGrid
    {
        /// <summary>
        /// Orthogonal offsets in the order (0,-1), (1,0), (0,1), (-1,0); the IncludingMid variants
        /// put (0,0) first, so the index itself comes out first.
        /// </summary>
        public static List<Point> NeighborOffsets = new List<Point>()
        {
            new Point(0, -1),
            new Point(1,  0),
            new Point(0,  1),
            new Point(-1, 0)
        };

        public static List<Point> NeighborOffsetsIncludingMid = new List<Point>()
        {
            new Point( 0,  0),
            new Point(0, -1),
            new Point(1,  0),
            new Point(0,  1),
            new Point(-1, 0)
        };

        /// <summary>
        /// The four orthogonal offsets come first and the four diagonals follow, so callers see the
        /// same order as in NeighborOffsets for the first four entries.
        /// </summary>
        public static List<Point> DiagNeighborOffsets = new List<Point>()
        {
            new Point(0, -1),
            new Point(1,  0),
            new Point(0,  1),
            new Point(-1, 0),
            new Point(-1,-1),
            new Point(1, -1),
            new Point(1,  1),
            new Point(-1, 1)
        };

        public static List<Point> DiagNeighborOffsetsIncludingMid = new List<Point>()
        {
            new Point( 0, 0),
            new Point(0, -1),
            new Point(1,  0),
            new Point(0,  1),
            new Point(-1, 0),
            new Point(-1,-1),
            new Point(1, -1),
            new Point(1,  1),
            new Point(-1, 1)
        };

        private UtilGrid() { }

        /// <summary> Returns the target indices of a specific index. </summary>
        public static List<Point> getTargetIndices(Point index, bool diag, bool includingMid)
        {
            var indices = new List<Point>();

            List<Point> neighborOffsets;
            // The two flags pick one of four tables; for example, diag true and includingMid false
            // yields 8 points, and both true yields 9.
            if (!diag && !includingMid)
                neighborOffsets = NeighborOffsets;
            else if (diag && !includingMid)
                neighborOffsets = DiagNeighborOffsets;
            else if (!diag && includingMid)
                neighborOffsets = NeighborOffsetsIncludingMid;
            else
                neighborOffsets = DiagNeighborOffsetsIncludingMid;

            foreach (var offset in neighborOffsets)
                indices.Add(UtilMath.add(index, offset));

            return indices;
        }

        /// <summary> Returns a list of indices contained in a circle with a specific radius around a specific center index.
        /// The circle is blobby. </summary>
        public static Point[] getCircle(Point center, int radius, int tileLength)
        {
            var covered = new List<Point>();
            var floatRadius = radius * tileLength;

            // Scans the (2r+1)×(2r+1) square and keeps cells whose center distance is at most the
            // radius. With radius 1 the diagonals lie at √2 > 1, so 5 cells remain; with radius 0
            // only the center remains.
            for (int x = center.X - radius; x <= center.X + radius; x++)
                for (int y = center.Y - radius; y <= center.Y + radius; y++)
                    if ((new Vector2(center.X * tileLength, center.Y * tileLength) - new Vector2(x * tileLength, y * tileLength)).Length() <= floatRadius)
                        covered.Add(new Point(x, y));

            return covered.ToArray();
        }

        public static int getTileCountOfCircle(int radius)
        {
            // The tileLength scales both the distance and the radius, so the count does not depend
            // on the value 10 or on the center.
            return getCircle(Point.Zero, radius, 10).Length;
        }

        public static List<Point> getNeighborOffsets(List<Point> covered)
        {
            var offsets = new List<Point>();
            // Adds each covered point itself plus its four orthogonal neighbors, in first-seen
            // order.
            foreach (var p in covered)
            {
                offsets = addIfPossible(offsets, p, 0, 0);
                offsets = addIfPossible(offsets, p, 1, 0);
                offsets = addIfPossible(offsets, p, -1, 0);
                offsets = addIfPossible(offsets, p, 0, 1);
                offsets = addIfPossible(offsets, p, 0, -1);
            }

            return offsets;
        }

        public static List<Point> addIfPossible(List<Point> list, Point index, int offsetX, int offsetY)
        {
            var newPoint = new Point(index.X + offsetX, index.Y + offsetY);
            // The linear Contains check skips duplicates; the same list instance is changed and
            // returned.
            if (!list.Contains(newPoint))
                list.Add(newPoint);
            return list;
        }
    }
}
