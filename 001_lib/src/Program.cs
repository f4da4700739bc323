namespace BrushwoodBuddies
{
	/// <summary>
	/// Entry point of the application.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		/// <param name="args">command line arguments</param>
		private static void Main(string[] args)
		{
			// Run blocks until the game exits; using then disposes the game.
			using (Game1 game = new Game1())
			{
				game.Run();
			}
		}
	}
}
