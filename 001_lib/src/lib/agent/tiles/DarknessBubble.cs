/*
 * Animates one dark blob drawn over a tile's item while the tile has darkness. The constructor
 * rolls a random placement, offset range, scale range and color range for the bubble. It then
 * starts three Dynamic animators at random points. Each frame, update reads their Current values
 * to blend offset X, color and scale between the rolled bounds and applies Alpha, and draw renders
 * the result around the item's center. The owning VisualTile writes Alpha just before calling
 * update, so a change in darkness shows on the same frame.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;
using static LORDELOR.managers.Manager2D;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.items;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles
{
    public class DarknessBubble
    {
        /// <summary>
        /// Tile whose item center anchors the bubble when drawn.
        /// </summary>
        public AgentTile Parent;
        /// <summary>
        /// Opacity applied on top of the blended color in update; it stays 1.0 until the owner
        /// overwrites it.
        /// </summary>
        public float Alpha;

        public Vector2 Offset;
        public float Scale;
        public Color Color;

        /// <summary>
        /// Fixed per-bubble displacement; Offset is added to it and animates, while StaticOffset
        /// never changes.
        /// </summary>
        public Vector2 StaticOffset;
        public Vector2 MinOffset;
        public Vector2 MaxOffset;
        public float MinScale;
        public float MaxScale;
        public Color MinColor;
        public Color MaxColor;

        public Dynamic DynOffset;
        public Dynamic DynColor;
        public Dynamic DynScale;

        public List<Dynamic> Dyns;

        public DarknessBubble(AgentTile parent)
        {
            this.Parent = parent;
            this.Alpha = 1.0f;

            // Each axis is flipped with even odds, so a roll of (3, 5) can end up as (3, 5), (-3,
            // 5), (3, -5) or (-3, -5).
            this.StaticOffset = UtilRandom.randomVector2(Vector2.Zero, M.Params.DarknessStaticOffsetRange);
            if (UtilRandom.occurs(0.5f))
            {
                this.StaticOffset = new Vector2(-this.StaticOffset.X, this.StaticOffset.Y);
            }
            if (UtilRandom.occurs(0.5f))
            {
                this.StaticOffset = new Vector2(this.StaticOffset.X, -this.StaticOffset.Y);
            }

            // MinOffset mirrors MaxOffset on X only, then one end of each axis is doubled. From
            // Max (4, 2) and Min (-4, 2), X becomes either Max (8, 2) or Min (-8, 2), and Y
            // doubles on one of the two in the same way.
            this.MaxOffset = UtilRandom.randomVector2(Vector2.Zero, M.Params.DarknessOffsetRange);
            this.MinOffset = new Vector2(-this.MaxOffset.X, this.MaxOffset.Y);
            if (UtilRandom.occurs(0.5f))
            {
                this.MaxOffset = new Vector2(this.MaxOffset.X * 2, this.MaxOffset.Y);
            }
            else
            {
                this.MinOffset = new Vector2(this.MinOffset.X * 2, this.MinOffset.Y);
            }
            if (UtilRandom.occurs(0.5f))
            {
                this.MaxOffset = new Vector2(this.MaxOffset.X, this.MaxOffset.Y * 2);
            }
            else
            {
                this.MinOffset = new Vector2(this.MinOffset.X, this.MinOffset.Y * 2);
            }

            // MaxScale lands between DarknessMinScale and DarknessMaxScale, and MinScale sits half
            // of DarknessMinScale below it. For example, min 0.4, max 1.0 and a roll of 0.3 give
            // MaxScale 0.7 and MinScale 0.5.
            this.MaxScale = M.Params.DarknessMinScale + UtilRandom.randomFloat(M.Params.DarknessMaxScale - M.Params.DarknessMinScale);
            this.MinScale = this.MaxScale - (M.Params.DarknessMinScale * 0.5f);

            // The bright end is a random blend between the two configured colors, while the dark
            // end is always DarknessMinColor.
            this.MaxColor = Util.interpolateColors(M.Params.DarknessMinColor, M.Params.DarknessMaxColor, UtilRandom.randomFloat());
            this.MinColor = M.Params.DarknessMinColor;

            this.Offset = Vector2.Zero;
            this.Scale = this.MinScale;
            this.Color = UtilClone.clone(this.MinColor);

            this.DynOffset = new Dynamic(Dynamic.Style.DOWN_UP_DOWN_UP_DOWN_UP,
                new float[] { 0.0f, 1.0f },
                new float[] { 0.02f + UtilRandom.randomFloat(0.005f) });
            this.DynColor = new Dynamic(Dynamic.Style.DOWN_UP_DOWN_UP_DOWN_UP,
                new float[] { 0.0f, 1.0f },
                new float[] { 0.03f + UtilRandom.randomFloat(0.0025f) });
            this.DynScale = new Dynamic(Dynamic.Style.DOWN_UP_DOWN_UP_DOWN_UP,
                new float[] { 0.0f, 1.0f },
                new float[] { 0.02f + UtilRandom.randomFloat(0.005f) });

            // Each animator is advanced a random number of updates before first use, so bubbles
            // created on the same frame do not pulse in step.
            this.Dyns = new List<Dynamic>() { this.DynOffset, this.DynColor, this.DynScale };
            foreach (Dynamic dyn in this.Dyns)
            {
                dyn.activate();
                dyn.updateSeveralTimes(UtilRandom.randomInt(100));
            }
        }

        public void update(GameTime gameTime)
        {
            foreach (Dynamic dyn in this.Dyns)
            {
                dyn.update(gameTime);
            }

            // Current 0 gives MinOffset.X and Current 1 gives MaxOffset.X; Y stays at MaxOffset.Y.
            this.Offset = new Vector2(
                this.MinOffset.X + ((this.MaxOffset.X - this.MinOffset.X) * this.DynOffset.Current),
                this.MaxOffset.Y);
            this.Color = Util.interpolateColors(this.MinColor, this.MaxColor, this.DynColor.Current);
            // Alpha replaces the blended color's alpha, so an Alpha of 0 hides the bubble whatever
            // the color phase.
            this.Color = Util.setAlpha(this.Color, this.Alpha);

            this.Scale = this.MinScale + ((this.MaxScale - this.MinScale) * this.DynScale.Current);
        }

        public void draw(GameTime gameTime)
        {
            // Position is the tile item's center plus the fixed and animated offsets; the sprite
            // is a fixed 200 by 200 region of the Tiles texture, scaled uniformly.
            M.Draw.drawCentered(TextureName.Tiles, this.Parent.Log.Item.BodilyPart.Center + this.StaticOffset + this.Offset,
                new Rectangle(1002, 0, 200, 200), this.Color, 0.0f, new Vector2(this.Scale),
                (int)LayerType.MainOverlay);
        }
    }
}
