using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.collision {
	public class CollisionResult {

		/// <summary>
		/// Reference to the agent holding data for the collision result.
		/// </summary>
		public Agent Holder;

		/// <summary>
		/// If the CollisionablePart supports it, here you can see which
		/// exact edge of the box (CollisionableBox) collided.
		/// </summary>
		public UtilFlags.Border Border;

		/// <summary>
		/// What line of another CollisionableLine component collided.
		/// </summary>
		public Line Line;

		/// <summary>
		/// Easy flag check for vertical collisions. Whether a collided border
		/// or collided line.
		/// </summary>
		public bool IsHorizontal {
			get {
				// True for a top or bottom border. A horizontal edge is met by vertical movement.
				return Border == UtilFlags.Border.Top || Border == UtilFlags.Border.Bottom;
			}
		}

		/// <summary>
		/// Easy flag check for horizontal collisions. Whether a collided border
		/// or collided line.
		/// </summary>
		public bool IsVertical {
			get {
				// True for a left or right border, which is met by horizontal movement.
				return Border == UtilFlags.Border.Left || Border == UtilFlags.Border.Right;
			}
		}

		/// <summary>
		/// Constructor holding the collided Agent.
		/// </summary>
		public CollisionResult(Agent holder) {
			Holder = holder;
		}

		/// <summary>
		/// Constructor that holds the collided agent and collided border.
		/// </summary>
		public CollisionResult(Agent holder, UtilFlags.Border border) {
			Holder = holder;
			Border = border;
		}

		/// <summary>
		/// Constructor that holds the collided agent and collided line.
		/// Also tries to determine the (approximated) edge of the bounding box
		/// that was used for collision.
		/// </summary>
		public CollisionResult(Agent holder, Line line) {
			Holder = holder;
			Line = line;

			// The border can only be computed when the part declares support, because it is read
			// from the CollisionBox of the boxed part.
			if(Holder.CollisionablePart != null &&
				Holder.CollisionablePart.supportsBorderInCollisionResult) {

				Border = UtilFlags.whichBorderIsMeant(
					line,
					((CollisionableBoxed)Holder.CollisionablePart).CollisionBox
				);
			} else {
				// Try to approximate the border.
				if(line.IsHorizontal) {
					Border = UtilFlags.Border.Top;
				} else {
					Border = UtilFlags.Border.Left;
				}
			}
		}

		/// <summary>
		/// Wrapper for the approach of using 'Border'.
		/// </summary>
		public bool hit(UtilFlags.Border border) {
			// Exact equality, so a result without a resolved Border never matches a specific side.
			return Border == border;
		}
	}
}
