using LORDELOR.common;

namespace LORDELOR.agent.collision {
	/// <summary>
	/// Per-step record of which sides touched something and which agent touched each side. Callers
	/// must reset it before each step.
	/// </summary>
	public class CollisionState {
		private UtilFlags.Borders collidedBorders;

		// Holds references to the agents with whom this agent collided with in the last step().
		private Agent[] collidedAgents;

		/// <summary>
		/// Used for checking if the agent currently has no point of contact
		/// with other agents.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool NotCollided { get { return collidedBorders == UtilFlags.Borders.None; } }

		/// <summary>
		/// Used for checking if the agent collides at the given side.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedTop { get { return isCollidedBorder(UtilFlags.Border.Top); } }
		
		/// <summary>
		/// Used for checking if the agent collides at the given side.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedRight { get { return isCollidedBorder(UtilFlags.Border.Right); } }
		
		/// <summary>
		/// Used for checking if the agent collides at the given side.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedBottom { get { return isCollidedBorder(UtilFlags.Border.Bottom); } }
		
		/// <summary>
		/// Used for checking if the agent collides at the given side.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedLeft { get { return isCollidedBorder(UtilFlags.Border.Left); } }
		
		/// <summary>
		/// Used for checking if the agent collides at the given set of sides.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedLeftOrRight { get {
			return isCollidedBorder(UtilFlags.Border.Left) || isCollidedBorder(UtilFlags.Border.Right);
		}}
		
		/// <summary>
		/// Used for checking if the agent collides at the given set of sides.
		///
		/// Attention: Resets after every update.
		/// </summary>
		public bool CollidedTopOrBottom { get {
			return isCollidedBorder(UtilFlags.Border.Top) || isCollidedBorder(UtilFlags.Border.Bottom);
		}}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CollisionState() {
			collidedBorders = UtilFlags.Borders.None;
			// There is one slot per border: 0 Top, 1 Right, 2 Bottom, 3 Left.
			collidedAgents = new Agent[4];
		}

		/// <summary>
		/// Returns the collided agent with whom the current agent last had a contact at a above/under
		/// the border.
		///
		/// Attention: Always returns null if the referenced agent did not gain the border collision.
		/// </summary>
		/// <param name="border">Border at which one can be colliding with.</param>
		public Agent getCollidedAgent(UtilFlags.Border border) {
			// Reads the slot given by borderToIndex, which must match the fixed indices written in
			// setCollidedBorders. The slot is null after a reset or when no agent was recorded for
			// that side.
			return collidedAgents[ UtilFlags.borderToIndex(border) ];
		}

		/// <summary>
		/// Resets all border infos.
		/// </summary>
		public void resetCollidedBorders() {
			// The flags and the agent slots are cleared together, so getCollidedAgent returns null
			// for every side afterwards.
			this.collidedBorders = UtilFlags.Borders.None;

			for(int i = 0; i < 4; i++) {
				collidedAgents[i] = null;
			}
		}

		/// <summary>
		/// Usual flag checking.
		/// </summary>
		public bool isCollidedBorder(UtilFlags.Border border) {
			var concreteBorder = UtilFlags.borderToBorders(border);
			return (collidedBorders & concreteBorder) == concreteBorder;
		}

		/// <summary>
		/// Usual flag checking.
		/// </summary>
		public bool isCollidedBorders(UtilFlags.Borders borders) {
			// All given flags must be set. Passing Borders.None always returns true.
			return (collidedBorders & borders) == borders;
		}

		/// <summary>
		/// Flag setting of one border. If the border is new a new flag is added (sum.).
		/// </summary>
		public void setCollidedBorder(UtilFlags.Border border, Agent collidedAgent) {
			collidedBorders |= UtilFlags.borderToBorders(border);
			// A later call for the same border replaces the stored agent, and the flag stays set.
			collidedAgents[ UtilFlags.borderToIndex(border) ] = collidedAgent;
		}

		/// <summary>
		/// Usual flag setting. Overwrites by default. Can add the border flag if the parameter is "false".
		/// </summary>
		public void setCollidedBorders(UtilFlags.Borders borders, bool overwriting, Agent collidedAgent) {
			// Overwriting clears every agent slot, so sides not in borders lose both their flag
			// and their agent.
			if(overwriting) {
				for(int i = 0; i < 4; i++) {
					collidedAgents[i] = null;
				}

				collidedBorders = borders;
			} else {
				// When adding, agents stored for other sides are kept.
				collidedBorders |= borders;
			}

			// Every side named in borders gets the same agent.
			if((borders & UtilFlags.Borders.Top) == UtilFlags.Borders.Top) {
				collidedAgents[0] = collidedAgent;
			}
			if((borders & UtilFlags.Borders.Right) == UtilFlags.Borders.Right) {
				collidedAgents[1] = collidedAgent;
			}
			if((borders & UtilFlags.Borders.Bottom) == UtilFlags.Borders.Bottom) {
				collidedAgents[2] = collidedAgent;
			}
			if((borders & UtilFlags.Borders.Left) == UtilFlags.Borders.Left) {
				collidedAgents[3] = collidedAgent;
			}
		}

		/// <summary>
		/// Specialized wrapper. Use at top.
		/// </summary>
		public void collideTop(Agent collidedAgent) {
			setCollidedBorder(UtilFlags.Border.Top, collidedAgent);
		}
		
		/// <summary>
		/// Specialized wrapper. Use at right.
		/// </summary>
		public void collideRight(Agent collidedAgent) {
			setCollidedBorder(UtilFlags.Border.Right, collidedAgent);
		}
		
		/// <summary>
		/// Specialized wrapper. Use at bottom.
		/// </summary>
		public void collideBottom(Agent collidedAgent) {
			setCollidedBorder(UtilFlags.Border.Bottom, collidedAgent);
		}
		
		/// <summary>
		/// Specialized wrapper. Use at left.
		/// </summary>
		public void collideLeft(Agent collidedAgent) {
			setCollidedBorder(UtilFlags.Border.Left, collidedAgent);
		}
	}
}
