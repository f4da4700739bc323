/*
 * Adds horizontal and downward movement to the holder's NextTranslation and tracks which way the
 * character faces. moveHorizontally sums the horizontal input in stackHorizontalMove until the
 * next update, and derives FacingDirection and MovingState from that running sum. update clears
 * the sum and then sets the sprite flip to match FacingDirection. Callers should add input between
 * updates, because update throws the sum away.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.movable.platformer
{
    public class Move : MovableComponent
    {
        public enum State { None, Left, Right };

        public State MovingState;
        private bool isMovingDown;

        /// <summary>
        /// Public because Turn writes it directly; the next update turns it into a sprite flip.
        /// </summary>
        public UtilFlags.LeftOrRight FacingDirection;

        public float Speed;
        public float DownSpeed;

        /// <summary>
        /// This is the net horizontal movement requested since the last update, so opposite inputs
        /// in one frame cancel out.
        /// </summary>
        private float stackHorizontalMove;

        /// <summary>
        /// When true, the sprite art is treated as facing left, which swaps the flip mapping in
        /// updateVisuals.
        /// </summary>
        private bool flippedHorizontalSpriteEffects;

        public bool IsMovingDown
        {
            get { return isMovingDown; }
        }

        public bool FlippedHorizontalSpriteEffects
        {
            get { return flippedHorizontalSpriteEffects; }
        }

        public Move(Movable holder, float speed, float downSpeed)
            : base(holder)
        {
            init(speed, downSpeed, false);
        }

        public Move(Movable holder, float speed, float downSpeed, bool flippedHorizontalSpriteEffects)
            : base(holder)
        {
            init(speed, downSpeed, flippedHorizontalSpriteEffects);
        }

        private void init(float speed, float downSpeed, bool flippedHorizontalSpriteEffects)
        {
            Speed = speed;
            DownSpeed = downSpeed;

            FacingDirection = UtilFlags.LeftOrRight.Left;
            MovingState = State.None;
            isMovingDown = false;

            stackHorizontalMove = 0f;

            this.flippedHorizontalSpriteEffects = flippedHorizontalSpriteEffects;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // MovingState and isMovingDown are not reset here; they keep their last values until
            // the next move call.
            stackHorizontalMove = 0;
            updateVisuals();
        }

        public void moveDown(float intensity)
        {
            // Negative intensity is clamped to zero, so moveDown never moves upward, and
            // isMovingDown is false for zero or negative input.
            float added = Math.Max(0, DownSpeed * intensity);
            holder.NextTranslation = 
                holder.NextTranslation + new Vector2(0, added);

            isMovingDown = added > 0;
        }

        public void moveHorizontally(float intensity)
        {
            float add = Speed * intensity;
            holder.NextTranslation = 
                holder.NextTranslation + new Vector2(add, 0);

            stackHorizontalMove += add; 
            // A net of exactly zero faces Right. For example, moveHorizontally(1) then
            // moveHorizontally(-1) in the same frame gives Right with State.None.
            FacingDirection = stackHorizontalMove >= 0 ? UtilFlags.LeftOrRight.Right : UtilFlags.LeftOrRight.Left;
            
            if (stackHorizontalMove > 0)
                MovingState = State.Right;
            else if (stackHorizontalMove < 0)
                MovingState = State.Left;
            else
                MovingState = State.None;
        }

        private void updateVisuals()
        {
            // With the default mapping, Right draws unflipped and Left draws flipped; the flag
            // reverses both.
            if (FacingDirection == UtilFlags.LeftOrRight.Right)
            {
                holder.Parent.VisualPart.UsedSpriteEffect = flippedHorizontalSpriteEffects ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            }
            else
            {
                holder.Parent.VisualPart.UsedSpriteEffect = flippedHorizontalSpriteEffects ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            }
        }

        public void moveForwards()
        {
            moveForwards(1f);
        }

        /// <summary>
        /// The sign of the input follows the facing, so a positive intensity always moves the way
        /// the character faces.
        /// </summary>
        public void moveForwards(float intensity)
        {
            if (FacingDirection == UtilFlags.LeftOrRight.Left)
                moveHorizontally(-intensity);
            else
                moveHorizontally(intensity);
        }

        public override MovableComponent clone()
        {
            // The clone starts fresh, facing Left with no stacked movement.
            return new Move(holder, Speed, DownSpeed, flippedHorizontalSpriteEffects);
        }
    }
}
