using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR.managers.input;
using LORDELOR.agent;
using LORDELOR.managers.player;

using Steamworks;

namespace LORDELOR.managers
{
	/// <summary>
	/// Manages all players.
	/// </summary>
	public class PlayerManager
	{
		// ################################  Fields  ################################
		public List<Player> Players;


		// ################################  Constructors  ################################
		public PlayerManager() { }


		// ###########################  Public  Methods  ##########################
		/// <summary>
		/// Initalizes the playermanager.
		/// </summary>
		public virtual void initialize()
		{
			Players = new List<Player>();
		}

		/// <summary>
		/// Registers a player to the manager. Players are ordered by their PlayerId in the list.
		/// </summary>
		/// <param name="player"> The new player. </param>
		public void registerPlayer(Player player)
		{
			Players.Add(player);
			Players.Sort(Player.compareByPlayerId);
		}

		/// <summary>
		/// Unregisters a player from the manager.
		/// </summary>
		/// <param name="id"> The player id. </param>
		public void unregisterPlayer(int id)
		{
			for(int i = 0; i < Players.Count; i++)
			{
				if(Players.ElementAt(i).Id == id)
				{
					Players.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Unregisters all players from the manager.
		/// </summary>
		public void unregisterAllPlayers()
		{
			Players.Clear();
		}

		/// <summary>
		/// Updates the playermanger and all managed players.
		/// </summary>
		/// <param name="gameTime"> The time since the last update call. </param>
		public virtual void update(GameTime gameTime)
		{
			foreach(Player player in Players)
			{
				player.PlayerAgent.update(gameTime);
			}
		}

		/// <summary>
		/// Draws the managed players.
		/// </summary>
		/// <param name="gameTime"> The time since the last update call. </param>
		public virtual void draw(GameTime gameTime)
		{
			foreach(Player player in Players)
			{
				player.PlayerAgent.draw(gameTime);
			}
		}

		/// <summary>
		/// Gets all player agents from the managed players.
		/// </summary>
		/// <returns> A list of all agents of the managed players. </returns>
		public List<Agent> getAllAgents()
		{
			List<Agent> agents = new List<Agent>();

			foreach(Player player in Players)
			{
				agents.Add(player.PlayerAgent);
			}

			return agents;
		}

		/// <summary>
		/// Gets the agent of the player at the given position in the list.
		/// </summary>
		/// <param name="playerIndex"> The position of the player in the list. </param>
		/// <returns> The agent of the player. </returns>
		public Agent getAgentOfPlayer(int playerIndex)
		{
			return getAgentOfPlayer(playerIndex, true);
		}

		public Agent getAgentOfPlayer(int playerIndex, bool local)
		{
			return Players.ElementAt(playerIndex).PlayerAgent;
		}

		public virtual void onExit(GameTime gameTime)
		{ }

		public void playerGotStuck()
		{

		}

	}
}
