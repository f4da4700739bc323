using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.agent;
using LORDELOR.common;

namespace LORDELOR.managers.map {
  /// <summary>
  /// Knows where the nine slices (UtilFlags.Grid orientations) of each tile type lie in a texture and fills
  /// the body of a VisualFill with them: corners, edges and middle, the middle rows cut to the space left.
  /// With mirrorRightColumn the texture holds only the left and middle columns; the right one is the left one flipped.
  /// </summary>
  public class TileFactory {
    /// <summary>
    /// Size of one slice in the texture.
    /// </summary>
    public static Point TextureBounds;

    protected Dictionary<string, Point> tileOrigins;
    protected bool mirrorRightColumn;

    /// <param name="tileOrigins">Top left corner of the slices of each tile type in the texture.</param>
    public TileFactory(Point textureBounds, Dictionary<string, Point> tileOrigins, bool mirrorRightColumn) {
      TextureBounds = textureBounds;
      this.tileOrigins = tileOrigins;
      this.mirrorRightColumn = mirrorRightColumn;
    }

    private static int gridIndex(string orientation) {
      return (int)Enum.Parse(typeof(UtilFlags.Grid), orientation);
    }

    private bool isMirrored(string orientation) {
      return mirrorRightColumn && gridIndex(orientation) % 3 == 2;
    }

    public Point getTextureCoordinate(string tileType, string orientation) {
      Point origin = tileOrigins[tileType];
      int column = isMirrored(orientation) ? 0 : gridIndex(orientation) % 3;
      return new Point(origin.X + column * TextureBounds.X, origin.Y + gridIndex(orientation) / 3 * TextureBounds.Y);
    }

    public SpriteEffects getSpriteEffects(string orientation) {
      return isMirrored(orientation) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
    }

    /// <summary>
    /// Draws the body of the visual's parent filled with slices, the right column and bottom row at its edges.
    /// </summary>
    public void drawFilledRectangle(VisualFill visual, GameTime gameTime) {
      Point size = visual.Parent.BodilyPart.Size;
      int right = size.X - TextureBounds.X;
      int bottom = size.Y - TextureBounds.Y;

      for (int y = 0; y < bottom; y += TextureBounds.Y) {
        string row = (y == 0) ? "Top" : "Middle";
        int sliceY = Math.Min(TextureBounds.Y, bottom - y);
        for (int x = 0; x < right; x += TextureBounds.X) {
          visual.drawSpecific(row + ((x == 0) ? "Left" : "Middle"), new Point(x, y), sliceY);
        }
        visual.drawSpecific(row + "Right", new Point(right, y), sliceY);
      }
      for (int x = 0; x < right; x += TextureBounds.X) {
        visual.drawSpecific((x == 0) ? UtilFlags.Grid.BottomLeft : UtilFlags.Grid.BottomMiddle, new Point(x, bottom));
      }
      visual.drawSpecific(UtilFlags.Grid.BottomRight, new Point(right, bottom));
    }

    public TileFactory clone() {
      return new TileFactory(TextureBounds, new Dictionary<string, Point>(tileOrigins), mirrorRightColumn);
    }
  }
}
