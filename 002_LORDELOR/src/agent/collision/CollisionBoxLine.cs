using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.collision {
	public static class CollisionBoxLine {

		/// <summary>
		/// Determines if the lines of the agent with a CollisionableLine component
		/// collide another agents bounding box.
		/// </summary>
		/// <param name="boxHolder">Holder of the CollisionableBox</param>
		/// <param name="linesHolder">Holder of the CollisionableLine</param>
		/// <param name="translation">The translation to apply for the box</param>
		/// <param name="returnBoxHolder">
		/// If true the returned CollisionResult holds the boxHolder,
		/// if false it holds the linesHolder.
		/// </param>
		/// <returns>
		/// A CollisionResult with the corresponding border and
		/// linesHolder or boxHolder (depending on returnBoxHolder).
		/// </returns>
		public static CollisionResult collideGetTarget(
			Agent boxHolder,
			Agent linesHolder,
			Vector2 translation,
			bool returnBoxHolder
		) {
			// Stays null when no line crosses any box edge.
			CollisionResult result = null;
			Line[] boxLines;

			// The translation always moves the agent that is not reported. Here the box is moved
			// and the line holder is the result.
			if (!returnBoxHolder) {
				boxLines = UtilFormat.rectangleToLines(
					UtilGeometry.translateRectangle(
						((CollisionableBoxed)boxHolder.CollisionablePart).CollisionBox,
						translation
					)
				);
			} else {
				// The box holder is the result, so its box stays in place and the lines take the
				// translation instead.
				boxLines = UtilFormat.rectangleToLines(
					((CollisionableBoxed)boxHolder.CollisionablePart).CollisionBox
				);
			}

			bool collided = false;
			foreach (Line boxLine in boxLines) {
				foreach(Line lineLine in ((CollisionableLine)linesHolder.CollisionablePart).CollisionLines) {
					Line newLine;

					if (!returnBoxHolder) {
						// Collision lines are stored relative to the holder's position, so they
						// are offset into world space before testing.
						newLine = UtilGeometry.translateLine(lineLine, linesHolder.BodilyPart.Position);
					} else {
						newLine = UtilGeometry.translateLine(lineLine, linesHolder.BodilyPart.Position + translation);
					}

					if (CollisionableLine.lineCollids(boxLine, newLine)) {
						if (returnBoxHolder) {
							result = new CollisionResult(boxHolder, boxLine);
						} else {
							// The stored line is the untranslated one, still relative to the line
							// holder's position.
							result = new CollisionResult(linesHolder, lineLine);
						}

						collided = true;
						break;
					}

					if (collided) break;
				}
			}

			return result;
		}
	}
}
