/*
 * Owns the board, creatures and moving decorations and builds the list that sets their draw order
 * each tick. update refreshes each sub-manager and then rebuilds DrawAgents from scratch, so draw
 * must follow update to show the current scene. setDecorationColorWeight picks a tint for the
 * board's environment that decoration agents can read from DecorationColorWeight.
 */
using System.Collections.Generic;
using LORDELOR.managers;
using BrushwoodBuddies.lib.managers.map;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent;
using BrushwoodBuddies.lib.agent;

namespace BrushwoodBuddies.lib.managers
{
    public class MapManagerImpl : MapManager
    {
        public BoardManager Board;
        public CreatureManager Creatures;
        public MovingDecorationManager MovingDecorations;
        public AgentComparer Comparer;
        /// <summary>
        /// Rebuilt on every update; its order is the order the agents are drawn in.
        /// </summary>
        public List<Agent> DrawAgents;

        /// <summary>
        /// Tint computed once per call to setDecorationColorWeight, not per decoration.
        /// </summary>
        public Color DecorationColorWeight;

        public MapManagerImpl()
        {
        }

        public override void initialize()
        {
            base.initialize();
            Comparer = new AgentComparer();
            Board = new BoardManager();
            Creatures = new CreatureManager();
            MovingDecorations = new MovingDecorationManager();
            DrawAgents = new List<Agent>();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            Board.update(gameTime);
            Creatures.update(gameTime);
            MovingDecorations.update(gameTime);

            // Items on tiles with darkness are left out, while those tiles' decorations are still
            // added.
            DrawAgents.Clear();
            // Add tiles
            foreach(BrushwoodBuddies.lib.agent.tiles.AgentTile tile in Board.Tiles.Tiles)
            {
                // Add decorations
                DrawAgents.AddRange(tile.Vis.Decorations);

                // Add items
                if (!tile.Log.Reference.HasDarkness)
                {
                    DrawAgents.Add((Agent)tile.Log.Item);
                }
            }
            DrawAgents.AddRange(Creatures.Creatures);
            DrawAgents.AddRange(MovingDecorations.Decos);
            DrawAgents.AddRange(Board.ObjectDecorations);
            // Floor decorations are inserted after sorting so they stay at the front and draw
            // beneath everything, whatever the comparer would say.
            DrawAgents.Sort(Comparer);
            DrawAgents.InsertRange(0, Board.FloorDecorations);
        }

        public override void draw(GameTime gameTime, int cameraIndex)
        {
            base.draw(gameTime, cameraIndex);
            Board.draw(gameTime);
            // Draw creatures
            Creatures.draw(gameTime);

            foreach(Agent agent in DrawAgents)
            {
                agent.draw(gameTime);
            }
        }

        public void notifyBoardCreation()
        {
            Board.notifyBoardCreation();
            MovingDecorations.notifyBoardCreation();
        }

        /// <summary>
        /// Chooses two colors for the current environment and blends them with a random factor. An
        /// environment with no case keeps white for both, and the trailer forest uses the same
        /// color twice, so neither varies.
        /// </summary>
        public void setDecorationColorWeight()
        {
            Color col = Color.White;
            Color n = Color.White;
            switch (M.Game.State.Board.Environment.EnumType)
            {
                case BrushwoodBuddies.lib.managers.game.TileBoard.EnvironmentType.Forest:
                    if (M.Params.TrailerVersion)
                    {
                        col = new Color(72, 255, 180);
                        n = col;
                    }
                    else
                    {
                        col = new Color(72, 255, 180);
                        n = new Color(72, 255, 89);
                    }
                    break;
                case BrushwoodBuddies.lib.managers.game.TileBoard.EnvironmentType.Steppe:
                    col = new Color(113, 106, 255);
                    n = new Color(106, 255, 236);
                    break;
                case BrushwoodBuddies.lib.managers.game.TileBoard.EnvironmentType.Village:
                    col = new Color(255, 239, 106);
                    n = new Color(255, 106, 106);
                    break;
                case BrushwoodBuddies.lib.managers.game.TileBoard.EnvironmentType.MagicalForest:
                    col = new Color(255, 106, 106);
                    n = new Color(190, 106, 255);
                    break;
                case BrushwoodBuddies.lib.managers.game.TileBoard.EnvironmentType.MageTower:
                    col = new Color(255, 215, 106);
                    n = new Color(155, 106, 255);
                    break;
            }

            // To avoid re-calculating everything for each decoration agent, we pre-calculate the colors with this singleton here
            DecorationColorWeight = LORDELOR.common.Util.interpolateColors(col, n, UtilRandom.randomFloat(1f));
        }

    }
}
