/*
 * Wraps a game-state Creature as a scene agent whose movable, visual and logical parts are
 * supplied by the caller, and exposes those parts through typed accessors.
 */
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.creatures
{
    public class AgentCreature : Agent
    {
        /// <summary>
        /// The game-state creature. LogicalCreature reads its control flag, heart count and mood
        /// checks from it on every update.
        /// </summary>
        public Creature Reference;

        #region derived properties

        public LogicalCreature Log
        {
            // This is a direct cast, so a logical part of any other type throws
            // InvalidCastException.
            get { return (LogicalCreature)LogicalPart; }
        }

        public MovableCreature Mov
        {
            get { return (MovableCreature)MovablePart; }
        }

        public VisualCreature Vis
        {
            get { return (VisualCreature)VisualPart; }
        }

        #endregion

        /// <summary>
        /// The body starts with position and size zero, and nothing here sizes it. The supplied
        /// parts go straight to the base Agent.
        /// </summary>
        public AgentCreature(
            Creature reference,
            MovableCreature movable,
            VisualCreature visual,
            LogicalCreature logical)
            : base(
            "creature",
            null,
            new Bodily(
                0, 0, 0, 0),
            null,
            movable,
            visual,
            logical
        )
        {
            Reference = reference;
        }

        public override string ToString()
        {
            // Reports only the Y of the bottom center, formatted by UtilFormat.
            return "Creature at " + UtilFormat.toString(BodilyPart.BottomCenter.Y);
        }
    }
}
