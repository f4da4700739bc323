using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw {
  /// <summary>
  /// Fits the virtual screen the game draws on into the window: keeps the window and virtual sizes,
  /// applies the window size and gives the scale matrix for the sprite batch.
  /// </summary>
  public static class Resolution {
    public static Color BackgroundColor = Color.Black;

    private static GraphicsDeviceManager device;
    private static Point screenSize;
    private static Point virtualSize;
    private static Matrix scaleMatrix = Matrix.Identity;

    public static void Init(ref GraphicsDeviceManager graphics) {
      device = graphics;
      screenSize = new Point(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
      virtualSize = screenSize;
    }

    public static void SetVirtualResolution(int width, int height) {
      virtualSize = new Point(width, height);
      recreateScaleMatrix();
    }

    public static void SetResolution(int width, int height, bool fullScreen) {
      screenSize = new Point(width, height);
      device.PreferredBackBufferWidth = width;
      device.PreferredBackBufferHeight = height;
      device.IsFullScreen = fullScreen;
      device.ApplyChanges();
      recreateScaleMatrix();
    }

    private static void recreateScaleMatrix() {
      scaleMatrix = Matrix.CreateScale((float)screenSize.X / virtualSize.X, (float)screenSize.Y / virtualSize.Y, 1f);
    }

    public static Matrix getTransformationMatrix() {
      return scaleMatrix;
    }

    /// <summary>
    /// Sets the viewport to the whole window and clears it with the background colour.
    /// </summary>
    public static void BeginDraw() {
      device.GraphicsDevice.Viewport = new Viewport(0, 0, screenSize.X, screenSize.Y);
      device.GraphicsDevice.Clear(BackgroundColor);
    }
  }
}
