using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace LORDELOR.common {
	/// <summary>
	/// 	Represents a path containing one or more Bezier Curves
	/// </summary>
	public class BezierPath {
		private BezierCurve[] bcs;
		private float currentT;
		private int currentSegment;

		private Vector2 cachedPointOnPath;
		public float CurrentT {
			get { return currentT; }
			set { resetT(value); }
		}
		public Vector2 CachedPointOnPath {
			get { return cachedPointOnPath; }
		}

		/// <summary>
		/// 	Creates a path using an array of Bezier Curve
		/// </summary>
		/// <param name="curves">An array of Bezier Curves</param>
		public BezierPath(BezierCurve[] curves) {
			currentT = 0.0f;
			currentSegment = 0;
			cachedPointOnPath = Vector2.Zero;
			bcs = new BezierCurve[curves.Length];
			for (int i = 0; i < curves.Length; i++) {
				bcs[i] = curves[i];
			}
		}

		/// <summary>
		/// 	Creates a path using a padded string stream containing points.
		/// 	<pre>
		/// 		This string represents the line for a curve consisting of two piecewise curves:
		/// 
		/// 		(70, -30, 50, 20, -20, 40, -60, 10, 0, 30, 60, -50)
		/// 	</pre>
		/// </summary>
		/// <param name="stream">A padded string stream representing the path</param>
		public BezierPath(string stream) {
			string[] points = stream.Split(',');
			int rpcount = (int) Math.Floor(points.Length / 2.0);
			int pcount = (int) Math.Floor(3 * Math.Floor((rpcount - 1.0) / 3.0) + 1);
			if (pcount >= 4) {
				List<BezierCurve> curves = new List<BezierCurve>();
				for (int i = 0; i < (pcount * 2) - 2; i += 6) {
					curves.Add(new BezierCurve(
								   new Vector2(UtilFormat.parseFloat(points[i]), UtilFormat.parseFloat(points[i + 1])),
								   new Vector2(UtilFormat.parseFloat(points[i + 2]), UtilFormat.parseFloat(points[i + 3])),
								   new Vector2(UtilFormat.parseFloat(points[i + 4]), UtilFormat.parseFloat(points[i + 5])),
								   new Vector2(UtilFormat.parseFloat(points[i + 6]), UtilFormat.parseFloat(points[i + 7])) 
							   ));
				}
				bcs = curves.ToArray();
			}
		}

		/// <summary>
		/// 	Gets the point on the path at the given 't' value
		/// 
		/// 	It will find the correct curve to get the point from and advance the T value
		/// </summary>
		/// <param name="t">The 't' value, usually between 0 and 1</param>
		/// <returns>The position on the path</returns>
		public Vector2 getPointOnPath(float t) {
			if (bcs.Length == 1) {
				return bcs[0].getPointOnCurve(t);
			}
			else {
				int relSegment = getRelevantSegment(t);
				return bcs[relSegment].getPointOnCurve(getRelevantSegmentT(relSegment, t));
			}
		}

		/// <summary>
		/// 	Advance the path the specified distance
		/// </summary>
		/// <param name="passedDistance">The distance to advance</param>
		/// <returns>The new cache position</returns>
		public Vector2 advanceDistance(float passedDistance) {
			Vector2 p = Vector2.Zero;
			if (bcs.Length == 1) {
				bcs[0].CurrentT = currentT;
				p = bcs[0].advanceDistance(passedDistance);
				currentT = bcs[0].CurrentT;
			}
			else {

				int currSeg = getRelevantSegment(currentT);
				if (currSeg != currentSegment) {
					bcs[currSeg].CurrentT = 0;
				}
				float advT = bcs[currSeg].getAdvanceDistanceT(passedDistance);
				if (advT >= 0 && advT <= 1) {
					p = updatePathT(currSeg, passedDistance, advT, false);
				}
				else if (advT > 1) {
					if (currSeg == bcs.Length - 1) {
						// End of the path
						p = bcs[bcs.Length - 1].getPointOnCurve(1);
						currentT = 1;
					}
					else {
						while (advT > 1 && currSeg < bcs.Length - 1) {
							// Navigate down the path to the relevant segment
							advT = (advT - 1);
							++currSeg;
							p = updatePathT(currSeg, passedDistance, advT, true);
						}
						if (advT > 1) {
							// End of the path
							bcs[bcs.Length - 1].CurrentT = 1;
							p = bcs[bcs.Length - 1].getPointOnCurve(1);
							currentT = 1;
						}
					}
				}
				else {
					if (currSeg == 0) {
						// Start of the path
						p = bcs[0].getPointOnCurve(0);
						currentT = 0;
					}
					else {
						while (advT < 0 && currSeg > 0) {
							advT += 1;
							--currSeg;

							p = updatePathT(currSeg, passedDistance, advT, true);

						}
						if (advT < 0) {
							// Start of the path
							bcs[0].CurrentT = 0;
							p = bcs[0].getPointOnCurve(0);
							currentT = 0;
						}
					}
				}
				currentSegment = currSeg;
			}
			cachedPointOnPath = new Vector2(p.X, p.Y);
			return p;
		}

		/// <summary>
		/// 	Updates the T value in the path
		/// </summary>
		/// <param name="segment">The segment to update</param>
		/// <param name="passedDistance">The distance to advance</param>
		/// <param name="advT">The advanced t value for the curve</param>
		/// <param name="reset">If the curve t value is to be reset</param>
		/// <returns>The cache position</returns>
		private Vector2 updatePathT(int segment, float passedDistance, float advT, bool reset) {
			Vector2 p = Vector2.Zero;
			if (segment >= 0 && segment < bcs.Length) {
				if (reset) {
					bcs[segment].CurrentT = advT;
					p = bcs[segment].getPointOnCurve(advT);
				}
				else {
					p = bcs[segment].advanceDistance(passedDistance);
				}
				currentT = (segment * (1.0f / bcs.Length)) + (advT / bcs.Length);
			}
			return p;
		}

		/// <summary>
		/// 	Gets the T value where the segment begins
		/// </summary>
		/// <param name="segment">The segment to get the T value for</param>
		/// <returns>The start T value</returns>
		private float getSegmentStartT(int segment) {
			return segment / (float) bcs.Length;
		}

		/// <summary>
		/// 	Gets the relevant segment for a given T value
		/// </summary>
		/// <param name="t">The t value</param>
		/// <returns>The segment</returns>
		private int getRelevantSegment(float t) {
			int relSeg = (int) Math.Floor(t * bcs.Length);
			if (relSeg >= bcs.Length) {
				relSeg = bcs.Length - 1;
			}
			return relSeg;
		}

		/// <summary>
		/// 	Gets the relevant T value for a given curve
		/// </summary>
		/// <param name="segment">The segment</param>
		/// <param name="t">The path T value</param>
		/// <returns>The curve T value</returns>
		private float getRelevantSegmentT(int segment, float t) {
			return t * bcs.Length - segment;
		}

		/// <summary>
		/// 	Resets the T values of the path
		/// </summary>
		/// <param name="t">The new T value</param>
		private void resetT(float t) {
			currentT = t;
			int relSeg = getRelevantSegment(t);
			float startT = getSegmentStartT(relSeg);
			int nextSeg = relSeg + 1;
			float nextT = 1;
			if (nextSeg < bcs.Length) {
				nextT = getSegmentStartT(nextSeg);
			}
			float newPathT = t - startT;
			float newOtherT = nextT - startT;

			float newT = newPathT / newOtherT;
			bcs[relSeg].CurrentT = newT;
			currentSegment = relSeg;
		}

		/// <summary>
		/// 	Draws the path, stepping each curve in x steps
		/// </summary>
		/// <param name="position">The position of the path to draw relative to</param>
		/// <param name="color">The color of the lines</param>
		/// <param name="steps">The amount of steps to take for each curve</param>
		public void drawPath(Vector2 position, Color color, int steps) {
			foreach (BezierCurve bc in bcs) {
				bc.drawCurve(position, color, steps);
			}
		}
	}
}
