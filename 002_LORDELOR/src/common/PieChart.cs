/*
 * Builds a segmented ring chart from Pie instances. Each segment owns a base pie, an overlay pie
 * showing a share of it and a white hover pie whose alpha marks hover and highlight. A full-circle
 * background pie, wider by border, and a full-circle inner pie complete the ring. Values are
 * fractions of a full turn, and validate lays the segments end to end from rotation 0. Each update
 * hit-tests the mouse, sets hover alphas and fires hover, click and tooltip handling. draw submits
 * background, bases, overlays, hovers, separators, inner pie and tooltip in that order.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers;
using LORDELOR.managers.input;
using LORDELOR.managers.gui.text;

namespace LORDELOR.common
{
    public class PieChart
    {
        // delegates
        public delegate void ClickMethod(int index);

        // fields
        private Vector2 position;
        /// <summary>
        /// Share of a full turn for each segment; setPieBackValue keeps the total at or below 1.
        /// </summary>
        private float[] values;
        private float[] overlayValues;
        /// <summary>
        /// Token counts last passed to setPieBackValues(int[]); setPieOverlayValues(int[]) divides
        /// by them and does nothing while this is null.
        /// </summary>
        private int[] recentTokens;
        private Pie[] pies;
        private Pie[] overlayPies;
        private Pie[] hoverPies;
        private Pie backgroundPie;
        private Pie innerPie;
        private List<Pie> allPies; // combination of the above for easier iterations
        /// <summary>
        /// Start angle of each segment, where drawPieBorder draws a separator line.
        /// </summary>
        private float[] pieBorderRotations;
        /// <summary>
        /// Separator thickness in pixels; 0 or less skips the separators.
        /// </summary>
        private float margin;
        /// <summary>
        /// Extra radius of the background pie beyond the segments; it is subtracted again to get
        /// the separator length.
        /// </summary>
        private float border;
        
        // events
        public ClickMethod OnClick; // see notifyClickOnChart


        // properties
        public Vector2 Position { 
            get { return this.position; }
            set { this.setPosition(value); }
        }
        /// <summary>
        /// For each segment, a vector from the chart centre to a point 2 pixels beyond the outer
        /// edge at the segment's middle angle; validate recomputes it.
        /// </summary>
        public Vector2[] CenterVectors;
        public int PieCount { get { return this.values.Length; } }


        // utilities
        public bool IsHovering;
        /// <summary>
        /// Alpha given to a hovered segment's hover pie. HighlightAlpha is added for
        /// HighlightedPieIndex, and the sum is clamped to [0, 1].
        /// </summary>
        public float HoverAlpha;
        public float HighlightAlpha;
        /// <summary>
        /// -1 highlights nothing, since no segment index matches it.
        /// </summary>
        public int HighlightedPieIndex;
        /// <summary>
        /// -1 plays no click sound.
        /// </summary>
        public int ClickSoundId;
        /// <summary>
        /// Null until initializeTooltip is called, and every tooltip step checks for null. Its Tag
        /// holds the index of the segment whose text is showing, or -1 for the inner pie.
        /// </summary>
        public TextBlock Tooltip;
        public Vector2 TooltipOffset;
        public string[] PieTooltipTexts;
        public string InnerPieTooltipText;


        /// <summary>
        /// A basic pie chart implementation.
        /// </summary>
        public PieChart(Vector2 position, Color backgroundColor, int margin, Color[] pieColors, Color[] overlayPieColors, float radius, float innerRadius, float border, int tesselation, int layer) {
            this.init(position, backgroundColor, margin, pieColors, overlayPieColors, radius, innerRadius, border, tesselation, layer);
        }
        /// <summary>
        /// pieColors fixes the segment count, and overlayPieColors needs at least as many entries.
        /// Segments have zero angle until values are set.
        /// </summary>
        private void init(Vector2 position, Color backgroundColor, int margin, Color[] pieColors, Color[] overlayPieColors, float radius, float innerRadius, float border, int tesselation, int layer) {
            this.border = border;
            // inner pies
            this.pies = new Pie[pieColors.Length];
            this.overlayPies = new Pie[pieColors.Length];
            this.hoverPies = new Pie[pieColors.Length];
            this.allPies = new List<Pie>(); // all encompasses these also specialized lists
            for (int i = 0; i < pies.Length; i++) {
                this.pies[i] = new Pie(position, pieColors[i], radius, 0f, 0f, tesselation, layer);
                this.overlayPies[i] = new Pie(position, overlayPieColors[i], radius, 0f, 0f, tesselation, layer);
                this.hoverPies[i] = new Pie(position, Color.White, radius, 0f, 0f, tesselation, layer);
                this.allPies.Add(this.pies[i]);
                this.allPies.Add(this.overlayPies[i]);
                this.allPies.Add(this.hoverPies[i]);
            }
            // background pie
            this.backgroundPie = new Pie(position, backgroundColor, radius + border, UtilMath.Rotation360, 0f, tesselation, layer);
            this.allPies.Add(this.backgroundPie);
            // center pie
            this.innerPie = new Pie(position, backgroundColor, innerRadius, UtilMath.Rotation360, 0f, tesselation, layer);
            this.allPies.Add(this.innerPie);
            // values
            this.values = new float[pies.Length];
            this.overlayValues = new float[pies.Length];
            this.pieBorderRotations = new float[pies.Length];

            this.PieTooltipTexts = new string[pies.Length];
            this.InnerPieTooltipText = "";

            this.HoverAlpha = 0.1f;

            this.margin = margin;
            this.CenterVectors = new Vector2[pieColors.Length];
            for (int i = 0; i < CenterVectors.Length; i++) {
                this.CenterVectors[i] = Vector2.Zero;
            }

            this.backgroundPie.validate();
            // Lays out the zero-valued segments so that CenterVectors and the border rotations are
            // filled before the first draw.
            this.validate();

            this.ClickSoundId = -1;
            this.IsHovering = false;
            this.HighlightAlpha = 0f;
            this.HighlightedPieIndex = -1;
        }

        public void initializeTooltip(TextParser parserReference, TextBackground tooltipBackground, int tooltipFontId, float tooltipFadeFactor, int tooltipWidth, int tooltipLayer, Vector2 tooltipOffset) {
            this.Tooltip = new TextBlock(parserReference, Color.White, tooltipBackground, tooltipFontId, tooltipLayer);
            this.Tooltip.UseFixedSizeX = true;
            this.Tooltip.FixedSize = new Vector2(tooltipWidth, 0);
            this.Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
            // The tag starts at -1, the value used for the inner pie.
            this.Tooltip.Tag = -1;
            this.Tooltip.hide();
            this.TooltipOffset = tooltipOffset;
        }

        /// <summary>
        /// Sets the absolute position of the whole PieChart instance.
        /// </summary>
        public void setPosition(Vector2 position) {
            this.position = position;
            foreach (Pie pie in this.allPies) { // colors and radii are remembered by the pie instances
                pie.Position = position;
            }
        }

        /// <summary>
        /// Sets all pie's alpha value equally.
        /// </summary>
        public void setAlpha(float alpha) {
            foreach (Pie pie in this.allPies) {
                pie.Color = pie.Color.setAlpha(alpha);
            }
            // Background and inner pie are forced back to opaque; the next update overwrites the
            // hover pie alphas again.
            this.backgroundPie.Color = this.backgroundPie.Color.setAlpha(1f);
            this.innerPie.Color = this.innerPie.Color.setAlpha(1f);
        }

        /// <summary>
        /// On changes to the pie chart (positions settings, radius, angle, rotation, values, ...) call this!
        /// </summary>
        public void validate() {
            float rotation = 0;
            for (int i = 0; i < this.values.Length; i++) {
                // For example, values 0.25 and 0.5 give a quarter turn and a half turn: the first
                // segment spans 0 to a quarter, and the second starts at a quarter.
                float angle = UtilMath.forceBottom(this.values[i] * UtilMath.Rotation360, 0f);
                float overlayAngle = UtilMath.forceBottom(this.overlayValues[i] * UtilMath.Rotation360, 0f);
                // Angle is assigned before Rotation because the Rotation setter adds half of the
                // current angle to store the segment's middle.
                this.pies[i].Angle = angle; 
                this.pies[i].Rotation = rotation;
                this.overlayPies[i].Angle = overlayAngle; 
                this.overlayPies[i].Rotation = rotation;
                this.hoverPies[i].Angle = angle;
                this.hoverPies[i].Rotation = rotation;
                
                this.pieBorderRotations[i] = rotation;

                Vector2 centerVector = new Vector2(this.pies[i].Radius + 2, 0);
                float centerAngle = rotation + 0.5f * angle;
                centerVector = UtilMath.rotateVector2(centerVector, centerAngle);
                this.CenterVectors[i] = centerVector;
                rotation += angle;
            }

            foreach (Pie pie in this.pies) {
                pie.validate();
            }
            foreach (Pie pie in this.overlayPies) {
                pie.validate();
            }
            foreach (Pie pie in this.hoverPies) {
                pie.validate();
            }
        }

        public virtual void update(GameTime gameTime) {
            // hovering checks
            this.IsHovering = false;
            // Mouse position relative to the chart centre, the frame that Pie.inRange uses.
            Vector2 vec = MouseHandler.MousePosition - this.backgroundPie.Position;
            for (int i = 0; i < this.pies.Length; i++) {
                if (MouseHandler.MouseButtonLeftPressedSingle && vec.Length() <= this.backgroundPie.Radius) { // even zero values should be possible
                    this.notifyClickOnChart();
                }
                // Passing the inner radius excludes the hole covered by the inner pie.
                bool specific = pies[i].inRange(vec, this.innerPie.Radius);
                this.IsHovering = this.IsHovering || specific;

                float alpha = 0f;
                if (specific) {
                    alpha = this.HoverAlpha;
                }
                // Alpha is recomputed from scratch each frame, so a hover pie turns transparent as
                // soon as the mouse leaves it.
                if (this.HighlightedPieIndex == i) {
                    alpha += this.HighlightAlpha;
                }
                alpha = UtilMath.force(alpha, 0f, 1f);
                this.hoverPies[i].Color = this.hoverPies[i].Color.setAlpha(alpha);
                if (specific) {
                    this.notifyHover(i);
                    if (MouseHandler.MouseButtonLeftPressedSingle) {
                        this.notifyClick(i);
                    }
                }
                // Advances each layer's pop animation, which notifyClick starts.
                this.pies[i].update(gameTime);
                this.overlayPies[i].update(gameTime);
                this.hoverPies[i].update(gameTime);
            }
            // Hovering the inner pie also counts as hovering, so the tooltip stays open over the
            // centre.
            if (this.innerPie.inRange(vec, 0f)) {
                this.IsHovering = true;
                this.notifyHoverInnerPie();
            }

            this.handleTooltip(gameTime);
        }

        private void handleTooltip(GameTime gameTime) {
            if (this.Tooltip != null) {
                // The tooltip follows the cursor plus TooltipOffset, kept on screen by the screen
                // manager, and is hidden in the first frame in which nothing is hovered.
                this.Tooltip.setPosition(Manager2D.ScreenManager.forceOnScreen(Manager2D.GuiManager.CursorPosition + this.TooltipOffset, this.Tooltip.UsedSize, new Point(50, 50)));
                this.Tooltip.update(gameTime);
                if (!this.IsHovering && this.Tooltip.IsActive) {
                    this.Tooltip.hide();
                }
            }
        }

        public virtual void draw(GameTime gameTime) {
            this.backgroundPie.draw(gameTime);
            foreach (Pie pie in this.pies) {
                pie.draw(gameTime);
            }
            foreach (Pie pie in this.overlayPies) {
                pie.draw(gameTime);
            }
            foreach (Pie pie in this.hoverPies) {
                pie.draw(gameTime);
            }

            // Separators run outward from the centre; the inner pie is submitted after them, over
            // their inner part.
            if (this.margin > 0) {
                for (int i = 0; i < this.pies.Length; i++) {
                    this.drawPieBorder(this, this.pieBorderRotations[i], this.margin);
                }
            }
            if (this.innerPie.Radius > 0f) {
                this.innerPie.draw(gameTime);
            }

            if (this.Tooltip != null) {
                this.Tooltip.draw(gameTime);
            }
        }
        private void drawPieBorder(PieChart pie, float rotation, float thickness) {
            // Stretches the white pixel texture into a bar. Origin (0, 50) is the middle of its
            // left edge, so the bar starts at the chart centre. Dividing by 100 turns the length
            // (background radius minus border, i.e. the chart radius) and the thickness into scale
            // factors. The bar uses the background colour.
            Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel100x100, pie.backgroundPie.Position, null, pie.backgroundPie.Color, rotation, new Vector2(0f, 50f), new Vector2(pie.backgroundPie.Radius - this.border, thickness) / new Vector2(100f), pie.backgroundPie.Layer);
        }

        /// <summary>
        /// Called on any left click inside the background disc, whichever segment is under it; it
        /// is empty here so subclasses can override it.
        /// </summary>
        public virtual void notifyClickOnChart() {
        }
        public virtual void notifyClick(int index) {
            // Pops all three layers of the segment together so they stay the same size.
            this.pies[index].pop();
            this.overlayPies[index].pop();
            this.hoverPies[index].pop();
            if (this.ClickSoundId >= 0) {
                Manager2D.SoundManager.play(this.ClickSoundId);
            }
            if (this.OnClick != null) {
                this.OnClick(index);
            }
        }
        public virtual void notifyHover(int index) {
            // Zero-sized segments never show a tooltip. The text is reset only when the hovered
            // index changes, not every frame.
            if (this.Tooltip != null && this.values[index] > 0f) {
                if ((int)this.Tooltip.Tag != index) {
                    this.Tooltip.setText(this.PieTooltipTexts[index]);
                }
                this.Tooltip.Tag = index;
                if (!this.Tooltip.IsActive) {
                    this.Tooltip.show();
                }
            }
        }
        public virtual void notifyHoverInnerPie() {
            if (this.Tooltip != null) {
                if ((int)this.Tooltip.Tag != -1) {
                    this.Tooltip.setText(this.InnerPieTooltipText);
                }
                this.Tooltip.Tag = -1;
                if (!this.Tooltip.IsActive) {
                    this.Tooltip.show();
                }
            }
        }

        public float getPieValue(int index) {
            return this.getPieBackValue(index);
        }
        public float getPieBackValue(int index) {
            return this.values[index];
        }
        public float getPieOverlayValue(int index) {
            return this.overlayValues[index];
        }
        public void setPieValue(int index, float percentage) {
            this.setPieBackValue(index, percentage);
        }
        public void setPieBackValue(int index, float percentage) {
            // Clamps to what remains of the full turn: if the other segments sum to 0.7, a request
            // of 0.5 becomes 0.3.
            this.values[index] = UtilMath.force(percentage, 0f, 1f - this.getValueSum(index));
            this.validate();
        }
        public void setPieOverlayValue(int index, float percentage) {
            // percentage is relative to the segment: with values[index] at 0.4, a percentage of
            // 0.5 gives 0.2, and the clamp keeps the result within [0, values[index]].
            this.overlayValues[index] = UtilMath.force(percentage * this.values[index], 0f, this.values[index]);
            this.validate();
        }
        public void setPieValues(float[] values) {
            this.setPieBackValues(values);
        }
        /// <summary>
        /// Should include all of the pie's values or's not working!
        /// </summary>
        public void setPieBackValues(float[] values) {
            // Stores the caller's array itself, without clamping, so later changes to it show at
            // the next validate. validate indexes pies with the array's length.
            this.values = values;
            this.validate();
        }
        public void setPieOverlayValues(float[] values) {
            // Overlays are scaled by the back values; entries past the given array stay 0.
            for (int i = 0; i < overlayValues.Length; i++) {
                this.overlayValues[i] = 0f;
            }
            for (int i = 0; i < values.Length; i++) {
                this.overlayValues[i] = values[i] * this.values[i];
            }
            this.validate();
        }
        public void setPieValues(int[] tokens) {
            this.setPieBackValues(tokens);
        }
        public void setPieBackValues(int[] tokens) {
            // "empty" back values
            for (int i = 0; i < this.values.Length; i++) {
                this.values[i] = 0f;
            }
            // calculate token sum
            int sum = 0;
            for (int i = 0; i < tokens.Length; i++) {
                sum += tokens[i];
            }
            // calculate token percentage and pie rotations
            if (sum > 0) {
                for (int i = 0; i < tokens.Length; i++) {
                    this.values[i] = (float)tokens[i] / (float)sum;
                }
            } else {
                for (int i = 0; i < this.values.Length; i++) {
                    this.values[i] = 0f;
                }
            }
            this.recentTokens = tokens; // overlays have to fit to existing backvalues!
            this.validate();
        }

        /// <summary>
        /// Doesn't updates the overlays's back background!
        /// </summary>
        public void setPieOverlayValues(int[] tokens) {
            if (this.recentTokens != null) {
                // empty overlay values
                for (int i = 0; i < this.values.Length; i++) {
                    this.overlayValues[i] = 0f;
                }
                // set new overlay values
                for (int i = 0; i < tokens.Length; i++) {
                    if (this.recentTokens[i] > 0) {
                        // Overlay tokens become a share of the segment's own tokens: recent tokens
                        // 2 and 6 with values 0.25 and 0.75, plus overlay tokens 1 and 3, give
                        // 0.125 and 0.375. A segment with zero tokens stays 0, which avoids
                        // dividing by zero.
                        this.overlayValues[i] = (float)tokens[i] / (float)this.recentTokens[i] * this.values[i];
                    } else {
                        this.overlayValues[i] = 0f;
                    }
                }
                this.validate();
            }
        }

        // utility methods
        private float getValueSum() {
            float sum = 0f;
            foreach (float pieValue in this.values) {
                sum += pieValue;
            }
            return sum;
        }
        /// <summary>
        /// Sum of all values except one index; setPieBackValue uses it to find the free share.
        /// </summary>
        private float getValueSum(int except) {
            float sum = 0f;
            for (int i = 0; i < this.values.Length; i++) {
                if (i != except) {
                    sum += this.values[i];
                }
            }
            return sum;
        }
    }
}
