/*
 * Holds the game's screen geometry and camera. setScreen clamps a requested window size between a
 * minimum and the display, derives the virtual, window and real screen sizes from it, pushes them
 * into Resolution and the graphics device, and stores them in the options. Each active update
 * eases OriginalCamera toward CameraTarget, can re-aim that target at a clamped point, and calls
 * notifyCameraMovement when the camera moved. Camera adds the current shake offset on top, and
 * every map/screen conversion and visibility test uses it together with the real screen size.
 * initializeStandards has to run before setScreen is used on its own, because setScreen reads the
 * design size, scaling flag and minimum size that initializeStandards stores.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game = Microsoft.Xna.Framework.Game;
using LORDELOR.common;
using LORDELOR.managers.draw;

namespace LORDELOR.managers
{
    public class ScreenManager
    {

        /// <summary>
        /// Read once from the current display mode when the class is first used, so a later
        /// display-mode change is not seen here; window clamping and the full-screen checks compare
        /// against these values.
        /// </summary>
        public static int DeviceWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;

        public static int DeviceHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

        public bool IsActive;

        public Vector2 HardwareCursorOffset;

        /// <summary>
        /// Resolution the game renders at, handed to Resolution.SetVirtualResolution; only
        /// setScreen assigns it.
        /// </summary>
        protected Point virtualScreenSize;

        public Point VirtualScreenSize
        {
            get { return this.virtualScreenSize; }
        }

        public Point VirtualScreenSizeHalf
        {
            get { return new Point(this.virtualScreenSize.X / 2, this.virtualScreenSize.Y / 2); }
        }

        /// <summary>
        /// Longer side of the real screen, recomputed by every setScreen; for example, 1280x720
        /// gives 1280.
        /// </summary>
        public int HighestRealScreenLength;

        /// <summary>
        /// Size of the visible play area. The border lines, forceOnScreen, the on-screen tests and
        /// the random screen positions all measure against it.
        /// </summary>
        protected Point realScreenSize;

        public Point RealScreenSize
        {
            get { return this.realScreenSize; }
        }

        public Point RealScreenSizeHalf
        {
            get { return new Point(this.realScreenSize.X / 2, this.realScreenSize.Y / 2); }
        }

        protected Point windowSize;

        public Point WindowSize
        {
            get { return this.windowSize; }
        }

        protected Point minimalWindowSize;

        public Point MinimalWindowSize
        {
            // Returns a copy, so callers cannot change the stored minimum through it.
            get { return new Point(this.minimalWindowSize.X, this.minimalWindowSize.Y); }
        }

        private bool useRenderOffset; // true, when window is larger than the virtual screen

        public bool UseRenderOffset
        {
            get { return this.useRenderOffset; }
        }

        public Vector2 RenderOffset
        {
            get { return new Vector2(0, 0); }
        }

        /// <summary>
        /// Design resolution given to initializeStandards. setScreen starts from it, raised to the
        /// minimum window size on any axis where it is smaller, and never overwrites it.
        /// </summary>
        protected Point originalVirtualScreenSize;

        /// <summary>
        /// Unshaken top-left map position of the view. update eases it toward CameraTarget, and
        /// Camera adds the shake offset on top of it.
        /// </summary>
        public Vector2 OriginalCamera;

        /// <summary>
        /// Value of OriginalCamera at the end of the last active update, kept only to detect
        /// movement.
        /// </summary>
        public Vector2 PrevCamera;

        public bool PlayerCameraMovementEnabled;

        public Vector2 CameraTarget;

        /// <summary>
        /// Share of the remaining distance to CameraTarget covered per update; initialize sets it
        /// to 0.04.
        /// </summary>
        public float CameraTargetMoveFactor;

        public Vector2 Camera
        {
            // Shake.Current scales ShakeRange per axis: a range of (8,0) with Current at -0.4
            // moves the view 3.2 units left. The sum is then passed through UtilMath.round.
            get { return UtilMath.round(OriginalCamera + new Vector2(Shake.Current * ShakeRange.X, Shake.Current * ShakeRange.Y)); }
        }

        public Vector2 ScreenCenter
        {
            // Middle of the screen in screen coordinates, with no camera applied.
            get { return UtilFormat.pointToVector2(RealScreenSizeHalf); }
        }

        public Vector2 Center
        {
            // Map point that lies under the middle of the screen, shake included.
            get { return Camera + UtilFormat.pointToVector2(RealScreenSizeHalf); }
        }

        public Line BorderTop
        {
            // The four border lines run clockwise in screen coordinates (top left to right, right
            // side downward, bottom right to left, left side upward), so each line ends where the
            // next one begins.
            get { return new Line(new Vector2(0, 0), new Vector2(RealScreenSize.X, 0)); }
        }

        public Line BorderRight
        {
            get { return new Line(new Vector2(RealScreenSize.X, 0), new Vector2(RealScreenSize.X, RealScreenSize.Y)); }
        }

        public Line BorderBottom
        {
            get { return new Line(new Vector2(RealScreenSize.X, RealScreenSize.Y), new Vector2(0, RealScreenSize.Y)); }
        }

        public Line BorderLeft
        {
            get { return new Line(new Vector2(0, RealScreenSize.Y), new Vector2(0, 0)); }
        }

        /// <summary>
        /// When set, each update re-aims CameraTarget so that CameraValidationTarget sits in the
        /// middle of the view, clamped by validateCameraPosition.
        /// </summary>
        public bool CameraValidationRange;

        public Vector2 CameraValidationTarget;

        /// <summary>
        /// Allowed camera positions as (minimum, maximum) pairs: X limits in CameraRangeX, Y limits
        /// in CameraRangeY. notifyMapChange sets both to 0 up to the map size.
        /// </summary>
        public Point CameraRangeX;

        public Point CameraRangeY;

        public float BottomCameraPosition
        {
            // Camera Y at which the bottom of the view meets the lower of the design and virtual
            // heights; for example, heights 720 and 900 with a real height of 600 give 120.
            get { return Math.Min(this.originalVirtualScreenSize.Y, this.VirtualScreenSize.Y) - this.RealScreenSize.Y; }
        }

        private bool bigScreenX;

        public bool BigScreenX
        {
            get { return this.bigScreenX; }
        }

        private bool bigScreenY;

        public bool BigScreenY
        {
            get { return this.bigScreenY; }
        }

        /// <summary>
        /// Set in initializeStandards; it decides which sizing branch setScreen takes.
        /// </summary>
        private bool scaled;

        //Screen shake effect
        public Dynamic Shake;

        public Vector2 ShakeRange;

        //change real screen size and real window size, if window was resized by user
        public Point LastWindowSize;

        //current text shown at screen - used as index for char array
        public int CurrentScreenText = -1;

        //effect to apply at menu or other non game field based interactions
        public Dynamic ScreenTextScale = new Dynamic(Dynamic.Style.Single, new float[] { 1, 3 }, 1f / 1000f);

        private bool currentFullScreen;

        public bool CurrentFullScreen
        {
            get { return this.currentFullScreen; }
        }

        //the temp variable is holding an offset which may be applied to fix window position errors in case full screen is not possible
        public int WindowErrorFix;

        public ScreenManager() { }

        public virtual void initialize()
        {
            this.IsActive = true;

            this.OriginalCamera = new Vector2(0, 0);
            this.PlayerCameraMovementEnabled = true;

            // Target is a copy of the start position, so the camera begins at rest.
            this.CameraTarget = new Vector2(this.OriginalCamera.X, this.OriginalCamera.Y);
            this.CameraTargetMoveFactor = 0.04f;

            this.currentFullScreen = false;

            // shaking

            float moveOne = 0.2f;
            // Shake.Current steps through these twelve values, swinging to full strength both ways
            // and back with a shrinking amplitude until it rests at 0. The second array has one
            // entry per step between consecutive values, eleven in all, and the later steps get
            // smaller entries.
            this.Shake = new Dynamic(Dynamic.Style.Single, new float[] { 0f, -1f, 1f, -0.4f, 0.4f, -0.2f, 0.2f, -0.1f, 0.1f, -0.05f, 0.05f, 0f }, new float[] {
                moveOne,
                moveOne,
                moveOne * 0.5f,
                moveOne * 0.5f,
                moveOne * 0.2f,
                moveOne * 0.2f,
                moveOne * 0.1f,
                moveOne * 0.1f,
                moveOne * 0.05f,
                moveOne * 0.05f,
                moveOne * 0.05f
            });
        }

        protected void initializeStandards(Point virtSize, Point winSize, bool fullScreen, bool scale, Point minimalSize, bool useDefault, float hardwareCursorOffsetX = 0, float hardwareCursorOffsetY = 0)
        {
            this.HardwareCursorOffset = new Vector2(hardwareCursorOffsetX, hardwareCursorOffsetY);

            // useDefault overrides both arguments: full screen at the display's size.
            if (useDefault)
            {
                fullScreen = true;
                winSize = new Point(DeviceWidth, DeviceHeight);
            }

            // These three fields are assigned before setScreen because setScreen reads all of
            // them.
            this.originalVirtualScreenSize = new Point(virtSize.X, virtSize.Y);
            this.scaled = scale;
            this.minimalWindowSize = minimalSize;
            this.setScreen(winSize, fullScreen);
        }

        protected virtual void changedScreenSettings() { }

        public virtual void notifyMapChange(Point mapSize)
        {
            // The ranges start at 0 and reach the full map size on each axis.
            this.CameraRangeX = new Point(0, mapSize.X);
            this.CameraRangeY = new Point(0, mapSize.Y);
        }

        public virtual void notifyCameraMovement() { }

        public virtual void onExit(GameTime gameTime) { }

        public void setScreen(Point winSize, bool fullScreen)
        {
            int deviceWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            int deviceHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

            // Full screen ignores the requested size and uses the stored display size.
            if (fullScreen)
            {
                winSize = new Point(DeviceWidth, DeviceHeight);
            }

            // Starting virtual size: the larger of the minimum window size and the design size on
            // each axis.
            Point uiScreen = new Point(Math.Max(this.minimalWindowSize.X, originalVirtualScreenSize.X), Math.Max(this.minimalWindowSize.Y, originalVirtualScreenSize.Y));

            // protect at min. window size
            if (winSize.X < this.minimalWindowSize.X)
            {
                // Raised to the minimum size first, one axis at a time.
                winSize = new Point(this.minimalWindowSize.X, winSize.Y);
            }
            if (winSize.Y < this.minimalWindowSize.Y)
            {
                winSize = new Point(winSize.X, this.minimalWindowSize.Y);
            }

            // protect at real Display
            if (winSize.X > DeviceWidth)
            {
                // The display limit is applied after the minimum, so when the minimum exceeds the
                // display, the display size wins.
                winSize = new Point(DeviceWidth, winSize.Y);
            }
            if (winSize.Y > DeviceHeight)
            {
                winSize = new Point(winSize.X, DeviceHeight);
            }

            if (this.scaled)
            {

                // Scaled mode keeps the virtual size fixed at uiScreen whatever the window size
                // is.
                this.virtualScreenSize = uiScreen;
                this.windowSize = winSize;

                // The real size is capped at the virtual size. A window larger on either axis
                // shows the whole virtual screen; for example, virtual 1280x720 with a 1920x1080
                // window gives a real size of 1280x720. Otherwise the real size equals the window.
                if (this.windowSize.X > this.virtualScreenSize.X || this.windowSize.Y > this.virtualScreenSize.Y)
                {
                    this.realScreenSize = new Point(this.virtualScreenSize.X, this.virtualScreenSize.Y);
                }
                else
                {
                    this.realScreenSize = this.windowSize;
                }

            }
            else
            {

                // Unscaled mode takes the virtual size from the window on both axes; for example,
                // a 1600x900 window gives a virtual size of 1600x900 whatever the design size is.
                if (winSize.X != uiScreen.X)
                {
                    uiScreen = new Point(winSize.X, uiScreen.Y);
                }
                if (winSize.Y != uiScreen.Y)
                {
                    uiScreen = new Point(uiScreen.X, winSize.Y);
                }
                this.virtualScreenSize = uiScreen;
                this.windowSize = winSize;

                // Starts false and is set only when the window exceeds the virtual size on an
                // axis.
                this.useRenderOffset = false;

                if (this.windowSize.X > this.virtualScreenSize.X)
                {
                    this.bigScreenX = true;
                    this.useRenderOffset = true;

                    this.virtualScreenSize = new Point(this.windowSize.X, this.virtualScreenSize.Y);
                    this.realScreenSize = new Point(this.originalVirtualScreenSize.X, this.realScreenSize.Y);
                }
                else
                {
                    this.bigScreenX = false;
                    this.realScreenSize = new Point(this.windowSize.X, this.realScreenSize.Y);
                }

                if (this.windowSize.Y > this.virtualScreenSize.Y)
                {
                    this.bigScreenY = true;
                    this.useRenderOffset = true;

                    this.virtualScreenSize = new Point(this.virtualScreenSize.X, this.windowSize.Y);
                    this.realScreenSize = new Point(this.realScreenSize.X, this.originalVirtualScreenSize.Y);
                }
                else
                {
                    this.bigScreenY = false;
                    this.realScreenSize = new Point(this.realScreenSize.X, this.windowSize.Y);
                }

            }

            this.HighestRealScreenLength = UtilMath.max(this.RealScreenSize.X, this.RealScreenSize.Y);

            // Resolution receives the virtual size before the window size and full-screen flag;
            // resetScreen then applies the back buffer.
            Resolution.Init(ref Game2D.graphics);
            Resolution.SetVirtualResolution(this.virtualScreenSize.X, this.virtualScreenSize.Y);
            Resolution.SetResolution(this.windowSize.X, this.windowSize.Y, fullScreen);

            // resetScreen runs before the options are written and before changedScreenSettings, so
            // an override of that hook sees the applied sizes.
            this.resetScreen();
            this.currentFullScreen = fullScreen;

            Manager2D.Opts.FullScreen = fullScreen;

            // The stored resolution is the clamped window size, not the size that was requested.
            Manager2D.Opts.ResolutionX = this.windowSize.X;
            Manager2D.Opts.ResolutionY = this.windowSize.Y;

            this.changedScreenSettings();

            // After every change, the window is moved through SDL to x 0, y 25.
            SDL2.SDL.SDL_SetWindowPosition(Game2D.Instance.Window.Handle, 0, 25);
        }

        /// <summary>
        /// Sets the fullscreen mode, if possible (will not change resolution)
        /// </summary>
        public void setFullScreenIfPossible(bool fullScreen)
        {
            // Leaving full screen is always allowed. Entering it happens only when the window
            // already matches the display exactly, and the resolution stays at WindowSize.
            if (!fullScreen || this.isFullScreenPossible())
            {
                Resolution.SetResolution(this.WindowSize.X, this.WindowSize.Y, fullScreen);
                this.resetScreen();
            }
        }


        public void resetScreen()
        {
            // notify GUIs because size of menu is size dependent. Otherwise if not notified all GUIs would have sizes like they were built for two 640/320
            Manager2D.GuiManager.resetResolutionDependentSettings();

            // The back buffer takes the window size, not the virtual size. These assignments take
            // effect only with the ApplyChanges call that follows, and DrawManager is reset only
            // after that call.
            Game2D.graphics.PreferredBackBufferWidth = WindowSize.X;
            Game2D.graphics.PreferredBackBufferHeight = WindowSize.Y;

            Game2D.graphics.SynchronizeWithVerticalRetrace = Manager2D.Opts.VSync;

            Game2D.graphics.ApplyChanges();

            //refresh font sizes etc
            Manager2D.DrawManager.reset();
        }

        public Vector2 forceOnScreen(Vector2 position, Vector2 size)
        {
            return this.forceOnScreen(position, size, new Point(0, 0));
        }

        public Vector2 forceOnScreen(Vector2 position, Vector2 size, Point screenPadding)
        {
            // The left and top edges are first pushed to at least the padding.
            float posX = position.X >= screenPadding.X ? position.X : screenPadding.X;
            float posY = position.Y >= screenPadding.Y ? position.Y : screenPadding.Y;

            // The right and bottom checks run last, so an item larger than the padded screen ends
            // up with its left edge below the padding. For example, screen width 800, padding 10
            // and width 100 at x 750 give 790 - 100 = 690.
            if (posX + size.X > this.RealScreenSize.X - screenPadding.X)
            {
                posX = this.RealScreenSize.X - screenPadding.X - size.X;
            }

            if (posY + size.Y > this.RealScreenSize.Y - screenPadding.Y)
            {
                posY = this.RealScreenSize.Y - screenPadding.Y - size.Y;
            }

            return new Vector2(posX, posY);
        }

        public Vector2 mapCoordToScreen(Vector2 mapCoord)
        {
            // Uses Camera, so shake shifts every converted point, and the result is rounded to
            // whole units; for example, map (500,300) with camera (320,180) gives (180,120).
            Vector2 camera = this.Camera;

            return new Vector2((float)Math.Round(mapCoord.X - camera.X), (float)Math.Round(mapCoord.Y - camera.Y));
        }

        public Line mapCoordToScreen(Line mapCoord)
        {
            return new Line(this.mapCoordToScreen(new Vector2(mapCoord.P1.X, mapCoord.P1.Y)), this.mapCoordToScreen(new Vector2(mapCoord.P2.X, mapCoord.P2.Y)));
        }

        /// <summary>
        /// no forced on map
        /// </summary>
        public Vector2 screenCoordToMap(Vector2 screenCoord)
        {
            return this.screenCoordToMap(screenCoord, false);
        }

        public Vector2 screenCoordToMap(Vector2 screenCoord, bool forced)
        {
            Vector2 camera = this.Camera;

            // When forced, the map point is clamped to the range from 0 to MapSize on each axis;
            // otherwise it may lie outside the map.
            return !forced ? new Vector2(screenCoord.X + camera.X, screenCoord.Y + camera.Y) : UtilMath.forceVector2(new Vector2(screenCoord.X + camera.X, screenCoord.Y + camera.Y), Vector2.Zero, new Vector2(Manager2D.MapManager.MapSize.X, Manager2D.MapManager.MapSize.Y));
        }

        /// <summary>
        /// returns if screen point convertz to a map point is inside map
        /// </summary>
        public bool isScreenCoordOnMap(Vector2 screenCoord)
        {
            Vector2 mapCoord = this.screenCoordToMap(screenCoord);

            // Inclusive on both ends, so a point exactly on the map's far edge counts as on the
            // map.
            return mapCoord.X >= 0 && mapCoord.X <= Manager2D.MapManager.MapSize.X && mapCoord.Y >= 0 && mapCoord.Y <= Manager2D.MapManager.MapSize.Y;
        }

        /// <summary>
        /// returns if map point is on the visible screen
        /// </summary>
        public bool isMapCoordOnScreen(Vector2 mapCoord)
        {
            Vector2 screenCoord = this.mapCoordToScreen(mapCoord);

            return this.isScreenCoordOnScreen(screenCoord);
        }

        public bool isScreenCoordOnScreen(Vector2 coord)
        {
            Vector2 screenSize = UtilFormat.pointToVector2(this.RealScreenSize);

            // Inclusive bounds: a point at exactly the screen width or height still counts as on
            // screen.
            return coord.X >= 0 && coord.X <= screenSize.X && coord.Y >= 0 && coord.Y <= screenSize.Y;
        }

        public bool isMapBodyOnScreen(Vector2 coord, Vector2 size, bool complete)
        {
            Vector2 screenCoord = this.mapCoordToScreen(coord);

            return this.isScreenBodyOnScreen(screenCoord, size, complete);
        }

        public bool isScreenBodyOnScreen(Vector2 coord, Vector2 size, bool complete)
        {
            // The position and size are truncated to int to build the box.
            Rectangle boundingBox = new Rectangle((int)coord.X, (int)coord.Y, (int)size.X, (int)size.Y);

            // complete requires every edge to lie within the screen span of its own axis.
            // Otherwise one edge coordinate within its axis span is enough, so a box with Left 100
            // passes even when its Top is -500.
            if (complete)
            {
                return boundingBox.Top >= 0 && boundingBox.Top <= this.realScreenSize.Y && boundingBox.Right >= 0 && boundingBox.Right <= this.realScreenSize.X && boundingBox.Bottom >= 0 && boundingBox.Bottom <= this.realScreenSize.Y && boundingBox.Left >= 0 && boundingBox.Left <= this.realScreenSize.X;
            }
            else
            {
                // one point of body is enough to see it
                return (boundingBox.Top >= 0 && boundingBox.Top <= this.realScreenSize.Y) ||
                (boundingBox.Right >= 0 && boundingBox.Right <= this.realScreenSize.X) ||
                    (boundingBox.Bottom >= 0 && boundingBox.Bottom <= this.realScreenSize.Y) ||
                    (boundingBox.Left >= 0 && boundingBox.Left <= this.realScreenSize.X);
            }
        }

        /// <summary>
        /// returns if map point is inside map
        /// </summary>
        public bool isMapOnMap(Vector2 mapCoord)
        {
            return Manager2D.MapManager.isMapCoordOnMap(mapCoord);
        }


        public virtual void update(GameTime gameTime)
        {
            // An inactive manager skips shaking, camera easing and movement notification.
            if (this.IsActive)
            {
                // update shaking
                this.Shake.update(gameTime);

                Vector2 prevMove = Vector2.Zero;

                // did camera actually move?
                if (this.OriginalCamera.X != this.CameraTarget.X || this.OriginalCamera.Y != this.CameraTarget.Y)
                {
                    Vector2 offset = this.CameraTarget - this.OriginalCamera;

                    float offsetLength = offset.Length();

                    // Closer than 3 units, the camera snaps to the target. Otherwise it covers
                    // CameraTargetMoveFactor of the remaining offset, so offset (100,0) at 0.04
                    // moves 4 units, and the motion slows as it nears the target.
                    if (offsetLength < 3)
                    {
                        this.OriginalCamera = this.CameraTarget;
                    }
                    else
                    {
                        prevMove = new Vector2(offset.X * this.CameraTargetMoveFactor, offset.Y * this.CameraTargetMoveFactor);

                        this.OriginalCamera += prevMove;
                    }
                }

                if (this.CameraValidationRange)
                {
                    // The target is set after this frame's move, so a new aim takes effect on the
                    // next update. Subtracting half the real screen turns the point to center into
                    // a top-left camera position; for example, point (1000,600) on a 1280x720 view
                    // gives (360,240) before clamping.
                    this.CameraTarget = this.validateCameraPosition(this.CameraValidationTarget - UtilFormat.pointToVector2(this.RealScreenSizeHalf));
                }

                // Compares OriginalCamera, so shake alone never triggers notifyCameraMovement.
                if (this.OriginalCamera.X != this.PrevCamera.X || this.OriginalCamera.Y != this.PrevCamera.Y)
                {
                    this.notifyCameraMovement();
                }

                this.PrevCamera = new Vector2(this.OriginalCamera.X, this.OriginalCamera.Y);

            }
        }

        /// <summary>
        /// needed for splitscreen based screens and called by splitscreen based ScreenManager itself. Also called by draw (same method)
        /// </summary>
        public virtual void draw(GameTime gameTime, int cameraId)
        {
            if (Manager2D.DebugManager.ShowCameraCoordinates)
            {
                // Debug overlay: the unshaken camera position in yellow at (10,5) on the debug
                // layer.
                Manager2D.DrawManager.drawText(Manager2D.DebugManager.NormalFont, "X/Y: " + OriginalCamera.X + "/" + OriginalCamera.Y, new Vector2(10, 5), Color.Yellow, Manager2D.DrawManager.DebugLayer);
            }
        }

        public void draw(GameTime gameTime)
        {
            // The single-view path draws camera 0.
            draw(gameTime, 0);

            // The off-screen bars are drawn only when setScreen marked an axis as bigger than the
            // design size.
            if (bigScreenX || bigScreenY)
            {
                drawOffScreen();
            }
        }

        /// <summary>
        /// draws the black areas around the map when virtual screen is larger than the map
        /// </summary>
        private void drawOffScreen()
        {
            Vector2 renderPosition = this.RenderOffset;

            drawOffScreenPart(-renderPosition.X, -renderPosition.Y, renderPosition.X, renderPosition.Y * 2 + this.originalVirtualScreenSize.Y);
            drawOffScreenPart(this.originalVirtualScreenSize.X, -renderPosition.Y, renderPosition.X, renderPosition.Y * 2 + this.originalVirtualScreenSize.Y);
            drawOffScreenPart(0, -renderPosition.Y, this.originalVirtualScreenSize.X, renderPosition.Y);
            drawOffScreenPart(0, this.originalVirtualScreenSize.Y, this.originalVirtualScreenSize.X, renderPosition.Y);
        }

        /// <summary>
        /// draw one part of the four black areas around the map when virtual screen is larger than the map
        /// </summary>
        private void drawOffScreenPart(float positionX, float positionY, float sizeX, float sizeY)
        {
            // Stretches the WhitePixel texture by the given size as its scale and tints it black
            // on OffScreenLayer.
            Manager2D.DrawManager.draw(
                Manager2D.DrawManager.Textures.WhitePixel,
                new Vector2(positionX, positionY), null,
                Color.Black,
                0,
                Vector2.Zero,
                new Vector2(sizeX, sizeY),
                SpriteEffects.None,
                Manager2D.DrawManager.OffScreenLayer
            );
        }

        public virtual Vector2 validateCameraPosition(Vector2 position)
        {
            // The minimum checks run before the maximum checks, so if a range's minimum exceeds
            // its maximum, the maximum wins.
            if (position.X < this.CameraRangeX.X)
            {
                position = new Vector2(this.CameraRangeX.X, position.Y);
            }
            if (position.Y < this.CameraRangeY.X)
            {
                position = new Vector2(position.X, this.CameraRangeY.X);
            }
            if (position.X > this.CameraRangeX.Y)
            {
                position = new Vector2(this.CameraRangeX.Y, position.Y);
            }
            if (position.Y > this.CameraRangeY.Y)
            {
                position = new Vector2(position.X, this.CameraRangeY.Y);
            }

            return position;
        }

        public void shake(float intensity, float factor)
        {
            // A single intensity shakes only horizontally.
            this.shake(new Vector2(intensity, 0), factor);
        }

        public void shake(Vector2 range, float factor)
        {
            // Setting the factor and resetting Shake replays the sequence from its start;
            // ShakeRange gives the peak offset per axis.
            this.Shake.ProgressFactor = factor;
            this.Shake.reset(true);
            this.ShakeRange = range;
        }

        public bool isFullScreenPossible()
        {
            return this.isFullScreenPossible(this.WindowSize);
        }

        public bool isFullScreenPossible(Point size)
        {
            // Requires an exact match with the stored display size on both axes.
            return size.X == DeviceWidth && size.Y == DeviceHeight;
        }

        public Vector2 sampleRandomScreenPosition()
        {
            return this.sampleRandomScreenPosition(Vector2.Zero);
        }

        public Vector2 sampleRandomScreenPosition(Vector2 addition)
        {
            // The bounds grow by addition on every side; for example, addition (50,50) on 800x600
            // gives x from -50 to 850 and y from -50 to 650.
            return UtilRandom.randomVector2(-addition, new Vector2(this.RealScreenSize.X, this.RealScreenSize.Y) + addition);
        }

        public Vector2 sampleRandomOutOfScreenPosition(float zone)
        {
            Vector2 position = this.sampleRandomScreenPosition();

            // 0 means left, 1 right, 2 top, and any other value bottom. The chosen axis is pushed
            // zone beyond that edge, while the other axis keeps its random on-screen value.
            int side = UtilRandom.randomInt(4);

            if (side == 0)
            {
                position = new Vector2(-zone, position.Y);
            }
            else if (side == 1)
            {
                position = new Vector2(this.RealScreenSize.X + zone, position.Y);
            }
            else if (side == 2)
            {
                position = new Vector2(position.X, -zone);
            }
            else
            {
                position = new Vector2(position.X, this.RealScreenSize.Y + zone);
            }

            return position;
        }

    }

}
