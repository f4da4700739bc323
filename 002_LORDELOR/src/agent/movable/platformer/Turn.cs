/*
 * Flips the facing direction of a linked Move component and, if asked, sets the holder's sprite
 * effect at once. The sprite effect set here uses the default mapping and ignores Move's
 * flippedHorizontalSpriteEffects; Move's next update resets the effect from the new facing anyway.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.movable.platformer
{
    public class Turn : MovableComponent
    {
        private Move moving;

        public Turn(Movable holder, Move moving) 
            : base(holder)
        {
            this.moving = moving;
        }

        public void turn()
        {
            turn(true);
        }

        public void turn(bool flipSpriteHorizontal)
        {
            if (moving.FacingDirection == UtilFlags.LeftOrRight.Left)
            {
                moving.FacingDirection = UtilFlags.LeftOrRight.Right;
                if (flipSpriteHorizontal)
                {
                    holder.Parent.VisualPart.UsedSpriteEffect = SpriteEffects.None;
                }
                
            }
            else
            {
                moving.FacingDirection = UtilFlags.LeftOrRight.Left;
                if (flipSpriteHorizontal)
                {
                    holder.Parent.VisualPart.UsedSpriteEffect = SpriteEffects.FlipHorizontally;
                }
            }
        }

        public override MovableComponent clone()
        {
            // The clone holds a cloned Move, not the Move this Turn controls.
            return new Turn(holder, (Move)moving.clone());
        }
    }
}
