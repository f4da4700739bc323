/*
 * Holds static touch state and a four-point calibration that maps raw touch coordinates to screen
 * pixels. setupCalibration turns four measured corner points into an offset and a scale.
 * calibratePosition then maps a position into RealScreenSize and adds a correction. It should
 * therefore run only after setupCalibration: initialize sets the scale to zero, and the float
 * division would then give infinity or NaN.
 */
#region Using Directives

using Microsoft.Xna.Framework;

#endregion

#region Namespace Declarations

#endregion

namespace LORDELOR.managers.input
{
    #region TouchHandler

    public class TouchHandler
    {
        #region Fields

        private static bool touched;
        private static Vector2 lastTouchPosition;
        private static Vector2 calibrationOffset;
        /// <summary>
        /// Width and height of the calibrated area in raw touch units, measured from
        /// calibrationOffset.
        /// </summary>
        private static Vector2 calibrationScale;

        #endregion

        #region Properties

        public static bool Touched
        {
            get
            {
                return touched;
            }
        }

        public static Vector2 LastTouchPosition
        {
            get
            {
                return lastTouchPosition;
            }
        }
        
        public static Vector2 CalibrationOffset
        {
            get
            {
                return calibrationOffset;
            }
        }

        public static Vector2 CalibrationScale
        {
            get
            {
                return calibrationScale;
            }
        }
        #endregion

        #region Initialize
       
        private TouchHandler()
        {
        }

        #endregion

        #region Methods

        public static void initialize()
        {
            touched = false;
            lastTouchPosition = Vector2.Zero;
            calibrationOffset = Vector2.Zero;
            calibrationScale = Vector2.Zero;
        }

        /// <summary>
        /// The points are used as top-left, top-right, bottom-right and bottom-left, and each is
        /// pushed outward by the border distance. Example: points (110,110), (910,110), (910,710),
        /// (110,710) with border (10,10) become (100,100), (920,100), (920,720), (100,720). That
        /// gives offset (100,100) and scale (820,620).
        /// </summary>
        public static void setupCalibration(Vector2 calibrationPoint1, Vector2 calibrationPoint2, Vector2 calibrationPoint3, Vector2 calibrationPoint4, Vector2 screenBorderDistance)
        {
            // Point 1 and 2 laying outside the height window, point 3 and 4 are laying outside the width window. Now correct them by including the border distance
            calibrationPoint1 -= screenBorderDistance;
            calibrationPoint2 += new Vector2(screenBorderDistance.X, -screenBorderDistance.Y);
            calibrationPoint3 += screenBorderDistance;
            calibrationPoint4 += new Vector2(-screenBorderDistance.X, screenBorderDistance.Y);

            // The offset X averages the two left points and the offset Y averages the two top
            // points, which evens out a slightly skewed measurement.
            calibrationOffset = new Vector2((calibrationPoint1.X + calibrationPoint4.X) / 2f, (calibrationPoint1.Y + calibrationPoint2.Y) / 2f);
            calibrationScale = new Vector2((calibrationPoint2.X + calibrationPoint3.X) / 2f - calibrationOffset.X, (calibrationPoint3.Y + calibrationPoint4.Y) / 2f - calibrationOffset.Y);
        }

        public static Vector2 calibratePosition(Vector2 position, Vector2 correction)
        {
            // Continuing the example, a raw (510,410) becomes (0.5, 0.5) of the calibrated area
            // and then half of RealScreenSize on each axis, before the correction is added.
            return new Vector2((position.X - calibrationOffset.X) / calibrationScale.X * Manager2D.ScreenManager.RealScreenSize.X, (position.Y - calibrationOffset.Y) / calibrationScale.Y * Manager2D.ScreenManager.RealScreenSize.Y) + correction;
        }

        public static void update()
        {
        }

        #endregion
    }

    #endregion
}
