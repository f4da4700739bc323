/*
 * Builds a display-only creature with no movable or logical part. The constructor picks an
 * animated visual by creature type and puts it on the first interface layer. It then gives the
 * zero-sized body the size of one animation frame before initializing the visual.
 */
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.creatures
{
    public class AgentCreatureDummy : Agent
    {
        public CreatureHandler.CreatureType CreatureType;

        public AgentCreatureDummy(
            CreatureHandler.CreatureType creatureType) : base(
            "dummy_creature",
            null,
            new Bodily(
                0, 0, 0, 0),
            null,
            null,
            null,
            null
            )
        {
            CreatureType = creatureType;
            // Ghost is drawn with the digger visual. The cast below requires the visual picked
            // here to be a VisualAnimated.
            switch (CreatureType)
            {
                case CreatureHandler.CreatureType.Woody: VisualPart = new VisualCreatureWoody(); break;
                case CreatureHandler.CreatureType.Turnip: VisualPart = new VisualCreatureTurnip(); break;
                case CreatureHandler.CreatureType.Ghost: VisualPart = new VisualCreatureDigger(); break;
                case CreatureHandler.CreatureType.Witch: VisualPart = new VisualCreatureWitch(); break;
                case CreatureHandler.CreatureType.Machicken: VisualPart = new VisualCreatureMachicken(); break;
            }
            VisualPart.Layer = (int)LayerType.Interface_1;
            VisualPart.Parent = this;
            // The size comes from the first animation row's frame and replaces the 0×0 body given
            // to the base constructor.
            BodilyPart.Size = ((VisualAnimated)VisualPart).Rows[0].FrameSize;
            VisualPart.initialize();
        }
    }
}
