/*
 * Draws debug shapes and textured boxes through Manager2D.DrawManager.draw. The shorter overloads
 * fill in defaults (DebugColor, DebugLayer, thickness 1) and pass into one drawLine. That method
 * stretches and rotates a strip of DebugTexture. Rectangles, crosses and vectors are built from
 * those lines. Filled boxes scale the WhitePixel texture. drawBox3x3 slices a texture region into
 * a 3x3 grid of squares, then draws four corners, tiles four edges and tiles the interior to fill
 * any size.
 */
using LORDELOR.managers;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LORDELOR.common
{
  public static class UtilDraw
  {
    /// <summary>
    /// Truncates both endpoints to whole pixels and passes a zero offset, so the line is drawn at
    /// its absolute coordinates.
    /// </summary>
    public static void drawLine(Vector2 from, Vector2 to, Color color, int thickness, int layer)
    {
      UtilDraw.drawLine(new Line(new Point((int) from.X, (int) from.Y), new Point((int) to.X, (int) to.Y)), Vector2.Zero, color, thickness, layer);
    }
    public static void drawLine(Line line)
    {
      UtilDraw.drawLine(line, Manager2D.DebugManager.DebugColor);
    }
    public static void drawLine(Line line, Color color)
    {
      UtilDraw.drawLine(line, color, Manager2D.DrawManager.DebugLayer);
    }
    /// <summary>
    /// Rebuilds the line to start at (0,0) and passes the old start point as the draw position, so
    /// the sprite still lands at P1 and rotates around its own start.
    /// </summary>
    public static void drawLine(Line line, Color color, int layer)
    {
      UtilDraw.drawLine(new Line(0.0f, 0.0f, line.P2.X - line.P1.X, line.P2.Y - line.P1.Y), new Vector2((float) line.P1.X, (float) line.P1.Y), color, 1, layer);
    }
    public static void drawLine(Line line, Vector2 position)
    {
      UtilDraw.drawLine(line, position, Manager2D.DebugManager.DebugColor, 1, Manager2D.DrawManager.DebugLayer);
    }
    public static void drawLine(this Line line, Vector2 position, Color color)
    {
      UtilDraw.drawLine(line, position, color, 1, Manager2D.DrawManager.DebugLayer);
    }
    /// <summary>
    /// Stretches a length-by-thickness source rectangle of DebugTexture and rotates it about its
    /// top-left corner (origin zero), placed at position + P1. Length is at least 1 and at most
    /// 2048 pixels, so longer lines are cut short.
    /// </summary>
    public static void drawLine(Line line, Vector2 position, Color color, int thickness, int layer)
    {
      int maxLength = 2048;
      float rotation = 0.0f;
      float increase = line.Increase;
      // A zero-length line still draws a 1-pixel mark instead of an empty rectangle.
      float length = (double) line.Length < 1.0 ? 1f : line.Length;
      Rectangle source;
      // An infinite Increase is the vertical case: the rectangle is laid out tall and unrotated,
      // which draws downward, and a 180° turn makes an upward line draw upward from P1.
      if (float.IsInfinity(increase))
      {
        source = new Rectangle(0, 0, thickness, (int) Math.Min(length, (float) maxLength));
        if (line.GoesTop)
          rotation = UtilMath.Rotation180;
      }
      else if ((double) increase == 0.0)
      {
        source = new Rectangle(0, 0, (int) Math.Min(length, (float) maxLength), thickness);
        if (line.GoesLeft)
          rotation = UtilMath.Rotation180;
      }
      else
      {
        source = new Rectangle(0, 0, (int) Math.Min(length, (float) maxLength), thickness);
        // The arctangent of Increase only yields angles from -90° to 90°, which all point right,
        // so leftward lines add 180°. Example: Increase 1 gives π/4 going right, or π/4 + π going
        // left.
        rotation = (float) Math.Atan((double) increase);
        if (line.GoesLeft)
          rotation += UtilMath.Rotation180;
      }
      Manager2D.DrawManager.draw(Manager2D.DebugManager.DebugTexture, position + line.P1, new Rectangle?(source), color, rotation, Vector2.Zero, Vector2.One, SpriteEffects.None, layer);
    }
    public static void drawVector(Vector2 vector, Vector2 position)
    {
      UtilDraw.drawVector(vector, position, Manager2D.DebugManager.DebugColor);
    }
    /// <summary>
    /// Draws the shaft from position to position + vector, then a 6x6 block of DebugTexture whose
    /// top-left corner sits at the tip, marking the direction.
    /// </summary>
    public static void drawVector(Vector2 vector, Vector2 position, Color color)
    {
      UtilDraw.drawLine(new Line(0, 0, (int) vector.X, (int) vector.Y), position, color, 1, Manager2D.DrawManager.DebugLayer);
      Manager2D.DrawManager.draw(Manager2D.DebugManager.DebugTexture, position + vector, new Rectangle?(new Rectangle(0, 0, 6, 6)), color, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None, Manager2D.DrawManager.DebugLayer);
    }
    /// <summary>
    /// Only a RegionBox has a rectangle to draw; any other region, or null, draws nothing.
    /// </summary>
    public static void drawRectangle(Region region)
    {
      RegionBox regionBox = region as RegionBox;
      if (regionBox == null)
        return;
      UtilDraw.drawRectangle(new Rectangle((int) regionBox.X, (int) regionBox.Y, regionBox.Width, regionBox.Height));
    }
    public static void drawRectangle(int x, int y, int width, int height)
    {
      UtilDraw.drawRectangle(new Rectangle(x, y, width, height));
    }
    public static void drawRectangle(Rectangle rect)
    {
      UtilDraw.drawRectangle(rect, Manager2D.DebugManager.DebugColor);
    }
    /// <summary>
    /// The outline is the four lines from UtilFormat.rectangleToLines, each drawn at DebugLayer;
    /// the next overload takes the layer instead.
    /// </summary>
    public static void drawRectangle(Rectangle rect, Color color)
    {
      foreach (Line line in UtilFormat.rectangleToLines(rect))
        UtilDraw.drawLine(line, color);
    }
    public static void drawRectangle(Rectangle rect, Color color, int layer)
    {
      foreach (Line line in UtilFormat.rectangleToLines(rect))
        UtilDraw.drawLine(line, color, layer);
    }
    /// <summary>
    /// Scales one texel of WhitePixel by size, so size (40,20) fills a 40x20 area with color.
    /// </summary>
    public static void drawFilledRectangle(Vector2 position, Point size, Color color, int layer)
    {
      Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel, position, new Rectangle?(new Rectangle(0, 0, 1, 1)), color, 0.0f, Vector2.Zero, new Vector2((float) size.X, (float) size.Y), SpriteEffects.None, layer);
    }
    public static void drawCross(Vector2 position)
    {
      UtilDraw.drawCross(position, Manager2D.DebugManager.DebugColor, Manager2D.DrawManager.DebugLayer);
    }
    public static void drawCross(Vector2 position, Color color)
    {
      UtilDraw.drawCross(position, color, Manager2D.DrawManager.DebugLayer);
    }
    public static void drawCross(Vector2 position, Color color, int layer)
    {
      // Half-extent of the cross: the two diagonals below form an X 20 pixels wide, centred on the
      // truncated position.
      int num = 10;
      Point point = new Point((int) position.X, (int) position.Y);
      UtilDraw.drawLine(new Line(point.X - num, point.Y - num, point.X + num, point.Y + num), color, layer);
      UtilDraw.drawLine(new Line(point.X - num, point.Y + num, point.X + num, point.Y - num), color, layer);
    }
    /// <summary>
    /// Rounds position and, if centered, moves it back by half the size so the box is centred on
    /// it. It then draws all of WhitePixel scaled by size, with the alpha applied through
    /// Util.setAlpha.
    /// </summary>
    public static void drawBox(Vector2 position, bool centered, Vector2 size, Color color, float alpha, int layer)
    {
      position = UtilMath.round(position);
      if (centered)
        position -= new Vector2(size.X / 2f, size.Y / 2f);
      Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel, position, new Rectangle?(), Util.setAlpha(color, alpha), 0.0f, Vector2.Zero, size, SpriteEffects.None, layer);
    }
    public static void drawBox3x3(Vector2 position, Point size, int textureId, Vector2 sourcePosition, Point squareSize, int layer)
    {
      UtilDraw.drawBox3x3(position, size, Vector2.One, Color.White, textureId, sourcePosition, squareSize, layer);
    }
    /// <summary>
    /// The source region at sourcePosition holds 3x3 squares of squareSize. The four corner squares
    /// are drawn once, the four edge squares are tiled along the sides and the centre square fills
    /// the interior. The last tile of each row and column is cut to fit.
    /// </summary>
    public static void drawBox3x3(Vector2 position, Point size, Vector2 scale, Color color, int textureId, Vector2 sourcePosition, Point squareSize, int layer)
    {
      Vector2 vector2 = Vector2.Zero;
      // When scaled, each piece is drawn scaled. Position moves back by half the growth so the box
      // stays centred. Example: size 100x40 at scale 1.5 grows to 150x60, which shifts it by
      // (-25,-10).
      if (scale != Vector2.One)
      {
        Point point1 = new Point((int) ((double) size.X * (double) scale.X), (int) ((double) size.Y * (double) scale.Y));
        Point point2 = new Point(point1.X - size.X, point1.Y - size.Y);
        vector2 = new Vector2((float) -(double) point2.X / 2f, (float) -(double) point2.Y / 2f);
      }
      position = UtilMath.round(position) + vector2;
      // The box is never smaller than two squares per axis, so opposite corners cannot overlap.
      if (size.X < 2 * squareSize.X)
        size = new Point(2 * squareSize.X, size.Y);
      if (size.Y < 2 * squareSize.Y)
        size = new Point(size.X, 2 * squareSize.Y);
      // Example: size.X 50 and squareSize.X 16 give columns 4, excessX 14, lastColumnWidth 2,
      // middleCount1 2 and reducedSize1 18. The right corners then start at x 34 and end at 50. An
      // exact multiple gives excess 0 and a full-width last column.
      int columns = (int) UtilMath.ceiling((float) size.X / (float) squareSize.X);
      int rows = (int) UtilMath.ceiling((float) size.Y / (float) squareSize.Y);
      int excessX = squareSize.X * columns - size.X;
      int excessY = squareSize.Y * rows - size.Y;
      int lastColumnWidth = squareSize.X - excessX;
      int lastRowHeight = squareSize.Y - excessY;
      int middleCount1 = UtilMath.max(0, columns - 2);
      int middleCount2 = UtilMath.max(0, rows - 2);
      int reducedSize1 = middleCount1 * squareSize.X - excessX;
      int reducedSize2 = middleCount2 * squareSize.Y - excessY;
      // Corners in the order top-left, top-right, bottom-right, bottom-left, each taken from the
      // matching corner square of the 3x3 source grid.
      UtilDraw.drawBox3x3Piece(position, scale, color, sourcePosition, squareSize, textureId, layer);
      UtilDraw.drawBox3x3Piece(position + new Vector2((float) (squareSize.X + reducedSize1), 0.0f), scale, color, sourcePosition + new Vector2((float) (2 * squareSize.X), 0.0f), squareSize, textureId, layer);
      UtilDraw.drawBox3x3Piece(position + new Vector2((float) (squareSize.X + reducedSize1), (float) (squareSize.Y + reducedSize2)), scale, color, sourcePosition + new Vector2((float) (2 * squareSize.X), (float) (2 * squareSize.Y)), squareSize, textureId, layer);
      UtilDraw.drawBox3x3Piece(position + new Vector2(0.0f, (float) (squareSize.Y + reducedSize2)), scale, color, sourcePosition + new Vector2(0.0f, (float) (2 * squareSize.Y)), squareSize, textureId, layer);
      // Edges in the order top, right, bottom, left. useOffset moves a strip to the far side. The
      // length argument is the width or height of that strip's last, trimmed tile.
      UtilDraw.drawBox3x3Border(true, false, middleCount1, middleCount2, lastColumnWidth, excessY, position, scale, color, sourcePosition + new Vector2((float) squareSize.X, 0.0f), squareSize, textureId, layer);
      UtilDraw.drawBox3x3Border(false, true, middleCount2, middleCount1, lastRowHeight, excessX, position, scale, color, sourcePosition + new Vector2((float) (2 * squareSize.X), (float) squareSize.Y), squareSize, textureId, layer);
      UtilDraw.drawBox3x3Border(true, true, middleCount1, middleCount2, lastColumnWidth, excessY, position, scale, color, sourcePosition + new Vector2((float) squareSize.X, (float) (2 * squareSize.Y)), squareSize, textureId, layer);
      UtilDraw.drawBox3x3Border(false, false, middleCount2, middleCount1, lastRowHeight, excessX, position, scale, color, sourcePosition + new Vector2(0.0f, (float) squareSize.Y), squareSize, textureId, layer);
      Vector2 middleSource = sourcePosition + new Vector2((float) squareSize.X, (float) squareSize.Y);
      Vector2 middleStart = position + new Vector2((float) squareSize.X, (float) squareSize.Y);
      // Interior tiles come from the centre square. The last column and row are clipped like the
      // edges. There is no interior when either middle count is zero.
      for (int x = 0; x < middleCount1; ++x)
      {
        for (int y = 0; y < middleCount2; ++y)
        {
          Point point = squareSize;
          if (x == middleCount1 - 1)
            point = new Point(lastColumnWidth, squareSize.Y);
          if (y == middleCount2 - 1)
            point = new Point(point.X, lastRowHeight);
          UtilDraw.drawBox3x3Piece(middleStart + new Vector2((float) (x * squareSize.X), (float) (y * squareSize.Y)), scale, color, new Point?(point), middleSource, squareSize, textureId, layer);
        }
      }
    }
    /// <summary>
    /// Tiles one edge strip: middleCount-1 full squares, then one final square trimmed to
    /// reducedSize. isX runs it along X (top or bottom), otherwise along Y (left or right).
    /// </summary>
    private static void drawBox3x3Border(bool isX, bool useOffset, int middleCount, int otherMiddleCount, int reducedSize, int otherExcess, Vector2 position, Vector2 scale, Color color, Vector2 sourcePosition, Point squareSize, int textureId, int layer)
    {
      // With no middle squares the corners already touch, so there is no edge to draw.
      if (middleCount <= 0)
        return;
      float offsetValue = 0.0f;
      if (useOffset)
        offsetValue = (float) ((otherMiddleCount + 1) * (isX ? squareSize.Y : squareSize.X) - otherExcess);
      for (int index = 0; index < middleCount - 1; ++index)
        UtilDraw.drawBox3x3Piece(position + new Vector2(isX ? (float) (squareSize.X * (index + 1)) : offsetValue, !isX ? (float) (squareSize.Y * (index + 1)) : offsetValue), scale, color, sourcePosition, squareSize, textureId, layer);
      Vector2 lastPosition = position + new Vector2(isX ? (float) (squareSize.X * middleCount) : offsetValue, !isX ? (float) (squareSize.Y * middleCount) : offsetValue);
      Point lastSize = new Point(isX ? reducedSize : squareSize.X, !isX ? reducedSize : squareSize.Y);
      UtilDraw.drawBox3x3Piece(lastPosition, scale, color, lastSize, sourcePosition, squareSize, textureId, layer);
    }
    private static void drawBox3x3Piece(Vector2 position, Vector2 scale, Color color, Vector2 sourcePosition, Point squareSize, int textureId, int layer)
    {
      UtilDraw.drawBox3x3Piece(position, scale, color, new Point?(), sourcePosition, squareSize, textureId, layer);
    }
    /// <summary>
    /// A null size draws the full square. A smaller size keeps the source's top-left part, so a
    /// trimmed tile shows the left or top of its square. The origin is 0.5 only when scaled.
    /// </summary>
    private static void drawBox3x3Piece(Vector2 position, Vector2 scale, Color color, Point? size, Vector2 sourcePosition, Point squareSize, int textureId, int layer)
    {
      if (!size.HasValue)
        size = new Point?(squareSize);
      Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.get(textureId), position, new Rectangle?(new Rectangle((int) sourcePosition.X, (int) sourcePosition.Y, size.Value.X, size.Value.Y)), color, 0.0f, new Vector2(scale != Vector2.One ? 0.5f : 0.0f), scale, SpriteEffects.None, layer);
    }
    /// <summary>
    /// Only toggles the plain horizontal flip: FlipHorizontally becomes None, and every other
    /// value, vertical flip included, becomes FlipHorizontally.
    /// </summary>
    public static SpriteEffects flipHorizontal(SpriteEffects effects)
    {
      if (effects == SpriteEffects.FlipHorizontally)
        return SpriteEffects.None;
      return SpriteEffects.FlipHorizontally;
    }
  }
}
