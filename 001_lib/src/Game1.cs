using System;

using Microsoft.Xna.Framework;

using LORDELOR;


namespace BrushwoodBuddies
{
	
	/// <summary>
	/// The main class, handling the GameLoop.
	/// <para>MAIN PROGRAM CLASS</para>
	/// </summary>
	public class Game1 : Game2D
	{
		//----------FIELDS------------
		
		/// <summary>
		/// holds the actual managers.
		/// </summary>
		public static lib.managers.M M;

		
		//-----------constructors---------
		
		/// <summary>
		/// creates instance of this class.
		/// </summary>
		public Game1()
			: base()
		{
			// Called in the constructor, so it runs before Initialize and LoadContent.
			init(this.Content);
		}

		
		//--------METHODS-------------
		
		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// The base call also triggers LoadContent; leaving it out would skip creating the
			// managers that Update and Draw use.
			base.Initialize();
		}

		
		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			#region /* init the StaticClasses */
			
			//init the drawmanager with the device
			LORDELOR.managers.DrawManager.initializeSpriteBatch();

			//create all the managers
			lib.managers.M.createAll();

			//initialize the Manager2D with required managers
			LORDELOR.managers.Manager2D.intialize(
					lib.managers.M.Input,
					lib.managers.M.Map,
					lib.managers.M.Player,
					lib.managers.M.Screen,
					lib.managers.M.Sound,
					lib.managers.M.Game,
					lib.managers.M.Debug,
					lib.managers.M.Gui,
					lib.managers.M.Draw,
					lib.managers.M.Modding,
					lib.managers.M.Steam);
			//preload all content of the actual gamemode
			lib.managers.M.initAll(this);
			#endregion
		}

		
		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{
		}
		

		
		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// probably called 60 times in a second.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			// With the flag set, an exception is written to the crash log and swallowed, so the
			// loop goes on with the next frame; without it, the exception ends Run.
			if (LORDELOR.managers.Manager2D.DebugManager.WriteCrashLog)
			{
				try
				{
					//update all the game logic
					lib.managers.M.update(gameTime);

					// Skipped for this frame when M.update throws.
					base.Update(gameTime);
				}
				catch (Exception e)
				{
					//save debug log to file debugcrashlog.txt in games/savesgames/ directory
					LORDELOR.managers.Manager2D.DebugManager.writeCrashLog(e);
				}
			}
			else
			{
				//update all the game logic
				lib.managers.M.update(gameTime);

				base.Update(gameTime);
			}
		}

		
		
		/// <summary>
		/// This is called when the game should draw itself.
		/// probably called 60 times in a second.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			// Same crash log handling as Update; a throw in M.draw also skips base.Draw for this
			// frame.
			if (LORDELOR.managers.Manager2D.DebugManager.WriteCrashLog)
			{
				try
				{
					//do all the drawandpaint stuff
					lib.managers.M.draw(gameTime);

					base.Draw(gameTime);
				}
				catch (Exception e)
				{
					//save debug log to file debugcrashlog.txt in games/savesgames/ directory
					LORDELOR.managers.Manager2D.DebugManager.writeCrashLog(e);

				}
			}
			else
			{
				//do all the drawandpaint stuff
				lib.managers.M.draw(gameTime);

				base.Draw(gameTime);
			}
		}

		
	
		/// <summary>
		/// Occurs when the game is exiting. Sends a termination event to the game. Sets the 
		///	termination flag.
		/// </summary>
		/// <param name="sender">triggering object</param>
		/// <param name="args">additional args</param>
		protected override void OnExiting(object sender, EventArgs args)
		{
			// Order matters: the save game is written only while Playing, then the profile, then
			// the base exit handling. With crash logging on, a throw in an earlier save skips the
			// later steps.
			if (LORDELOR.managers.Manager2D.DebugManager.WriteCrashLog)
			{
				try
				{
					//if game is on, save playtime
					if (lib.managers.M.Game.Mode == lib.managers.GameStateManagerImpl.GameMode.Playing)
					{
						lib.managers.M.Game.saveSaveGame();
					}

					lib.managers.M.Game.saveProfile();

					// Raises the Exiting event after both saves.
					base.OnExiting(sender, args);
				}
				catch (Exception e)
				{
					//save debug log to file debugcrashlog.txt in games/savesgames/ directory
					LORDELOR.managers.Manager2D.DebugManager.writeCrashLog(e);
				}
			}
			else
			{
				//if game is on, save playtime
				if (lib.managers.M.Game.Mode == lib.managers.GameStateManagerImpl.GameMode.Playing)
				{
					lib.managers.M.Game.saveSaveGame();
				}

				lib.managers.M.Game.saveProfile();

				base.OnExiting(sender, args);
			}
		}






	}
}
