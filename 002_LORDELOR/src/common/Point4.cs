/*
 * Four-integer holder with value equality, so two separate instances with the same A, B, C and D
 * compare equal and hash alike, which lets them serve as dictionary keys or set members.
 */
using System;

namespace LORDELOR.common
{
    public class Point4
    {
        public int A;
        public int B;
        public int C;
        public int D;

        /// <summary>
        /// Builds a new instance on every read, so a caller changing the fields of the result
        /// leaves later reads of Zero at all zeros.
        /// </summary>
        public static Point4 Zero
        {
            get { return new Point4(0, 0, 0, 0); }
        }

        public Point4()
        {
            this.A = 0;
            this.B = 0;
            this.C = 0;
            this.D = 0;
        }

        public Point4(int a, int b, int c, int d)
        {
            this.A = a;
            this.B = b;
            this.C = c;
            this.D = d;
        }

        public Point4(Point4 other)
        {
            this.A = other.A;
            this.B = other.B;
            this.C = other.C;
            this.D = other.D;
        }

        public Point4 clone()
        {
            return new Point4(this);
        }

        public override bool Equals(Object obj)
        {
            var point = obj as Point4;

            return point != null && (this.A == point.A) && (this.B == point.B) && (this.C == point.C) && (this.D == point.D);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(this.A, this.B, this.C, this.D);
        }
    }
}
