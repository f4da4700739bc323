/*
 * Makes stored ground tiles one-way for the parent agent. Before each collision check, tiles whose
 * top lies above the agent's bottom edge are dropped from its targets. Tiles below that edge are
 * added back unless they already overlap the agent.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.managers.map;
using LORDELOR.common;

namespace LORDELOR.agent.collision {

	public class CollisionableBoxedSemi : CollisionableBoxed {
		private List<Tile> storedGroundTiles;
		private bool ignorePreCollisionCheck;

		public CollisionableBoxedSemi() {
			init(Point.Zero);
		}

		public CollisionableBoxedSemi(Point collisionOffset) {
			init(collisionOffset);
		}

		private void init(Point collisionOffset) {
			CollisionOffset = collisionOffset;

			storedGroundTiles = new List<Tile>();
			ignorePreCollisionCheck = false;
		}

		public void registerGroundAgents(Tile tile) {
			storedGroundTiles.Add(tile);
		}

		protected override void preCollisionCheck() {
			if (!ignorePreCollisionCheck) {
				// Bottom edge of the parent body: Y 100 with height 32 gives 132.
				float parB = Parent.BodilyPart.Position.Y + Parent.BodilyPart.Size.Y;

				List<Agent> addTargets = new List<Agent>();
				foreach (Tile tile in storedGroundTiles) {
					float tileY = tile.Holder.BodilyPart.Position.Y;

					// A tile top exactly at parB matches neither branch, so its target status
					// stays as it was.
					if (CollisionTargets.Contains(tile.Holder) && tileY < parB) {
						CollisionTargets.Remove(tile.Holder);
					} else if (!CollisionTargets.Contains(tile.Holder) && tileY > parB) {
						addTargets.Add(tile.Holder);
					}
				}

				if (addTargets.Count > 0) {
					// Makes a re-entrant call to this method during collideGetTargets do nothing.
					ignorePreCollisionCheck = true;
					List<CollisionResult> results = collideGetTargets(addTargets);

					ignorePreCollisionCheck = false;

					foreach (CollisionResult result in results) {
						// Only candidates that give no collision result right now become targets
						// again.
						addTargets.Remove(result.Holder);
					}

					CollisionTargets.AddRange(addTargets);
				}
			}
		}
	}
}
