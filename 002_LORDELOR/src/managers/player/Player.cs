using LORDELOR.agent;

namespace LORDELOR.managers.player
{
	/// <summary>
	/// A player: its id and the agent it controls.
	/// </summary>
	public class Player
	{
		// ################################  Fields  ################################
		public int Id;
		public Agent PlayerAgent;


		// ###########################  Public  Methods  ##########################
		/// <summary>
		/// Orders players by their id.
		/// </summary>
		public static int compareByPlayerId(Player a, Player b)
		{
			return a.Id.CompareTo(b.Id);
		}
	}
}
