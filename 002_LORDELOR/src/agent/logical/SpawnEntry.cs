using System;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.logical {
	/// <summary>
	/// When getting requested, the SpawnEntry will determine if the agent should spawn another agent according
	/// to the spawn chance, total spawn count (an agent can only spawn a particular amount of agents), and
	/// the spawn interval.
	/// </summary>
	public class SpawnEntry {
		private String spawnType;
		
		/// <summary>
		/// The spawn type of the agent to spawn.
		/// </summary>
		public String SpawnType { get { return spawnType; } }
		private float spawnChance;
		
		/// <summary>
		/// The chance to spawn.
		/// </summary>
		public float SpawnChance { get { return spawnChance; } }
		private int spawnCount;
		
		/// <summary>
		/// The total spawn count(limit).
		/// </summary>
		public int SpawnCount { get { return spawnCount; } }
		private int spawnCountMax;
		
		/// <summary>
		/// The total spawn count maximum (can't be higher than spawnCount).
		/// </summary>
		public int SpawnCountMax { get { return spawnCountMax; } }
		private bool useSpawnCountMax;
		
		/// <summary>
		/// Indicator for the usage of spawnCountMax
		/// </summary>
		private int totalSpawned;
		
		/// <summary>
		/// Amount of total agents spawned.
		/// </summary>
		public int TotalSpawned { get { return totalSpawned; } }
		private int spawnInterval;
		
		/// <summary>
		/// The minimum interval to attempt a spawn in.
		/// </summary>
		public int SpawnInterval { get { return spawnInterval; } }
		private int nextSpawnCounter;
		
		/// <summary>
		/// Simple constructor.
		/// </summary>
		public SpawnEntry(object spawnType, float spawnChance, int spawnCount, int spawnInterval) {
			useSpawnCountMax = false;
			init(spawnType, spawnChance, spawnCount, 0, spawnInterval);
		}
		
		/// <summary>
		/// Extended constructor with a complex spawn action: Tries consecutively for spawnCount times to spawn
		/// and then is done for the spawnInterval timeframe.
		/// </summary>
		public SpawnEntry(object spawnType, float spawnChance, int spawnCount, int spawnCountMax, int spawnInterval) {
			useSpawnCountMax = true;
			init(spawnType, spawnChance, spawnCount, spawnCountMax, spawnInterval);
		}
		
		/// <summary>
		/// The main initialization method.
		/// </summary>
		private void init(object spawnType, float spawnChance, int spawnCount, int spawnCountMax, int spawnInterval) {
			this.spawnType = spawnType.ToString();
			this.spawnChance = spawnChance;
			this.spawnCount = spawnCount;
			this.spawnCountMax = spawnCountMax;
			this.spawnInterval = spawnInterval;

			nextSpawnCounter = 0;
			totalSpawned = 0;
		}
		
		/// <summary>
		/// This method determines if an agent is spawned.
		/// </summary>
		/// <param name="gameTime">The current gameTime.</param>
		/// <returns>True if an agent will be spawned - false otherwise.</returns>
		public bool shouldSpawn(GameTime gameTime) {
			bool spawn = false;
			
			// Closed gate mechanism: If the maximum is reached, the agent will not spawn any more.
			if (
				// spawn count max will not be used, but still too few agents are spawned
				( !useSpawnCountMax && totalSpawned < spawnCount ) ||
				
				// spawn count max is used, but still too few agents are spawned
				( useSpawnCountMax && totalSpawned < SpawnCountMax )
			) {
				nextSpawnCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

				while (nextSpawnCounter >= spawnInterval) {
					nextSpawnCounter -= spawnInterval;
					spawn = UtilRandom.Generator.NextDouble() <= spawnChance;
					totalSpawned++;
				}
			}
			
			return spawn;
		}

		/// <summary>
		/// Indicates how much time it takes till the agent is going to spawn.
		/// Caution: Will not give accurate information if the game timing is not the same as normally.
		/// </summary>
		/// <returns>
		/// An integer in milliseconds indicating when a spawn can occur for this spawned agent.
		/// </returns>
		public int isGoingToSpawnIn() {
			return UtilMath.force(spawnInterval - nextSpawnCounter, 0, spawnInterval);
		}
	}
}
