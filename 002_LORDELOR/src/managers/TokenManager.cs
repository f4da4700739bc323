namespace LORDELOR.managers
{
	/// <summary>
	/// The token manager slot of <see cref="Manager2D"/>. Neither the engine nor the game calls into it, so it has no members yet.
	/// </summary>
	public class TokenManager
	{
	}
}
