/*
 * Draws the holder's silhouette texture over the sprite in a tint color. There are three setups: a
 * constant tint with no timing, a tint whose alpha follows the Tinting Dynamic, or a tint whose
 * counter restarts itself via reset after tintDuration milliseconds. The timing runs only while
 * Show is set, but draw checks only HasSilhouette.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.visual
{
    public class VisualTintEffect : VisualEffect
    {
        private Color tintColor;

        public Dynamic Tinting;
        private int tintDuration;

        private int tintDurationCounter;

        /// <summary>
        /// This is false only for the constant-tint constructor, and in that case update does
        /// nothing.
        /// </summary>
        private bool useTinting;

        public VisualTintEffect(Color tintColor)
        {
            init(false, null, 0, tintColor);
        }

        public VisualTintEffect(Dynamic tinting, Color tintColor)
        {
            init(true, tinting, 0, tintColor);
        }

        public VisualTintEffect(int tintDuration, Color tintColor)
        {
            init(true, null, tintDuration, tintColor);
        }

        private void init(bool useTinting, Dynamic tinting, int tintDuration, Color tintColor)
        {
            this.useTinting = useTinting;

            Tinting = tinting;

            this.tintDuration = tintDuration;
            this.tintColor = tintColor;

            tintDurationCounter = 0;
        }

        public override void reset()
        {
            base.reset();
            if (Tinting != null)
            {
                Tinting.reset(true);
            }
            tintDurationCounter = 0;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (Show && useTinting)
            {
                if (Tinting != null)
                {
                    // The curve advances but is not checked for its end here, so this mode never
                    // calls reset on its own.
                    Tinting.update(gameTime);
                }
                else
                {
                    // For example, with a duration of 300 at 16 ms frames, the 19th update reaches
                    // 304 and calls reset.
                    tintDurationCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (tintDurationCounter >= tintDuration)
                    {
                        reset();
                    }
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            // Show is not checked here, so the tint is drawn whenever the holder has a silhouette.
            if (holder.HasSilhouette)
            {
                Color currColor = tintColor;
                if (Tinting != null)
                {
                    // The base alpha is multiplied by the current curve value; the RGB channels
                    // stay as they are.
                    currColor = new Color((int)currColor.R,
                                          (int)currColor.G,
                                          (int)currColor.B,
                                          (int)((float)currColor.A * Tinting.Current));
                }

                Manager2D.DrawManager.draw(
                    holder.SilhouetteTexture,
                    holder.DrawPosition + Offset,
                    holder.Source,
                    currColor,
                    holder.Rotation,
                    holder.Origin,
                    holder.Scale,
                    holder.UsedSpriteEffect,
                    holder.Layer
                );
            }
        }

        public override VisualEffect clone()
        {
            // The duration constructor sets useTinting to true, so the original's value is copied
            // back afterward. This keeps a constant-tint clone static.
            VisualTintEffect clone = new VisualTintEffect(
                tintDuration,
                new Color((int)tintColor.R,
                          (int)tintColor.G,
                          (int)tintColor.B,
                          (int)tintColor.A)
            );

            clone.tintDurationCounter = tintDurationCounter;
            clone.useTinting = useTinting;

            if (Tinting != null)
            {
                clone.Tinting = Tinting.clone();
            }

            return clone;
        }
    }
}
