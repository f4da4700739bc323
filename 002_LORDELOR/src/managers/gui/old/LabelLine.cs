/*
 * Draws one line of text over its visual and sets its body to the measured text plus padding on
 * each update, unless ForcedSize is set. update replaces a null text with an empty one, measures
 * it and resizes the body. doDraw draws the base visual and then the text, either centered in the
 * body or starting at the padded top-left.
 */
using System;
using Microsoft.Xna.Framework;
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui.old
{
    public class LabelLine : InterfaceElement
    {
        public Color TextColor;
        /// <summary>
        /// A and C add to the height, B and D to the width; D and A also shift the text away from
        /// the draw position.
        /// </summary>
        public Point4 padding;
        private Vector2 textOrigin;
        public bool CenteredText = false;
        /// <summary>
        /// When true, update leaves BodilyPart.Size as it was set from outside.
        /// </summary>
        public bool ForcedSize = false;

        public LabelLine(  Visual visual, Vector2 center, object fontId, String text, Color textColor, Point4 padding, int layer  )
            : base("labelline", null, new BodilyInterface(center.X, center.Y, 1, 1 ), visual)
        {
            this.TextColor = textColor;
            this.padding = padding;
        }

        /// <summary>
        /// The background is a VisualFill3x3 built from the texture source, and fontId, text and
        /// layer go into its basic properties.
        /// </summary>
        public LabelLine( object textureId, object fontId, Rectangle source, Point squareSize, Vector2 center, String text, Color textColor, Point4 padding, int layer )
            : base("labelline", null, new BodilyInterface(center.X, center.Y, 1, 1), new VisualFill3x3( new Visual.BasicProperties(textureId, source, fontId, text, layer ), new VisualFill3x3.FillProperties(new Vector2(source.X, source.Y), squareSize, Color.Black, 1) ) )
        {
            this.TextColor = textColor;
            this.padding = padding;
        }


        public override void initialize()
        {
            base.initialize();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (VisualPart.Text == null) VisualPart.Text = "";

            Vector2 textSize = UtilText.measure(VisualPart.Font, VisualPart.Text);
            this.textOrigin = new Vector2(textSize.X / 2f, textSize.Y / 2f);

            // Example: text measuring 40x10 with every padding side 4 gives a 48x18 body; the
            // casts drop any fractional text size.
            if (!ForcedSize) this.BodilyPart.Size = new Point((int)textSize.X + padding.B + padding.D, (int)textSize.Y + padding.A + padding.C);
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            if (VisualPart.Font != null)
            {
                TextFontDescriptor textFontDescriptor = new TextFontDescriptor(VisualPart.Font, VisualPart.Text);

                // The origin computed in update is replaced here, so drawing uses the origin from
                // TextFontDescriptor.
                this.textOrigin = textFontDescriptor.Origin;

                Vector2 position = Vector2.Zero;

                if ( CenteredText )
                {
                    // Text is drawn around its origin, so adding half the body size puts it at the
                    // body center, shifted by the D and A padding.
                    position = VisualPart.DrawPosition + new Vector2(BodilyPart.HalfSize.X, BodilyPart.HalfSize.Y ) + new Vector2(padding.D, padding.A);
                }
                else
                {
                    position = VisualPart.DrawPosition + textOrigin + new Vector2(padding.D, padding.A);
                }

                Manager2D.DrawManager.drawText(textFontDescriptor.Font, textFontDescriptor.Text, position, TextColor, VisualPart.Rotation, textOrigin, VisualPart.Scale, VisualPart.UsedSpriteEffect, VisualPart.Layer);
            }
        }

    }
}
