/*
 * Sets the window up from the options' resolution and full-screen flag. Each frame it derives trim
 * factors from where the real screen size lies between the minimal window and 1920 by 1080, and
 * the RefreshWindow action reapplies the options' resolution. Map changes set how far the camera
 * can scroll. Screen setting changes rebuild board decorations when a game is being played.
 */
using LORDELOR.common;
using LORDELOR.managers;

using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.managers
{
    public class ScreenManagerImpl : ScreenManager
    {
        public float ResolutionTrimFactor;
        public float ResolutionTrimFactorY;

        public ScreenManagerImpl() : base()
        {
        }

        public override void initialize()
        {
            base.initialize();
            initializeStandards(new Point((int)M.Opts.ResolutionX, (int)M.Opts.ResolutionY), new Point((int)M.Opts.ResolutionX, (int)M.Opts.ResolutionY), M.Opts.FullScreen, false, new Point(1024, 650), false, 5f, 0f);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // For example, with a minimal width of 1024 and a real width of 1472, the factor is
            // (1472 - 1024) / (1920 - 1024) = 0.5. Widths at or below the minimum give 0, and
            // widths above 1920 give 1.
            float trimX = UtilMath.force((RealScreenSize.X - MinimalWindowSize.X) / (1920f - MinimalWindowSize.X), 0f, 1f);
            float trimY = UtilMath.force((RealScreenSize.Y - MinimalWindowSize.Y) / (1080f - MinimalWindowSize.Y), 0f, 1f);
            // The combined factor takes the smaller axis, so a wide but short screen is trimmed by
            // its height.
            ResolutionTrimFactor = UtilMath.min(trimX, trimY);
            ResolutionTrimFactorY = trimY;

            if (M.Input.isActive(ActionName.RefreshWindow))
            {
                M.Screen.setScreen(new Point((int)M.Opts.ResolutionX, (int)M.Opts.ResolutionY), M.Opts.FullScreen);
            }
        }

        public override void draw(GameTime gameTime, int cameraId)
        {
            base.draw(gameTime, cameraId);
        }

        public override void notifyMapChange(Point mapSize)
        {
            // The range is map size minus screen size. For example, a 3000 by 2000 map on a 1920
            // by 1080 screen lets the camera move from 0 to 1080 in X and from 0 to 920 in Y.
            Point cameraRange = UtilMath.sub(mapSize, RealScreenSize);

            CameraRangeX = new Point(0, cameraRange.X);
            CameraRangeY = new Point(0, cameraRange.Y);
        }

        protected override void changedScreenSettings()
        {
            base.changedScreenSettings();

            // Decorations are reset only when a board exists, the mode is Playing and a game state
            // is present.
            if (M.Map.Board != null && M.Game.Mode == GameStateManagerImpl.GameMode.Playing && M.Game.State != null)
            {
                M.Map.Board.resetDecorations();
            }
        }
    }
}
