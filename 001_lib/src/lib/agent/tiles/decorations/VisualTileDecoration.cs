/*
 * Draws tile decorations and animates them while idle: a small scale pulse, a slight rotational
 * shake, and a drift toward a random offset. Two user options can turn these effects off for
 * objects and for floor decorations separately. Each update, a tile-attached decoration follows
 * its tile, including the tile's horizontal slide. Drawing renders the sprite once at its base
 * position, then once more at the drifted offset, moving the body temporarily and restoring it
 * afterward. Tile types beyond the built-in list are drawn with textures mapped by the current mod
 * content.
 */
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.modding;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.agent.tiles.decorations
{
    public class VisualTileDecoration : Visual
    {
        /// <summary>
        /// A scale multiplier that oscillates around 1.0. Only its deviation from 1 is added to
        /// BaseScale.
        /// </summary>
        public Dynamic Popping;
        /// <summary>
        /// Oscillates between −1 and 1, and is scaled into a tiny rotation in update.
        /// </summary>
        public Dynamic Shake;
        /// <summary>
        /// A breathing curve from 0 to 1 and back, multiplied by OffsetTargetX to give the drift in
        /// pixels.
        /// </summary>
        public Dynamic OffsetX;
        public Dynamic OffsetY;
        /// <summary>
        /// The drift amplitude for the current breath cycle, chosen from −3 to 3.
        /// </summary>
        public float OffsetTargetX;
        public float OffsetTargetY;
        public float BaseScale;

        public List<Dynamic> Effects;

        public bool IsObject;

        public AgentTileDecoration P
        {
            get { return (AgentTileDecoration) this.Parent; }
        }

        /// <summary>
        /// Objects use TileDecorations, or TileDecorations2 when placed as background decorations,
        /// and are drawn on the Main layer. Non-objects use FloorDecorations on the Background
        /// layer.
        /// </summary>
        public VisualTileDecoration(bool isObject, bool backgroundDecoration, 
            int sourceX, int sourceY, int sourceWidth, int sourceHeight)
            : base(new Visual.BasicProperties(
            isObject ? (backgroundDecoration ? TextureName.TileDecorations2 : TextureName.TileDecorations) : TextureName.FloorDecorations,
            new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
            isObject ? LayerType.Main : LayerType.Background))
        {
            this.IsObject = isObject;

            this.Popping = new Dynamic(Dynamic.Style.Oscilla, new float[] { 1.0f, 1.015f, 1.02f, 0.975f, 0.98f, 1.0f, }, new float[] { 0.001f, 0.0005f, 0.001f, 0.0005f, 0.001f, });
            this.Shake = new Dynamic(Dynamic.Style.Oscilla, new float[] { 0.0f, 1.0f, -1.0f, 0.0f, }, new float[] { 0.05f, 0.05f, 0.05f});
            this.OffsetX = new Dynamic(Dynamic.Style.Breath, new float[] { 0.0f, 0.1f, 0.9f, 1.0f, 0.9f, 0.1f, 0.0f, }, new float[] { 0.06f, 0.1f, 0.06f, 0.06f, 0.1f, 0.06f, });
            // A clone has the same curve but its own progress, so X and Y can drift independently.
            this.OffsetY = this.OffsetX.clone();

            this.Effects = new List<Dynamic>()
            {
                this.Popping,
                this.Shake,
                this.OffsetX,
                this.OffsetY,
            };

            foreach (Dynamic dyn in this.Effects)
            {
                dyn.activate();
            }

            // Centering the origin makes rotation and scaling pivot on the middle of the sprite.
            this.Origin = new Vector2(sourceWidth / 2.0f, sourceHeight / 2.0f);
            this.UsedSpriteEffect = UtilRandom.occurs(0.5f) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // Gives each decoration a slightly different size, starting from a base of 0.9.
            this.BaseScale = 0.9f + UtilRandom.randomFloat(0.1f);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            foreach (Dynamic d in this.Effects) { d.update(gameTime); }

            // When a breath cycle ends, it restarts with a new random amplitude, so the offset
            // drifts toward a different point each cycle.
            if (!this.OffsetX.Active)
            {
                this.OffsetX.reset(true);
                this.OffsetTargetX = UtilRandom.randomFloat(-3.0f, 3.0f);
            }
            if (!this.OffsetY.Active)
            {
                this.OffsetY.reset(true);
                this.OffsetTargetY = UtilRandom.randomFloat(-3.0f, 3.0f);
            }

            // Attached decorations are re-placed from the tile every frame. Background decorations
            // keep the position they were given at construction.
            if (!this.P.IsBackgroundDecoration)
            {
                this.P.BodilyPart.BottomCenter = this.P.TileRef.BodilyPart.BottomCenter + this.P.PositionOffset;
            }

            if (this.P.TileRef != null)
            {
                // Pushes the decoration sideways with the tile's slide. Offsets with X > 0 move
                // right, and all others, including X = 0, move left.
                this.P.BodilyPart.BottomCenter += new Vector2(this.P.TileRef.Vis.Slide.Current * M.Params.TileDecorationSlideOffsetX *
                    (this.P.PositionOffset.X > 0.0f ? 1.0f : -1.0f), 0.0f);
            }

            // Only the deviation from 1 is added. For example, with Popping at 1.02 and BaseScale
            // 0.95, the scale becomes 0.97.
            float popping = 0.0f;
            if ((this.IsObject && !M.Opts.StopShakingDecoration) || (!this.IsObject && !M.Opts.StopShakingFloor))
            {
                popping = this.Popping.Current - 1.0f;
            }
            this.Scale = new Vector2(this.BaseScale + popping);
            if ((this.IsObject && !M.Opts.StopShakingDecoration) || (!this.IsObject && !M.Opts.StopShakingFloor))
            {
                // Jitters the shake speed around 1 every frame so nearby decorations do not shake
                // in sync.
                this.Shake.ProgressFactor = 0.9f + UtilRandom.randomFloat(0.2f);
                this.Rotation = this.Shake.Current * 0.002f * UtilMath.Rotation360;
            }
            else
            {
                this.Shake.ProgressFactor = 1.0f;
                // With shaking off, the rotation is held at a constant 0.002 of a full turn.
                this.Rotation = 0.002f * UtilMath.Rotation360;
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            if ((this.P.IsBackgroundDecoration && !M.Debug.IsHidingBackgroundTiles)
                || (!this.P.IsBackgroundDecoration && !M.Debug.isHidingForegroundTiles))
            {
                // Saved so the drift offset never builds up in the real position.
                Vector2 originalPos = this.P.BodilyPart.Position;

                // The first draw is always at the base position. With shaking disabled, the second
                // draw repeats it at the same spot.
                this.performBaseDraw(gameTime);

                if ((this.IsObject && !M.Opts.StopShakingDecoration) || (!this.IsObject && !M.Opts.StopShakingFloor))
                {
                    this.P.BodilyPart.Position += new Vector2(this.OffsetTargetX * this.OffsetX.Current, this.OffsetTargetY * this.OffsetY.Current);
                    this.checkForDrawing();
                }

                this.performBaseDraw(gameTime);
                // Restores the position saved before the drift offset was applied.
                this.P.BodilyPart.Position = originalPos;
            }
        }

        /// <summary>
        /// Background decorations and built-in tile types, whose index is below TileTypes.Length,
        /// use the regular draw. Higher indices are modded types whose texture is looked up in the
        /// current mod content.
        /// </summary>
        private void performBaseDraw(GameTime gameTime)
        {
            if (this.P.IsBackgroundDecoration)
            {
                base.doDraw(gameTime);
                return;
            }

            int index = (int)this.P.TileRef.Log.Reference.TileTypeIndex;

            if (index < TileHandler.TileTypes.Length)
            {
                base.doDraw(gameTime);
            }
            else
            {
                BrushmodContent bc = M.Modding.getCurrentContent();
                if (bc != null)
                {
                    int textureId = 0;
                    if (bc.TileTypeIndexToDecorationTextureId.TryGetValue(index, out textureId))
                    {
                        // The mod texture id is passed negated. If there is no current content or
                        // no mapping for the index, nothing is drawn.
                        M.Draw.draw(-textureId, this.DrawPosition, this.Source, this.TextureColor, this.Rotation, this.Origin, this.Scale, this.UsedSpriteEffect, this.Layer);
                    }
                }
            }
        }

        /// <summary>
        /// Mixes the tint with the map's DecorationColorWeight, then adds a random offset from
        /// Range(−4, 14) to each channel, forced to 0..255. For example, a red value of 250 plus 10
        /// is held at 255.
        /// </summary>
        public void setRandomBackgroundColor()
        {
            this.TextureColor = Util.mixColors(this.TextureColor, M.Map.DecorationColorWeight);
            Range r = new Range(-4, 14);
            this.TextureColor = new Color(UtilMath.force(this.TextureColor.R + r.sampleInt(), 0, 255),
                                    UtilMath.force(this.TextureColor.G + r.sampleInt(), 0, 255),
                                    UtilMath.force(this.TextureColor.B + r.sampleInt(), 0, 255));
        }
    }
}
