/*
 * Steers an item toward the travel tile bubble while the board is in travelling mode and this
 * item's type is the board's travel item. Each update moves the item a capped step toward the
 * bubble's drawn position, slowing down within 200 pixels. On arrival it emits a burst and a sound
 * once, except in the main menu. It then sets BlockTravelMode, which VisualItem uses to stop
 * drawing the item, and blocks the board's travel bubble. Leaving travel movement resets both
 * Target and BlockTravelMode.
 */
using LORDELOR.agent;
using BrushwoodBuddies.lib.managers;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.items
{
    public class MovableItem : Movable
    {
        /// <summary>
        /// Set once the item has reached the bubble, so the arrival effects are not repeated.
        /// </summary>
        public bool BlockTravelMode;
        public Vector2 Target;

        #region derived properties

        public AgentItem P
        {
            get { return (AgentItem)Parent; }
        }

        public bool IsInTravelMovement
        {
            get
            {
                return IsInTravelingMode && IsTravelItem;
            }
        }

        public bool IsInTravelingMode
        {
            get
            {
                return M.Game.State.Board.IsInTravelingMode;
            }
        }

        public bool IsTravelItem
        {
            get
            {
                // Compares the item type on this item's tile with the board's travel item type.
                return P.Log.TileReference.Reference.ItemTypeIndex == M.Game.State.Board.TravelItem;
            }
        }

        #endregion

        #region lifecycle methods

        public MovableItem()
        {
            Target = Vector2.Zero;
            BlockTravelMode = false;
        }

        #endregion

        #region cycle methods

        protected override void additionalUpdate(GameTime gameTime)
        {
            base.additionalUpdate(gameTime);

            if (IsInTravelMovement && M.Gui.TravelTileBubble != null)
            {
                // The bubble's drawn position: body center plus visual offset minus origin.
                Target = M.Gui.TravelTileBubble.BodilyPart.Center + M.Gui.TravelTileBubble.VisualPart.Offset - M.Gui.TravelTileBubble.VisualPart.Origin;
                Vector2 distanceToTarget = Target - P.BodilyPart.Center;
                float distanceToTargetLengtht = distanceToTarget.Length();
                float speed = 3f;

                // Within 3 pixels the item counts as arrived and gets no further translation.
                if (distanceToTargetLengtht < speed)
                {
                    if (!BlockTravelMode)
                    {
                        if (M.Game.State.Scenario.TypeIndex != (int)managers.game.ScenarioHandler.ScenarioType.MainMenu)
                        {
                            M.Draw.Particles.getEmitter(ParticleEmitterName.BurstTravelBubble).emitAt(P.BodilyPart.Center);
                            M.Sound.play(SoundName.Burst);
                        }

                        BlockTravelMode = true;
                        M.Game.State.Board.IsTravelBubbleBlocked = true;
                    }
                }
                else
                {
                    distanceToTarget.Normalize();
                    if (distanceToTargetLengtht <= 200)
                    {
                        // Inside 200 pixels the speed scales linearly with distance. At 100 pixels
                        // it is 3 × 100/200 = 1.5 per update.
                        speed *= distanceToTargetLengtht / 200;
                    }

                    // The step is capped by the remaining distance, so the item does not
                    // overshoot.
                    NextTranslation = distanceToTarget * new Vector2(UtilMath.min(speed, distanceToTargetLengtht));
                }
            }
            else
            {
                // Cleared so the next travel starts with the arrival effects armed again.
                Target = Vector2.Zero;
                BlockTravelMode = false;
            }
        }

        #endregion
    }
}
