/*
 * Declares an empty public class Global with no members.
 */
namespace BrushwoodBuddies.lib.managers
{

	public class Global
	{
	}

}
