namespace BrushwoodBuddies.lib.managers.map
{
    using System.Collections.Generic;
    using System.Linq;
    using BrushwoodBuddies.lib.agent.board;
    using BrushwoodBuddies.lib.agent.tiles;
    using BrushwoodBuddies.lib.agent.tiles.decorations;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// BoardManager provides the board, its tiles and the decorations around them.
    /// </summary>
    public class BoardManager
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// The agent wrapping the states and views out of contents loader.
        /// </summary>
        public AgentBoard Board;

        /// <summary>
        /// Provides the grid of tiles the game of Brushwood Buddies is played on.
        /// </summary>
        public TileManager Tiles;

        /// <summary>
        /// All decorations on top of the tile grid.
        /// </summary>
        public List<AgentTileDecoration> ObjectDecorations;

        /// <summary>
        /// All decorations below the tile grid.
        /// </summary>
        public List<AgentTileDecoration> FloorDecorations;

        /// <summary>
        /// The creature entry point.
        /// </summary>
        public Vector2 CreatureEntryPoint
        {
            get { return Tiles.Tiles.First().BodilyPart.Center + M.Params.CreatureEntryPointOffset; }
        }

        /// <summary>
        /// The creature exit point.
        /// </summary>
        public Vector2 CreatureExitPoint
        {
            get { return Tiles.Tiles.Last().BodilyPart.Center + M.Params.CreatureExitPointOffset; }
        }

        #endregion
        #region Methods ––––––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public BoardManager()
        {
            Board = new AgentBoard();
            Tiles = new TileManager();
            ObjectDecorations = new List<AgentTileDecoration>();
            FloorDecorations = new List<AgentTileDecoration>();
        }

        public void update(GameTime gameTime)
        {
            Board.update(gameTime);
            Tiles.update(gameTime);
            foreach (var deco in ObjectDecorations)
            {
                deco.update(gameTime);
            }
            foreach (var deco in FloorDecorations)
            {
                deco.update(gameTime);
            }
        }

        public void draw(GameTime gameTime)
        {
            Board.draw(gameTime);
            Tiles.draw(gameTime);
        }


        /// <summary>
        /// Resets the state of the board manager and its agents.
        /// </summary>
        public void notifyBoardCreation()
        {
            Board.reset();
            Tiles.reset(Board);
            resetDecorations();
        }

        /// <summary>
        /// Create decorations outside the game field.
        /// </summary>
        public void resetDecorations()
        {
            M.Map.setDecorationColorWeight();
            ObjectDecorations.Clear();
            FloorDecorations.Clear();

            Board.Log.setPosition();

            // object decorations
            int highestDecoCount = UtilMath.roundAndForce(M.Screen.RealScreenSize.X * M.Screen.RealScreenSize.Y * M.Params.ObjectDecorationDensity.sampleFloat(), 0, 1000);
            for (var i = 0; i < highestDecoCount; i++) 
            {
                var tile = M.Game.Tiles.DecoObjectEnvironmentSets[M.Game.State.Board.EnvironmentTypeIndex].sampleSource();

                var position = M.Screen.sampleRandomScreenPosition(new Vector2(0, 200));
                var topLeft = new Vector2(position.X - tile.Width / 2f, position.Y - tile.Height);
                var topRight = new Vector2(position.X + tile.Width / 2f, position.Y - tile.Height);
                var bottomLeft = new Vector2(position.X - tile.Width / 2f, position.Y);
                var bottomRight = new Vector2(position.X + tile.Width / 2f, position.Y);

                // Allow if not inside a border zone
                if (!isInProtectedZone(topLeft, M.Params.ObjectDecorationToTileZone) &&
                    !isInProtectedZone(topRight, M.Params.ObjectDecorationToTileZone) &&
                    !isInProtectedZone(bottomLeft, M.Params.ObjectDecorationToTileZone) &&
                    !isInProtectedZone(bottomRight, M.Params.ObjectDecorationToTileZone))
                {
                    ObjectDecorations.Add(new AgentTileDecoration(true, position, tile));
                }
            }

            // floor objects
            var floorDecoCount = UtilMath.roundAndForce(M.Screen.RealScreenSize.X * M.Screen.RealScreenSize.Y * M.Params.FloorDecorationDensity.sampleFloat(), 0, 1000);
            for (var i = 0; i < floorDecoCount; i++) 
            {
                var tile = M.Game.Tiles.DecoFloorEnvironmentSets[M.Game.State.Board.EnvironmentTypeIndex].sampleSource();
                
                var position = M.Screen.sampleRandomScreenPosition(new Vector2(0, 200));
                var topLeft = new Vector2(position.X - tile.Width / 2f, position.Y - tile.Height);
                var topRight = new Vector2(position.X + tile.Width / 2f, position.Y - tile.Height);
                var bottomLeft = new Vector2(position.X - tile.Width / 2f, position.Y);
                var bottomRight = new Vector2(position.X + tile.Width / 2f, position.Y);

                // Allow if not inside a border zone
                if (!isInProtectedZone(topLeft, M.Params.FloorDecorationToTileZone) &&
                    !isInProtectedZone(topRight, M.Params.FloorDecorationToTileZone) &&
                    !isInProtectedZone(bottomLeft, M.Params.FloorDecorationToTileZone) &&
                    !isInProtectedZone(bottomRight, M.Params.FloorDecorationToTileZone))
                {
                    FloorDecorations.Add(new AgentTileDecoration(false, position, tile));
                }
            }
        }

        /// <summary>
        /// Determines if a position is in a protected zone (cannot draw object or deco here).
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <param name="range">The distance range.</param>
        /// <returns>True if inside the zone, false otherwise.</returns>
        private bool isInProtectedZone(Vector2 pos, float range)
        {
            var nearest = float.MaxValue;

            // 1. All loaded tiles need to be checked
            foreach (var tile in Tiles.Tiles)
            {
                tile.Log.setPosition();
                var relDistance = (tile.BodilyPart.Center + new Vector2(0, M.Params.TileZoneOffsetY) - pos).Length();
                if (relDistance < nearest)
                {
                    nearest = relDistance;
                }  
            }

            // 2. Special rule: Forbid decoration on travel tile
            if (M.Game.State.Scenario.TypeIndex == (int)game.ScenarioHandler.ScenarioType.Campaign1 && M.Game.State.BoardIndex == 45)
            {
                var relDistance = (Tiles.TravelTile.BodilyPart.Center + new Vector2(200f, 50f) - pos).Length(); //Magic numbers are displacement for position (due to tile origin)
                if (relDistance < nearest)
                {
                    nearest = relDistance;
                }
            }

            return nearest < range;
        }

        #endregion
    }
}
