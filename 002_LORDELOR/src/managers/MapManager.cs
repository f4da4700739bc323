using System;
using LORDELOR.agent;
using LORDELOR.agent.logical;
using LORDELOR.common;

using LORDELOR.managers;

using Microsoft.Xna.Framework;

namespace LORDELOR.managers
{
	/// <summary>
	/// Handles the map.
	/// </summary>
	public class MapManager
	{
		// ################################  Fields  ################################


		/// <summary>
		/// The size of the current map (number of tiles per axis).
		/// </summary>
		protected Point mapSize;
		/// <summary>
		/// Negative components are silently ignored and the previous size is kept. isMapCoordOnMap
		/// treats this size as an inclusive upper bound, so on a 10-tile axis a coordinate of
		/// exactly 10 still counts as on the map.
		/// </summary>
		public Point MapSize
		{
			get { return mapSize; }
			set
			{
				if (value.X >= 0 && value.Y >= 0)
				{
					mapSize = value;
				}
			}
		}

		// ################################  Constructors  ################################

		// ########################  Methods  ##########################
		/// <summary>
		/// Initializes the Map manager.
		/// </summary>
		public virtual void initialize()
		{ }

		public virtual void onExit(GameTime gameTime)
		{ }

		/// <summary>
		/// Updates the map.
		/// </summary>
		/// <param name="gameTime"></param>
		public virtual void update(GameTime gameTime)
		{ }

		/// <summary>
		/// Draws the map.
		/// </summary>
		/// <param name="gameTime"></param>
		public virtual void draw(GameTime gameTime)
		{
			// Single-camera callers always draw camera 0, so subclasses only need to override the
			// two-argument overload.
			this.draw(gameTime, 0);
		}

		public virtual void draw(GameTime gameTime, Int32 cameraIndex) { }

		/// <summary>
		/// Gets the affiliation of spawner entries with players, for multiplayer this could be done differently.
		/// </summary>
		/// <param name="spawnEntry"></param>
		/// <param name="spawnerPosition"></param>
		public virtual void spawnAgentPerSpawner(SpawnEntry spawnEntry, Vector2 spawnerPosition)
		{ }

		/// <summary>
		/// Checks if the given position is also on the map.
		/// </summary>
		/// <param name="mapCoord">The position to check.</param>
		/// <returns>True if both components of the position are in the interval of [0;mapWidthInTiles].</returns>
		public bool isMapCoordOnMap(Vector2 mapCoord)
		{ return mapCoord.X >= 0 && mapCoord.X <= MapSize.X && mapCoord.Y >= 0 && mapCoord.Y <= MapSize.Y; }

	}
}
