using Microsoft.Xna.Framework;

namespace LORDELOR.common {
	/// <summary>
	/// 	Represents a cubic Bezier Curve
	/// 
	/// 	Values between 0. and 1. are usefull, but other values are possible also
	/// 	
	///		The step stepping formula is:
	///		
	///		p(t) = (1-t)^3 * p0 + 3 * (1-t)^2 * t * p1 + 3 * (1-t) * t^2 * p2 + t^3 * p3
	///		
	///		You can describe a cubic Bezier Curve with vectors.
	/// </summary>
	public class BezierCurve {
		/// <summary>
		/// Holds p0..p3 in that order; the coefficient fields below are derived from them and are
		/// rebuilt only by init.
		/// </summary>
		private Vector2[] cps;
		public float CurrentT;
		/// <summary>
		/// Coefficients of the derivative p'(t) = v1*t^2 + v2*t + v3, precomputed so the distance
		/// step needs no re-expansion.
		/// </summary>
		private Vector2 v1, v2, v3;

		/// <summary>
		/// 	Creates a new Bezier Curve
		/// </summary>
		/// <param name="cp0">Position Control Point</param>
		/// <param name="cp1">First Control Point (vector)</param>
		/// <param name="cp2">Second Control Point (vector)</param>
		/// <param name="cp3">Third Control Point (vector)</param>
		public BezierCurve(Vector2 cp0, Vector2 cp1, Vector2 cp2, Vector2 cp3) {
			init(cp0, cp1, cp2, cp3);
		}

		/// <summary>
		/// 	Initializes the Bezier Curve
		/// </summary>
		/// <param name="cp0">Position Control Point</param>
		/// <param name="cp1">First Control Point (vector)</param>
		/// <param name="cp2">Second Control Point (vector)</param>
		/// <param name="cp3">Third Control Point (vector)</param>
		private void init(Vector2 cp0, Vector2 cp1, Vector2 cp2, Vector2 cp3) {
			CurrentT = 0.0f;
			cps = new []{ cp0, cp1, cp2, cp3 };
			// t^2 term of p'(t): 3*(-p0 + 3p1 - 3p2 + p3).
			v1 =   (-3.0f * cps[0]) + ( 9.0f * cps[1]) - ( 9.0f * cps[2]) + (3.0f * cps[3]);
			v2 =   ( 6.0f * cps[0]) - (12.0f * cps[1]) + ( 6.0f * cps[2]);
			// Constant term, 3*(p1 - p0): the tangent at t = 0. For example, p0 = (0,0) and p1 =
			// (1,0) give (3,0).
			v3 =   (-3.0f * cps[0]) + ( 3.0f * cps[1]);
		}

		/// <summary>
		/// 	Gets the point on the curve at the given 't' value
		/// </summary>
		/// <param name="t">The 't' value, usually between 0 and 1</param>
		/// <returns>The position on the curve</returns>
		public Vector2 getPointOnCurve(float t) {
			// t1 = 1-t, t3 = (1-t)^2, t4 = (1-t)^3, t2 = t^2, t5 = t^3. At t = 0.5 the weights are
			// 0.125, 0.375, 0.375, 0.125.
			float t1 = (1.0f - t);
			float t2 = t * t;
			float t3 = t1 * t1;
			float t4 = t3 * t1;
			float t5 = t2 * t;
			return (t4 * cps[0]) + (3 * t3 * t * cps[1]) + (3 * t1 * t2 * cps[2]) + (t5 * cps[3]);
		}

		/// <summary>
		/// 	Advance the curve the specified distance
		/// </summary>
		/// <param name="passedDistance">The distance to advance</param>
		/// <returns>The new cache position</returns>
		public Vector2 advanceDistance(float passedDistance) {
			CurrentT = getAdvanceDistanceT(passedDistance);
			return getPointOnCurve(CurrentT);
		}

		/// <summary>
		/// 	Gets the 't' value advancing the specified distance after
		/// </summary>
		/// <param name="passedDistance">The distance to advance</param>
		/// <returns>The new 't' value</returns>
		public float getAdvanceDistanceT(float passedDistance) {
			// First-order step: dt = distance / |p'(t)|. With the tangent (3,0) at t = 0, a
			// distance of 0.3 gives t = 0.1. The step is exact only while the speed along the
			// curve stays constant.
			Vector2 dydv = (CurrentT * CurrentT * v1) + (CurrentT * v2) + v3;
			// If p'(t) has zero length, the float division yields infinity or NaN rather than
			// throwing.
			float dy = dydv.Length();
			return CurrentT + (passedDistance / dy);
		}

		/// <summary>
		/// 	Draws the curve, stepping the curve in x steps
		/// </summary>
		/// <param name="position">The position of the curve to draw relative to</param>
		/// <param name="color">The color of the lines</param>
		/// <param name="steps">The amount of steps to take</param>
		public void drawCurve(Vector2 position, Color color, int steps) {
			// Draws steps straight segments covering t = 0..1. A value of 0 or less draws nothing.
			if (steps > 0) {
				for (int i = 0; i < steps; i++) {
					// The float casts prevent integer division, which would make every t except
					// the last equal 0.
					UtilDraw.drawLine(new Line(getPointOnCurve((float) i / steps), getPointOnCurve((float) (i + 1) / steps)), position, color);
				}
			}
		}
	}
}
