/*
 * Keeps a list of OldSlideText items that share one font, target offset, speed and fade setting.
 * It creates them on request and drops each one once it stops being visible. Every add overload
 * ends in one of two methods that build the text with the handler's settings and show it at once.
 * update advances each text and removes any that are no longer visible, and draw renders the rest
 * in insertion order. A table of predefined texts can be installed and then triggered by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.managers;
using LORDELOR.common;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.old
{
    public class OldSlideTextHandler
    {
        public PredefinedSlideText[] PredefinedSlideTexts;

        public List<OldSlideText> SlideTexts;

        public int FontId;

        public Vector2 TargetOffset;

        public float Speed;

        public int Layer;

        /// <summary>
        /// Set only by the five-argument constructor and read at each add, so a change affects only
        /// texts added afterwards.
        /// </summary>
        public bool UseFadeOut;

        public OldSlideTextHandler(int fontId, Vector2 targetOffset, float speed, int layer)
        {
            FontId = fontId;
            TargetOffset = targetOffset;
            Speed = speed;
            Layer = layer;
            // Starts empty, so update and draw do nothing until something is added.
            SlideTexts = new List<OldSlideText>();
        }

        public OldSlideTextHandler(int fontId, Vector2 targetOffset, float speed, int layer, bool useFadeOut)
            : this(fontId, targetOffset, speed, layer)
        {
            UseFadeOut = useFadeOut;
        }

        public void initializePredefinedSlideTexts(PredefinedSlideText[] predefinedSlideTexts)
        {
            this.PredefinedSlideTexts = predefinedSlideTexts;
        }

        public void addSlideText(Vector2 position, String text)
        {
            this.addSlideText(position, text, Color.White);
        }

        public void addSlideText(Vector2 position, String text, Color color)
        {
            this.addSlideText(position, text, color, this.Layer);
        }

        public void addSlideText(Vector2 position, String text, Color color, int layer)
        {
            this.SlideTexts.Add(new OldSlideText(this.UseFadeOut, text, color, FontId, position, TargetOffset, Speed, layer));
            // Each text is shown as soon as it is added, so it stays in the list until its own
            // update hides it.
            this.SlideTexts.Last().show();
        }

        public void addSlideText(Vector2 position, String text, Color color, float speedFactor)
        {
            this.addSlideText(position, text, color, speedFactor, this.Layer);
        }

        public void addSlideText(Vector2 position, String text, Color color, float speedFactor, int layer)
        {
            // speedFactor scales the shared speed: Speed 2 with factor 1.5 gives 3.
            this.SlideTexts.Add(new OldSlideText(this.UseFadeOut, text, color, FontId, position, TargetOffset, Speed * speedFactor, layer));
            this.SlideTexts.Last().show();
        }

        public void addSlideText(object predefinedSlideTextIndex)
        {
            // Requires initializePredefinedSlideTexts to have run first. The index must unbox to
            // int or an InvalidCastException is thrown, and an out-of-range index throws
            // IndexOutOfRangeException. Predefined texts use the handler's layer and unscaled
            // speed.
            PredefinedSlideText predef = this.PredefinedSlideTexts[(int)predefinedSlideTextIndex];
            this.addSlideText(predef.Position, predef.Text, predef.TextColor);
        }


        public void update(GameTime gameTime)
        {
            // Walking backwards lets RemoveAt drop an item without skipping the one after it.
            for (int i = this.SlideTexts.Count - 1; i >= 0; i--)
            {
                this.SlideTexts[i].update(gameTime);

                if (!this.SlideTexts[i].Visible)
                {
                    this.SlideTexts.RemoveAt(i);
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            foreach (OldSlideText slideText in this.SlideTexts)
            {
                slideText.draw(gameTime);
            }
        }

        public class PredefinedSlideText
        {
            public Vector2 Position;
            public string Text;
            public Color TextColor;

            public PredefinedSlideText(Vector2 position, String text, Color color)
            {
                Position = position;
                Text = text;
                TextColor = color;
            }
        }
    }
}
