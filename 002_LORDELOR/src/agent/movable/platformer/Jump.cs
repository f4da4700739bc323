/*
 * Adds upward movement while a jump is active, scaled by the intensity of that jump and shaped by
 * the JumpingSpeed Dynamic. Starting a jump stops the linked Fall; when the curve ends, the jump
 * stops and hands over to Fall.startFalling. JumpCounter limits repeated jumps in the air and is
 * cleared when Fall reports a landing.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.movable.platformer
{
    public class Jump : MovableComponent
    {
        protected bool isJumping;

        public Dynamic JumpingSpeed;
        public float JumpIntensity;
        protected float currentJumpIntensity;

        public int JumpCounter;
        public int JumpCountMax;

        protected Fall falling;

        public bool IsJumping
        {
            get { return isJumping; }
        }

        public Jump(Movable holder, Fall falling, 
                    Dynamic speed, float jumpIntensity, 
                    int maxJumpCount)
            : base(holder)
        {
            this.falling = falling;
            this.JumpIntensity = jumpIntensity;
            isJumping = false;

            JumpingSpeed = speed;
            currentJumpIntensity = jumpIntensity;

            JumpCounter = 0;
            JumpCountMax = maxJumpCount;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (isJumping)
            {
                JumpingSpeed.update(gameTime);
                // Negative Y moves upward. Unlike Fall, the curve advances before its value is
                // applied.
                holder.NextTranslation = holder.NextTranslation + new Vector2(0, -JumpingSpeed.Current * currentJumpIntensity);

                if (JumpingSpeed.IsEnded)
                {
                    JumpingSpeed.reset();
                    isJumping = false;

                    falling.startFalling();
                }
            }

            // This relies on the IsLanding value from the Fall's most recent update.
            if (falling.IsLanding)
            {
                isJumping = false;
                JumpCounter = 0;
            }
        }

        public virtual void jump()
        {
            jump(JumpIntensity);
        }

        public virtual void jump(float intensity)
        {
            // JumpCountMax = 0 means unlimited jumps, and the counter then never increases. With a
            // max of 2, two jumps are allowed before landing and a third is ignored.
            if (JumpCountMax == 0 || (JumpCounter < JumpCountMax))
            {
                currentJumpIntensity = intensity;

                if (JumpCountMax > 0)
                {
                    JumpCounter++;
                }
                isJumping = true;
                JumpingSpeed.reset(true);

                falling.stopFalling();
            }
        }

        public override MovableComponent clone()
        {
            // The clone receives a new Fall from falling.clone(), not the Fall instance this Jump
            // uses.
            return new Jump(holder, (Fall) falling.clone(), JumpingSpeed.clone(), JumpIntensity, JumpCountMax);
        }
    }
}
