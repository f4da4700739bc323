using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.common
{
    public static class UtilGeometry
    {
        /// <summary> Returns the corrected stick vector to use in game coordinate systems on a 2d plane. </summary>
        public static Vector2 getCorrectedStickVector(Vector2 stickVector)
        {
            return stickVector * new Vector2(1f, -1);
        }

        /// <summary> Returns whether a given position / given point is inside or outside of a given rectangle. </summary>
        public static bool isPositionInRectangle(Vector2 position, Rectangle rectangle)
        {
            return position.X >= rectangle.X &&
                   position.X <= rectangle.X + rectangle.Width &&
                   position.Y >= rectangle.Y &&
                   position.Y <= rectangle.Y + rectangle.Height;
        }

        /// <summary> Returns the distance between two given rectangles. </summary>
        public static float distance(Rectangle rect1, Rectangle rect2)
        {
            var position1 = new Vector2(rect1.X + rect1.Width / 2, rect1.Y + rect1.Height / 2);
            var position2 = new Vector2(rect2.X + rect2.Width / 2, rect2.Y + rect2.Height / 2);

            var dx = Math.Abs(position1.X - position2.X);
            var dy = Math.Abs(position1.Y - position2.Y);

            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary> Returns whether a given line does intersect with a given circle. </summary>
        public static bool lineIntersectsCircle(Vector2 d, Vector2 f, float r)
        {
            var a = Vector2.Dot(d, d);
            var b = 2 * Vector2.Dot(f, d);
            var c = Vector2.Dot(f, f) - r * r;

            var discriminant = b * b - 4 * a * c;

            if (discriminant < 0)
            {
                return false;
            }
            else
            {
                discriminant = (float)Math.Sqrt(discriminant);

                var t1 = (-b - discriminant) / (2 * a);

                if (t1 >= 0 && t1 <= 1)
                {
                    return true;
                }

                var t2 = (-b + discriminant) / (2 * a);

                if (t2 >= 0 && t2 <= 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary> Returns whether a given vector is within a region defined by a given position and a given size. </summary>
        public static bool isVectorWithin(Vector2 vec, Vector2 position, Point size)
        {
            return vec.X >= position.X &&
                vec.Y >= position.Y &&
                vec.X <= position.X + size.X &&
                vec.Y <= position.Y + size.Y;
        }

        /// <summary> Returns the angle of a given stick vector, in degrees from -180 to 180. </summary>
        public static float getDegreeOfStickVector(Vector2 stickVector)
        {
            //correct the stick vector
            stickVector = getCorrectedStickVector(stickVector);

            stickVector.Normalize();

            return MathHelper.ToDegrees(vectorToAngle(stickVector));
        }

        public static float getAngle(Vector2 vector)
        {
            return getAngleBetweenVectors(new Vector2(0, -1), vector);
        }

        /// <summary> Gets the angle between two given vectors. </summary>
        public static float getAngleBetweenVectors(Vector2 v1, Vector2 v2)
        {
            return (float)Math.Acos(Vector2.Dot(v1, v2) / (v1.Length() * v2.Length()));
        }

        /// <summary> Converts a given angle to a vector visualizing the direction of the angle. </summary>
        public static Vector2 angleToVector(float angle)
        {
            return new Vector2((float)Math.Sin(angle), -(float)Math.Cos(angle));
        }

        /// <summary> Converts a given vector to an angle. </summary>
        public static float vectorToAngle(Vector2 vector)
        {
            vector.Normalize();
            return (float)Math.Atan2(vector.X, -vector.Y);
        }

        public static Rectangle translateRectangle(this Rectangle rect, Vector2 translation)
        {
            return new Rectangle((int)(rect.X + translation.X), (int)(rect.Y + translation.Y), rect.Width, rect.Height);
        }

        public static Rectangle translateRectangle(this Rectangle rect, Point translation)
        {
            return new Rectangle(rect.X + translation.X, rect.Y + translation.Y, rect.Width, rect.Height);
        }

        public static Line translateLine(this Line line, Vector2 translation)
        {
            return new Line(new Vector2(line.P1.X + translation.X, line.P1.Y + translation.Y), new Vector2(line.P2.X + translation.X, line.P2.Y + translation.Y));
        }
    }
}
