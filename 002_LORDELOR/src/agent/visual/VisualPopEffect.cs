/*
 * While Show is set, this advances a Dynamic through the scale points 1, maxPopScale, 0.95, 1 and
 * writes the value to the holder as a uniform Scale. When the curve ends, reset restarts it and
 * puts Scale back to one.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.visual
{
    public class VisualPopEffect : VisualEffect
    {
        private Dynamic pop;

        private float maxPopScale;
        public float Current
        {

            get { return pop.Current; }
        }

        public VisualPopEffect(float maxPopScale, float popSpeed)
        {
            this.maxPopScale = maxPopScale;
            pop = new Dynamic(
                Dynamic.Style.Single,
                new float[] { 1f, maxPopScale, 0.95f, 1f },
                popSpeed
            );
        }

        public override void reset()
        {
            base.reset();
            pop.reset(true);
            // The holder may still be unset, so both places that write Scale check for null.
            if (holder != null)
            {
                holder.Scale = Vector2.One;
            }
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (Show)
            {
                pop.update(gameTime);

                if (holder != null)
                {
                    holder.Scale = new Vector2(pop.Current);
                }

                if (pop.IsEnded)
                {
                    reset();
                }
            }
        }

        public override VisualEffect clone()
        {
            // The clone is built with a placeholder speed and then given a copy of the current
            // curve, so its speed and progress match the original.
            return new VisualPopEffect(maxPopScale, 0f)
            {
                pop = pop.clone()
            };
        }

        public static VisualPopEffect generateButtonPop()
        {
            return new VisualPopEffect(1.2f,0.05f);
        }
    }
}
