namespace BrushwoodBuddies.lib.agent.creatures
{
    using BrushwoodBuddies.lib.managers;
    using LORDELOR;
    using LORDELOR.agent;
    using LORDELOR.agent.visual;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    
    /// <summary>
    /// Base look for creatures. Each update it mirrors the sprite to match horizontal movement and
    /// lowers alpha as the creature moves past the leftmost or rightmost tile. Sad creatures
    /// controlled by the player get a border drawn behind them. Subclasses supply the animation
    /// rows, ordered to match AnimationType.
    /// </summary>
    public class VisualCreature : VisualAnimated
    {
        /// <summary>
        /// Where a speech bubble sits relative to the creature. Subclasses set it.
        /// </summary>
        public Vector2 BubbleOffset;
        /// <summary>
        /// MovableCreature scales walk frame lengths with this: 0 gives no speed-up, and 1 gives
        /// frames of near-zero length at max speed.
        /// </summary>
        public float AnimationSpeedTuningFactor;

        public new AgentCreature P
        {
            get
            {
                // `as` gives null for other parent types, which update and doDraw check for.
                return (Parent as AgentCreature);
            }
        }

        public bool IsShowingBorder
        {
            get
            {
                return (P.Reference.IsSad && P.Reference.IsControlledByPlayer);
            }
        }

        public VisualCreature(Row[] rows) : base(rows, new BasicProperties(TextureName.Creatures, 2))
        {
            BubbleOffset = Vector2.Zero;
            AnimationSpeedTuningFactor = 1f;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (P != null)
            {
                // check movement
                if (P.Mov != null)
                {
                    // A 1 px threshold stops jitter from flipping the sprite. Each branch flips
                    // only when the current sprite effect disagrees.
                    if (P.Mov.NextTranslation.X <= -1f && UsedSpriteEffect == SpriteEffects.None)
                        faceLeft(false, true);
                    else if (P.Mov.NextTranslation.X >= 1f && UsedSpriteEffect == SpriteEffects.FlipHorizontally)
                        faceLeft(false, false);
                }

                // fade out at edges
                float distanceLeft = M.Map.Board.Tiles.getLeftMostX() - P.BodilyPart.Center.X;
                // Each distance is positive only outside the tile span. The larger one is clamped
                // to 0..CreatureFadeOutDistance, so alpha runs from 1 down to 0. For example, 40
                // px beyond the left edge with a fade distance of 100 gives alpha 0.6.
                float distanceRight = P.BodilyPart.Center.X - M.Map.Board.Tiles.getRightMostX();
                float distanceToEdge = UtilMath.force(UtilMath.max(distanceLeft, distanceRight), 0f, M.Params.CreatureFadeOutDistance);
                TextureColor = Util.setAlpha(TextureColor, 1f - (distanceToEdge / M.Params.CreatureFadeOutDistance));
            }
        }

        /// <summary>
        /// The dummy branch below is reached only when creatures are hidden for debugging or there
        /// is no AgentCreature parent.
        /// </summary>
        public override void doDraw(GameTime gameTime)
        {
            // normal creatures are drawn as usual
            if (!M.Debug.IsHidingCreatures && P != null)
            {
                // draw border if necessary
                if (IsShowingBorder)
                {
                    drawBorder();
                }

                base.doDraw(gameTime);
                return;
            }

            // dummy creatures are always drawn
            if (Parent is AgentCreatureDummy)
            {
                base.doDraw(gameTime);
                return;
            }
        }

        private void drawBorder()
        {
            // The border takes the sprite's current alpha, so it fades out at the edges together
            // with the creature.
            M.Draw.drawBorder9(3f, TextureId, P.BodilyPart.Position + Offset, Source, Util.setAlpha(M.Params.SadColor, (int)TextureColor.A), Rotation, Origin, Scale, UsedSpriteEffect, Layer);
        }
        
        /// <summary>
        /// Values are used as row indices, so row order in subclasses must follow this order.
        /// </summary>
        public enum AnimationType
        {
            StandHappy,
            StandSad,
            WalkHappy,
            WalkSad,
            Cheering
        }
    }
}
