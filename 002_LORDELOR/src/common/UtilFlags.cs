/*
 * Holds the shared small enums for axes, borders, corners, directions, grid cells and yes/no-style
 * choices, plus converters between them. Each converter is a switch or a comparison that falls
 * back to a fixed value for unexpected input. whichBorderIsMeant matches a line against a
 * rectangle's edges, and vector2ToDirection reduces a vector to one of four directions.
 */
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using System;

namespace LORDELOR.common {
    public class UtilFlags {
        public enum Axis {
            Horizontal,
            Vertical
        }

        public enum Border {
            Top,
            Right,
            Bottom,
            Left
        }

        /// <summary>
        /// None is a bit of its own (1) rather than zero, so it can be combined with, and tested
        /// apart from, the side bits.
        /// </summary>
        [Flags()]
        public enum Borders {
            None = 1,
            Top = 2,
            Right = 4,
            Bottom = 8,
            Left = 16
        }

        public enum Corner {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft
        }

        public enum Direction {
            Up,
            Right,
            Down,
            Left
        }

        public enum DrawType {
            Normal,
            Filling,
            None
        }

        public enum Grid {
            TopLeft,
            TopMiddle,
            TopRight,

            MiddleLeft,
            MiddleMiddle,
            MiddleRight,

            BottomLeft,
            BottomMiddle,
            BottomRight
        }

        public enum LeftOrMidOrRight {
            Left,
            Middle,
            Right
        }

        public enum LeftOrRight {
            Left,
            Right
        }

        public enum OnOrOff {
            Off,
            On
        }

        public enum RightOrDown {
            Right,
            Down
        }

        public enum YesOrNo {
            No,
            Yes
        }

        /// <summary>
        /// Filled by Enum.GetValues in declared order: Up, Right, Down, Left.
        /// </summary>
        public static Direction[] Directions = (Direction[]) Enum.GetValues(typeof(Direction));

        protected UtilFlags() {
        }


    /// <summary>
    /// Values outside the four enum members map to Top.
    /// </summary>
    public static Borders borderToBorders(Border border) {
      Borders borders;
      switch (border) {
        case UtilFlags.Border.Top:
          borders = Borders.Top;
          break;
        case UtilFlags.Border.Right:
          borders = Borders.Right;
          break;
        case UtilFlags.Border.Bottom:
          borders = Borders.Bottom;
          break;
        case UtilFlags.Border.Left:
          borders = Borders.Left;
          break;
        default:
          borders = Borders.Top;
          break;
      }
      return borders;
    }

    /// <summary>
    /// Index follows the enum's own order, Top 0 to Left 3; unknown values give 0.
    /// </summary>
    public static int borderToIndex(Border border) {
      int num;
      switch (border) {
        case UtilFlags.Border.Top:
          num = 0;
          break;
        case UtilFlags.Border.Right:
          num = 1;
          break;
        case UtilFlags.Border.Bottom:
          num = 2;
          break;
        case UtilFlags.Border.Left:
          num = 3;
          break;
        default:
          num = 0;
          break;
      }
      return num;
    }

    /// <summary>
    /// Compares against the top edge left to right, the right edge top to bottom and the bottom
    /// edge right to left. Anything else, including a line not on the rectangle, returns Left.
    /// </summary>
    public static Border whichBorderIsMeant(Line border, Rectangle r) {
      if (border.isEqual(new Line(r.X, r.Y, r.X + r.Width, r.Y)))
        return Border.Top;
      else if (border.isEqual(new Line(r.X + r.Width, r.Y, r.X + r.Width, r.Y + r.Height)))
        return Border.Right;
      else if (border.isEqual(new Line(r.X + r.Width, r.Y + r.Height, r.X, r.Y + r.Height)))
        return Border.Bottom;
      return Border.Left;
    }

    /// <summary>
    /// The larger absolute component wins, and ties go horizontal. Example: (3,-3) gives Right.
    /// Positive Y maps to Down.
    /// </summary>
    public static Direction vector2ToDirection(Vector2 v) {
      v.Normalize();
      if (Math.Abs(v.X) >= Math.Abs(v.Y)) {
        if (v.X >= 0.0f)
          return Direction.Right;
        return Direction.Left;
      } else if (v.Y >= 0.0f)
        return Direction.Down;
      else
        return Direction.Up;
    }

    /// <summary>
    /// Ids 0 to 3 map to players One to Four; any other id falls back to One.
    /// </summary>
    public static PlayerIndex idToPlayerIndex(int id) {
      PlayerIndex playerIndex;
      switch (id) {
        case 0:
          playerIndex = PlayerIndex.One;
          break;
        case 1:
          playerIndex = PlayerIndex.Two;
          break;
        case 2:
          playerIndex = PlayerIndex.Three;
          break;
        case 3:
          playerIndex = PlayerIndex.Four;
          break;
        default:
          playerIndex = PlayerIndex.One;
          break;
      }
      return playerIndex;
    }

    /// <summary>
    /// Returns the opposite side; unknown values give Top.
    /// </summary>
    public static Border mirrorBorder(Border border) {
      Border border1;
      switch (border) {
        case Border.Top:
          border1 = Border.Bottom;
          break;
        case Border.Right:
          border1 = Border.Left;
          break;
        case Border.Bottom:
          border1 = Border.Top;
          break;
        case Border.Left:
          border1 = Border.Right;
          break;
        default:
          border1 = Border.Top;
          break;
      }
      return border1;
    }
    }
}
