/*
 * Renders a board tile and everything layered on it: the floor sprite, selection and highlight
 * frames, the tile's item, darkness bubbles, fog clouds and a faint icon cycling through possible
 * exploration outcomes. initialize must run after construction to pick the floor sprite and create
 * the Slide and Hover animators. update rebuilds the tile type whenever the logical type index
 * changes, starts or clears darkness bubbles as darkness comes and goes, and advances every
 * animator. baseDraw draws all layers in a fixed order, and notifySelectionChange is the hook that
 * starts the Slide animation and sound.
 */
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;
using static LORDELOR.managers.Manager2D;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.items;
using BrushwoodBuddies.lib.agent.tiles.decorations;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using BrushwoodBuddies.lib.managers.modding;

namespace BrushwoodBuddies.lib.agent.tiles
{
    public class VisualTile : Visual
    {
        public int ID;

        public AgentTile P
        {
            get { return (AgentTile)this.Parent; }
        }

        /// <summary>
        /// Replaced as a whole whenever the tile type is rebuilt.
        /// </summary>
        public List<AgentTileDecoration> Decorations;
        /// <summary>
        /// Type that the current sprite, decorations and fog were built for; update compares it to
        /// the logical type to detect changes.
        /// </summary>
        public int CurrentTileTypeIndex;

        public bool HasFog;
        /// <summary>
        /// Empty while the tile has no darkness; filled with DarknessBubbleCount bubbles when
        /// darkness appears.
        /// </summary>
        public List<DarknessBubble> DarknessBubbles;
        public List<Fog> FogClouds;

        public List<int> TileOutcomes
        {
            get { return this.P.Log.Reference.ExplorationOutcomes; }
        }
        public Dynamic Slide;
        public Dynamic Hover;
        /// <summary>
        /// Position in TileOutcomes of the outcome icon currently shown.
        /// </summary>
        public int TileOutcomeDisplayIndex;
        /// <summary>
        /// Milliseconds left until the outcome icon moves on.
        /// </summary>
        public int TileOutcomeDisplayCounter;
        public ItemJuice TileOutcomeJuice;

        /// <summary>
        /// Texture id of modded floor art; a value above 0 makes baseDraw draw with this id instead
        /// of the base sprite.
        /// </summary>
        public int ModdedTextureId;

        public VisualTile()
            : base(new BasicProperties((int)TextureName.Tiles, (int)LayerType.Tiles))
        {
            this.Decorations = new List<AgentTileDecoration>();
            this.FogClouds = new List<Fog>();
            this.TileOutcomeDisplayIndex = 0;
            // Starting the countdown with a random extra keeps tiles from changing their outcome
            // icons all at once.
            this.TileOutcomeDisplayCounter = M.Params.TileOutcomeDisplayTime + UtilRandom.randomInt(M.Params.TileOutcomeDisplayRandomRange);
            this.TileOutcomeJuice = new ItemJuice(true, 5.0f, 10.0f);
            this.TileOutcomeJuice.DynRotation.ProgressFactor = 4.0f;
        }

        public override void initialize()
        {
            base.initialize();

            this.initializeTileType(this.P.Log.Reference.TileTypeIndex);
            // Origin is half the floor source size in integer halves, so it must follow
            // initializeTileType, which sets Source.
            base.Origin = new Vector2(Source.Value.Width / 2, Source.Value.Height / 2);

            this.ID = this.P.Log.Reference.ID;
            this.DarknessBubbles = new List<DarknessBubble>();

            // Slide runs from 1 down to 0 in small steps near both ends and larger ones in the
            // middle, for example 0.08 between 0.8 and 0.2.
            this.Slide = new Dynamic(Dynamic.Style.UP_DOWN_UP_DOWN_UP_DOWN,
                new float[] { 1f, 0.95f, 0.9f, 0.8f, 0.2f, 0.1f, 0.05f, 0.0f},
                new float[] { 0.005f, 0.01f, 0.03f, 0.08f, 0.03f, 0.01f, 0.005f});

            this.Slide.activate();
            // Hover moves between 1 and 0 in steps of 0.1; update turns it into a scale from 1.0
            // to 1.1.
            this.Hover = new Dynamic(Dynamic.Style.UP_DOWN_UP_DOWN_UP_DOWN,
                new float[] { 1f, 0.0f },
                new float[] { 0.1f });
            this.Hover.activate();
        }

        private void initializeTileType(int typeIndex)
        {
            // Types above 10 keep whatever TextureId the tile already has.
            if (typeIndex <= 10)
            {
                this.TextureId = (int)TextureName.Tiles;
            }

            int floorIndex = -1;
            // Types without a floor mapping use their own index as the floor index; a negative
            // floor index selects modded art.
            if (!M.Game.Tiles.TileToFloorMap.TryGetValue(typeIndex, out floorIndex))
            {
                floorIndex = typeIndex;
            }

            if (floorIndex >= 0)
            {
                this.ModdedTextureId = 0;
                // Built-in floors count from 1, are split with a width of 9 and sit one tile
                // height down. Row 0 of the sheet holds the selection, invalid-selection and
                // highlight frames that the draw helpers cut at y 0.
                Point floorPosition = Util.breakIndex(floorIndex - 1, 9);
                floorPosition = new Point(floorPosition.Y, floorPosition.X);

                this.Source = new Rectangle(M.Params.TileBaseSource.Width * floorPosition.X, M.Params.TileBaseSource.Height * (floorPosition.Y + 1),
                    M.Params.TileBaseSource.Width, M.Params.TileBaseSource.Height);
            }
            else
            {
                // If no mod content is loaded or a lookup fails, Source and ModdedTextureId keep
                // their previous values.
                BrushmodContent curContent = M.Modding.getCurrentContent();
                if (curContent != null)
                {
                    int tilesPerRow = 0;
                    int cachedId = 0;
                    if (curContent.TileTypeIndexToTextureId.TryGetValue(typeIndex, out cachedId))
                    {
                        this.ModdedTextureId = cachedId;
                        if (curContent.TileTextureIdToTilesPerRow.TryGetValue(this.ModdedTextureId, out tilesPerRow))
                        {
                            // Modded floors count from -1, so floor -1 maps to index 0, with no
                            // row skipped.
                            Point floorPosition = Util.breakIndex(-floorIndex - 1, tilesPerRow);
                            floorPosition = new Point(floorPosition.Y, floorPosition.X);

                            this.Source = new Rectangle(M.Params.TileBaseSource.Width * floorPosition.X, M.Params.TileBaseSource.Height * floorPosition.Y,
                                M.Params.TileBaseSource.Width, M.Params.TileBaseSource.Height);
                        }
                    }
                }
            }
            this.Texture = DrawManager.Textures.get(this.TextureId);

            this.Decorations = M.Game.Tiles.getObjectDecorations(P, typeIndex);

            // Recorded so that update does not rebuild again until the type changes.
            this.CurrentTileTypeIndex = typeIndex;

            // Old clouds are dropped on every rebuild, so a type without fog loses them.
            this.FogClouds.Clear();
            this.HasFog = M.Game.Tiles.TileTypesWithFog.Contains(typeIndex);
            if (this.HasFog)
            {
                for (int i = 0; i < M.Params.FogCloudsOnTile; i++)
                {
                    this.FogClouds.Add(new Fog(P, i));
                }
            }
        }

        public void notifySelectionChange()
        {
            // Acts only when the previous and current selection flags differ.
            if (this.P.Log.Reference.WasSelected != this.P.Log.Reference.IsSelected)
            {
                // Same swap-or-reset rule as hover: swap when Slide does not yet face the new
                // state.
                if ((this.P.Log.Reference.IsSelected && !this.Slide.IsSwapped)
                    || (!this.P.Log.Reference.IsSelected && this.Slide.IsSwapped))
                {
                    this.Slide.swap(true, true);
                }
                else
                {
                    this.Slide.reset(true);
                }
                M.Sound.play(SoundName.Slide);
                this.P.Log.Item.Vis.Juice.DynJitter.reset(false);
            }
        }

        public void notifyHighlightChange()
        {

        }

        public void notifyInvalidSelectionChange()
        {

        }

        public override void update(GameTime gameTime)
        {
            // Overshoot is kept, because the next interval is added to the negative remainder
            // rather than replacing it.
            this.TileOutcomeDisplayCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            
            if (this.TileOutcomeDisplayCounter <= 0)
            {
                this.TileOutcomeDisplayCounter += M.Params.TileOutcomeDisplayTime + UtilRandom.randomInt(M.Params.TileOutcomeDisplayRandomRange);
                if (this.TileOutcomes != null && this.TileOutcomes.Count > 0)
                {
                    // The index steps by 1 within 0 to Count - 1, and with no outcomes it returns
                    // to 0.
                    this.TileOutcomeDisplayIndex = UtilMath.rotateInt(this.TileOutcomeDisplayIndex, 1, 0, this.TileOutcomes.Count - 1);
                }
                else
                {
                    this.TileOutcomeDisplayIndex = 0;
                }
            }
            this.TileOutcomeJuice.update(gameTime);

            this.Hover.update(gameTime);
            this.Scale = new Vector2(1.0f + this.Hover.Current * 0.1f);

            this.Slide.update(gameTime);

            // A type change at run time rebuilds sprite, decorations and fog before base.update
            // runs.
            if (this.P.Log.Reference.TileTypeIndex != this.CurrentTileTypeIndex)
            {
                this.initializeTileType(this.P.Log.Reference.TileTypeIndex);
            }

            base.update(gameTime);

            foreach (AgentTileDecoration deco in Decorations)
            {
                deco.update(gameTime);
            }
            // Bubbles are created once on the frame darkness appears and dropped when it ends, so
            // their random shapes last through the whole dark spell.
            if (this.P.Log.Reference.HasDarkness && this.DarknessBubbles.Count == 0)
            {
                this.startDarkness();
            }
            else if (!this.P.Log.Reference.HasDarkness && this.DarknessBubbles.Count > 0)
            {
                this.endDarkness();
            }

            if (this.P.Log.Reference.HasDarkness)
            {
                this.updateDarkness(gameTime);
            }

            foreach (Fog visCloud in this.FogClouds)
            {
                visCloud.update(gameTime);
            }
        }

        private void updateDarkness(GameTime gameTime)
        {
            foreach (DarknessBubble bubble in this.DarknessBubbles)
            {
                // Alpha must be set before bubble.update, which applies it to the color on that
                // frame.
                bubble.Alpha = this.P.Log.DarknessAlphaFactor;
                bubble.update(gameTime);
            }
        }

        private void startDarkness()
        {
            for (int i = 0; i < M.Params.DarknessBubbleCount; i++)
            {
                this.DarknessBubbles.Add(new DarknessBubble(P));
            }
        }

        private void endDarkness()
        {
            this.DarknessBubbles.Clear();
        }

        public void baseDraw(GameTime gameTime)
        {
            // Nothing is drawn for the tile while the debug flag hides foreground tiles.
            if (!M.Debug.isHidingForegroundTiles)
            {
                // Invalid selection takes precedence, and the plain selection frame is skipped
                // while the tile is highlighted, where drawHighlight draws instead.
                if (this.P.Log.Reference.IsSelected && this.P.Log.Reference.IsInvalidSelected)
                {
                    this.drawInvalidSelection();
                }
                else if (this.P.Log.Reference.IsSelected && !this.P.Log.Reference.IsHighlighted)
                {
                    this.drawSelection();
                }

                // The gamepad frame marks the focused tile only in gamepad mode and outside the
                // main menu.
                if (this.ID == M.Game.State.Board.GamepadSelectedTileId
                    && !M.Input.IsMousePrimaryUse
                    && M.Game.State.ScenarioTypeIndex != (int)ScenarioHandler.ScenarioType.MainMenu)
                {
                    this.drawGamepadSelection();
                }

                base.checkForDrawing();
                
                // Modded art is drawn with the negated id, using the base sprite's position,
                // source, color, rotation, origin, scale and layer.
                if (this.ModdedTextureId > 0)
                {
                    M.Draw.draw(-this.ModdedTextureId, base.DrawPosition,
                        base.Source, base.TextureColor,
                        base.Rotation, base.Origin, base.Scale,
                        base.UsedSpriteEffect, base.Layer);
                }
                else
                {
                    base.doDraw(gameTime);
                }
                if (this.P.Log.Reference.IsHighlighted)
                {
                    this.drawHighlight();
                }

                this.P.Log.Item.draw(gameTime);

                if (this.P.Log.Reference.HasDarkness)
                {
                    foreach (DarknessBubble bubble in this.DarknessBubbles)
                    {
                        bubble.draw(gameTime);
                    }
                }
                foreach (Fog visCloud in this.FogClouds)
                {
                    visCloud.draw(gameTime);
                }

                // The outcome icon shows only on tiles with item type 0 and while the index is
                // still inside the list, which guards against the list shrinking after the index
                // last moved.
                if (this.P.Log.Reference.ItemTypeIndex == 0
                    && this.TileOutcomes != null
                    && this.TileOutcomes.Count > 0
                    && this.TileOutcomeDisplayIndex >= 0
                    && this.TileOutcomeDisplayIndex < this.TileOutcomes.Count)
                {
                    this.drawOutcomeDisplay();
                }
            }
        }

        private void drawHighlight()
        {
            // Highlight, invalid-selection and selection frames come from row 0 of the tile
            // texture at columns 2, 1 and 0, drawn at the tile's center with its rotation and
            // scale.
            M.Draw.drawCentered(this.TextureId, this.P.BodilyPart.Center,
                new Rectangle(Source.Value.Width * 2, 0, Source.Value.Width, Source.Value.Height),
                Color.White, base.Rotation, base.Scale, base.Layer);
        }

        private void drawInvalidSelection()
        {
            M.Draw.drawCentered(this.TextureId, this.P.BodilyPart.Center,
                new Rectangle(Source.Value.Width, 0, Source.Value.Width, Source.Value.Height),
                Color.White, base.Rotation, base.Scale, base.Layer);
        }

        private void drawSelection()
        {
            M.Draw.drawCentered(this.TextureId, this.P.BodilyPart.Center,
                new Rectangle(0, 0, Source.Value.Width, Source.Value.Height),
                Color.White, base.Rotation, base.Scale, base.Layer);
        }

        private void drawGamepadSelection()
        {
            // Not drawn when TrailerVersion is set.
            if (!M.Params.TrailerVersion)
            {
                M.Draw.drawCentered(this.TextureId, this.P.BodilyPart.Center,
                    new Rectangle(167 * 10, 0, Source.Value.Width, Source.Value.Height),
                    Color.White, base.Rotation, base.Scale, base.Layer);
            }
        }

        private void drawOutcomeDisplay()
        {
            int curOutcomeTypeIndex = this.TileOutcomes.ElementAt(TileOutcomeDisplayIndex);
            // The icon sits 30 pixels above the tile center at 25% opacity, shifted, rotated and
            // scaled by the juice effect.
            M.Draw.drawCentered(M.Game.Items.ItemsByType[curOutcomeTypeIndex].getTextureId(), this.P.BodilyPart.Center + new Vector2(0, -30) + this.TileOutcomeJuice.Offset,
                M.Game.Items.ItemsByType[curOutcomeTypeIndex].getSource(),
                new Color(1.0f, 1.0f, 1.0f, 0.25f), this.TileOutcomeJuice.Rotation, this.TileOutcomeJuice.Scale, base.Layer);
        }
    }
}
