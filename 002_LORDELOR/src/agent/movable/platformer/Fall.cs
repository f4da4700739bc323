/*
 * Adds downward movement while the CollisionState reports no bottom contact. The fall speed comes
 * from a Dynamic that advances while falling and is reset whenever the parent is grounded. It also
 * flags IsLanding for the single update in which falling turns into standing, which Jump reads to
 * reset its jump count.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers;
using LORDELOR.common;
using LORDELOR.agent.collision;

namespace LORDELOR.agent.movable.platformer
{
    public class Fall : MovableComponent
    {
        private bool isFalling;

        // Used for Landing detection
        private bool lastIsFalling;
        private bool isLanding;

        public bool IsFalling
        {
            get { return isFalling; }
        }

        public bool IsLanding
        {
            get { return isLanding; }
        }

        public Dynamic FallingSpeed;

        private CollisionState currentCollisionState;

        public Fall(Movable holder, CollisionState collisionState, Dynamic speed)
            : base(holder)
        {
            currentCollisionState = collisionState;
            isFalling = false;

            lastIsFalling = false;
            isLanding = false;

            FallingSpeed = speed;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            isFalling = !currentCollisionState.CollidedBottom;

            // ! binds tighter than == and == tighter than &&, so this reads as "not falling now
            // and was falling on the last update". That makes it true on exactly one update per
            // landing.
            isLanding = !isFalling && !isFalling == lastIsFalling;
            lastIsFalling = isFalling;

            if (isFalling)
            {
                // The current speed is applied before the Dynamic advances, so the first falling
                // update uses the curve's starting value.
                holder.NextTranslation = holder.NextTranslation + new Vector2(0, FallingSpeed.Current);
                FallingSpeed.update(gameTime);
            }
            else
            {
                stopFalling();
            }
        }
        
        /// <summary>
        /// startFalling and stopFalling both restart the speed curve; Jump calls them when a jump
        /// ends or begins.
        /// </summary>
        public void startFalling()
        {
            isFalling = true;
            FallingSpeed.reset();
        }

        public void stopFalling()
        {
            isFalling = false;
            FallingSpeed.reset();
        }

        public override MovableComponent clone()
        {
            // The clone shares the CollisionState but gets its own copy of the speed curve.
            return new Fall(holder, currentCollisionState, FallingSpeed.clone());
        }
    }
}
