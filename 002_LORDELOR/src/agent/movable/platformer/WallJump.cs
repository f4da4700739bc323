/*
 * Extends Jump so that jumping while touching a wall also pushes the character away from that
 * wall. The push lasts walljumpDuration milliseconds or until bottom contact, and loses 2 pixels
 * per update. Wall contact also clears JumpCounter, so the jump limit never blocks a wall jump.
 * The direction and reset rules are read from the shared CollisionState.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

using LORDELOR.managers;
using LORDELOR.common;
using LORDELOR.agent.collision;

namespace LORDELOR.agent.movable.platformer
{
    public class WallJump : Jump
    {
        private bool walljumping;

        private int walljumpCountdown;
        /// <summary>
        /// Measured in milliseconds, because the countdown is reduced by the elapsed milliseconds.
        /// </summary>
        private int walljumpDuration;

        private float walljumpSpeedX;
        private float currentWalljumpX;
        private UtilFlags.LeftOrRight walljumpDirection;


        public bool Walljumping
        {
            get { return walljumping; }
        }

        // Getter

        public int WalljumpDuration
        {
            get { return walljumpDuration; }
        }

        public float WalljumpSpeedX
        {
            get { return walljumpSpeedX; }
        }

        public UtilFlags.LeftOrRight WalljumpDirection
        {
            get { return walljumpDirection; }
        }

        private CollisionState currentCollisionState;

        public WallJump(Movable holder, Fall falling,
                        Dynamic speed, float jumpIntensity,
                        int maxJumpCount,
                        CollisionState collisionState,
                        int walljumpDuration,
                        float walljumpSpeed)
            : base(holder, falling, speed, jumpIntensity,
                   maxJumpCount)
        {
            walljumping = false;
            walljumpCountdown = 0;
            this.walljumpDuration = walljumpDuration;

            currentWalljumpX = 0;
            walljumpSpeedX = walljumpSpeed;

            walljumpDirection = UtilFlags.LeftOrRight.Right;

            currentCollisionState = collisionState;
        }

        public override void update(GameTime gameTime)
        {
            // Kontrolliert in welche Richtung gesprungen wird

            if (currentCollisionState.CollidedLeftOrRight)
            {
                // Touching a wall on the right pushes left, and touching on the left pushes right.
                // Without side contact, the last direction is kept.
                walljumpDirection =
                    currentCollisionState.CollidedRight
                        ? UtilFlags.LeftOrRight.Left
                        : UtilFlags.LeftOrRight.Right;
            }

            // Wenn der Char aufkommt resetten
            if (currentCollisionState.CollidedBottom)
            {
                walljumping = false;
                walljumpCountdown = 0;
                currentWalljumpX = 0;
            }

            // Walljumping simuliert einen anhaltenden Sprung
            if (walljumpCountdown > 0)
            {
                // A countdown of 0 ends the wall jump on the first update, because this else
                // branch clears it.
                walljumpCountdown -= (int) gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                walljumping = false;
                walljumpCountdown = 0;
                currentWalljumpX = 0;
            }

            if (Walljumping)
            {
                // This replaces the horizontal component instead of adding to it, so horizontal
                // input from Move is overridden while wall jumping. With walljumpSpeed = 10, the
                // pushes are 10, 8, 6, 4, 2 and 0 on later updates.
                holder.NextTranslation = new Vector2(
                    (walljumpDirection == UtilFlags.LeftOrRight.Right ? 1 : -1) * currentWalljumpX,
                    holder.NextTranslation.Y);

                currentWalljumpX = (float) Math.Max(currentWalljumpX - 2f, 0);
            }

            // Jump's vertical movement is added after the horizontal push has been set.
            base.update(gameTime);
        }

        public override void jump(float intensity)
        {
            if (currentCollisionState.CollidedLeftOrRight)
            {
                walljumping = true;
                walljumpCountdown = walljumpDuration;
                currentWalljumpX = walljumpSpeedX;
                // The counter is cleared before base.jump, which then counts this wall jump as 1.
                JumpCounter = 0;
            }
            
            base.jump(intensity);
        }

        public override MovableComponent clone()
        {
            // The clone gets a cloned Fall and speed curve but shares the CollisionState.
            return new WallJump(holder,
                                (Fall) falling.clone(),
                                JumpingSpeed.clone(),
                                JumpIntensity,
                                JumpCountMax,
                                currentCollisionState,
                                WalljumpDuration,
                                WalljumpSpeedX);
        }
    }
}
