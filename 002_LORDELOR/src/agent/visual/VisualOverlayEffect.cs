/*
 * Draws a colored rectangle over the holder's body by stretching one texel of a pixel texture. It
 * has three modes: Switch shows while Show is set, Duration restarts itself via reset after a
 * number of milliseconds, and Interpolation multiplies alpha by a Dynamic and calls reset when the
 * curve ends. grow pushes each edge of the rectangle outward, or inward when negative.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers;
using LORDELOR.common;

namespace LORDELOR.agent.visual
{
    public class VisualOverlayEffect : VisualEffect
    {
        private enum Type
        {
            Switch, Duration, Interpolation
        }

        private Type type;
        private Color tintColor;
        private int duration;

        private Dynamic interpolation;

        private Texture2D pixel;

        /// <summary>
        /// In draw, A is the top edge, B the right, C the bottom and D the left: the position
        /// shifts by (-D, -A) and the size grows by (D + B, A + C).
        /// </summary>
        private Point4 grow;
        private int durationCounter;

        private VisualOverlayEffect()
        {

        }

        public VisualOverlayEffect(Texture2D whitePixel,
                                   Color color,
                                   Point4 grow)
        {
            this.type = Type.Switch;
            
            this.pixel = whitePixel;

            tintColor = color;

            // A null grow becomes zero on every side, which covers the body exactly.
            if (grow == null)
            {
                grow = new Point4(0, 0, 0, 0);
            }
            this.grow = grow;
        }

        public VisualOverlayEffect(Texture2D whitePixel,
                                   int duration,
                                   Color color,
                                   Point4 grow)
        {
            this.type = Type.Duration;
            
            this.pixel = whitePixel;

            this.duration = duration;
            durationCounter = duration;

            tintColor = color;

            if (grow == null)
            {
                grow = new Point4(0, 0, 0, 0);
            }
            this.grow = grow;
        }

        public VisualOverlayEffect(Texture2D whitePixel,
                                   Dynamic interpolation,
                                   Color color,
                                   Point4 grow)
        {
            this.type = Type.Interpolation;
            
            this.pixel = whitePixel;

            this.interpolation = interpolation;

            tintColor = color;

            if (grow == null)
            {
                grow = new Point4(0, 0, 0, 0);
            }
            this.grow = grow;
        }

        public override void reset()
        {
            base.reset();

            // The counter is reset in every mode; only the Duration mode reads it.
            durationCounter = duration;
            if (type == Type.Interpolation)
            {
                interpolation.reset(true);
            }
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (Show)
            {
                if (type == Type.Duration)
                {
                    // For example, a 500 ms duration at 16 ms frames reaches zero or below on the
                    // 32nd shown update.
                    durationCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (durationCounter <= 0)
                    {
                        reset();
                    }
                }
                else if (type == Type.Interpolation)
                {
                    interpolation.update(gameTime);
                    if (interpolation.IsEnded)
                    {
                        reset();
                    }
                }
            }
        }

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);
            if (Show)
            {
                Color currColor = tintColor;
                // Only the Interpolation constructor sets interpolation, so this check is in
                // effect a mode check.
                if (interpolation != null)
                {
                    // For example, with alpha 51 (0.2f) and a curve value of 0.5, the drawn alpha
                    // is 25.
                    currColor = new Color((int)currColor.R,
                                          (int)currColor.G,
                                          (int)currColor.B,
                                          (int)((float)currColor.A * interpolation.Current));
                }

                Point pixelSize = holder.Parent.BodilyPart.Size;

                // The seventh argument, body size plus grow, stretches the one-texel source over
                // the target area. With the hover highlight's (-7, -8, -7, -8), the rectangle
                // starts 8 pixels right and 7 pixels down, and is 16 pixels narrower and 14 pixels
                // shorter.
                Manager2D.DrawManager.draw(
                    pixel,
                    holder.DrawPosition + new Vector2(-(float)grow.D, -(float)grow.A),
                    new Rectangle(1, 1, 1, 1),
                    currColor,
                    holder.Rotation,
                    holder.Origin,
                    UtilFormat.pointToVector2(pixelSize) + new Vector2((float)(grow.D + grow.B), (float)(grow.A + grow.C)),
                    holder.UsedSpriteEffect,
                    holder.Layer
                );
            }
        }

        public override VisualEffect clone()
        {
            // The clone copies its progress mid-run through the private constructor, including
            // durationCounter and the state of the cloned curve.
            VisualOverlayEffect clone = new VisualOverlayEffect();

            clone.type = type;
            clone.tintColor = new Color((int)tintColor.R,
                                  (int)tintColor.G,
                                  (int)tintColor.B,
                                  (int)tintColor.A);
            clone.duration = duration;

            if (interpolation != null)
            {
                clone.interpolation = interpolation.clone();
            }

            clone.pixel = pixel;

            clone.grow = new Point4(grow.A, grow.B, grow.C, grow.D);

            clone.durationCounter = durationCounter;

            return clone;
        }
        public static VisualOverlayEffect generateHoverHighlight(Texture2D texture)
        {
            return new VisualOverlayEffect(texture, new Color(1f, 0.4f, 0.4f, 0.15f), new Point4(-7, -8, -7, -8));
        }

        public static VisualOverlayEffect generateClickHighlight(Texture2D texture)
        {
            // The alpha multiplier follows the points 0, 1, 0, so the click flash fades in and
            // out, then the effect calls reset.
            return new VisualOverlayEffect(texture, new Dynamic(Dynamic.Style.Single, new float[] { 0.0f, 1.0f, 0.0f }, new float[] { 0.5f, 0.05f }), new Color(1f, 0.4f, 0.4f, 0.2f), new Point4(-7, -8, -7, -8));
        }
    }
}
