using System.Diagnostics;

using Microsoft.Xna.Framework;

using LORDELOR.managers;

namespace BrushwoodBuddies.lib.managers
{
	/// <summary>
	/// Manages debugging behaviour.
	/// </summary>
	public class DebugManagerImpl : LORDELOR.managers.DebugManager
	{
		//-------------FIELDS----------

		/// <summary>
		/// defines if foreground is drawn
		/// </summary>
		public bool isHidingForegroundTiles;
		
		/// <summary>
		/// defines if background is drawn
		/// </summary>
		public bool IsHidingBackgroundTiles;

		/// <summary>
		/// defines if Creatures are drawn
		/// </summary>
		public bool IsHidingCreatures;

		/// <summary>
		/// defines if interface is drawn
		/// </summary>
		public bool IsHidingInterface;


		public DebugManagerImpl()
			: base()
		{}
		
		
		/// <summary>
		/// Set the debug manager to default values.
		/// </summary>
		override public void initialize()
		{
			//intialize the class
			base.initialize();

			WriteCrashLog = true;

			ShowCollisionInformation = false;
			ShowDebugText = false;
		}


		/// <summary>
		/// updates the debug manager, take input actions and execute them.
		/// </summary>
		/// <param name="gameTime">the time gone by</param>
		override public void update(GameTime gameTime)
		{
			//call the parent method
			base.update(gameTime);

			if (M.Input.isActive(ActionName.Debug))
			{
				//execute debug stuff
				debug();
			}
		}
		
		/// <summary>
		/// may do different stuff.
		/// </summary>
		private void debug()
		{

		}


		/// <summary>
		/// draws the debug stuff.
		/// </summary>
		/// <param name="gameTime">the time gone by</param>
		override public void draw(GameTime gameTime)
		{
			//call the parent method
			base.draw(gameTime);
		}


		/// <summary>
		/// dummy method, doing nothing
		/// </summary>
		/// <param name="obj">doing nothing with this</param>
		public void dummy(object obj = null)
		{
			//do nothing
		}
	}
}
