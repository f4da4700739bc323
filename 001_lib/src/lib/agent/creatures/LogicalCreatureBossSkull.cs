namespace BrushwoodBuddies.lib.agent.creatures
{
    using BrushwoodBuddies.lib.agent.tiles;
    using BrushwoodBuddies.lib.managers;
    using BrushwoodBuddies.lib.managers.game;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;
    
    /// <summary>
    /// A BossSkull is a boss monster which, unlike the other monsters, is a very serious and agressive threat.
    /// </summary>
    public class LogicalCreatureBossSkull : LogicalCreature
    {
        /// <summary>
        /// The beam state is read from the shared creature state rather than stored per creature,
        /// so every BossSkull instance sees the same counter and target.
        /// </summary>
        private int beamCounter
        {
            get
            {
                return M.Game.State.Creatures.BeamTimeLeft;
            }
        }

        private int beamTileID
        {
            get
            {
                return M.Game.State.Creatures.BeamTargetID;
            }
        }

        private AgentTile beamTile
        {
            get
            {
                // A negative target ID means there is no beam target, so null is returned before
                // the tile array is indexed.
                if (beamTileID < 0) return null;
                return M.Map.Board.Tiles.Tiles[beamTileID];
            }
        }

        /// <summary>
        /// Constructor. Just initializes some stuff.
        /// </summary>
        public LogicalCreatureBossSkull() : base(CreatureHandler.CreatureType.BossSkull)
        {
            // intentionally left empty
        }

        /// <summary>
        /// Updates the logic.
        /// </summary>
        /// <param name="gameTime">Current XNA GameTime instance.</param>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        /// <summary>
        /// Does the drawing.
        /// </summary>
        /// <param name="gameTime">Current XNA GameTime instance.</param>
        public override void draw(GameTime gameTime)
        {
            // The base drawing runs first, so the beam line is drawn after the creature itself.
            base.draw(gameTime);

            // draw the beam
            if (M.Game.State.Creatures.IsBeamActive && beamTile != null && beamCounter <= 1000)
            {
                UtilDraw.drawLine(P.BodilyPart.Center + M.Params.CreatureBossBeamOffset, beamTile.Log.Item.BodilyPart.Center, new Color(236, 30, 255), 5, 3);
            }
        }
    }
}
