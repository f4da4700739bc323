/*
 * Renders an item on its tile and animates its reaction to selection. Each update looks up the
 * sprite for the tile's item type and tracks whether the tile is selected (focus). On focus
 * changes it drives the Flow curve. It keeps ItemJuice active while focused, forwards the craft
 * button's jitter, and combines Juice and Pop into scale and rotation. LogicalItem reads Juice,
 * Flow and Shake to place the item. notifySpawn and notifyCrafting replay Pop. Drawing adds a
 * circle backdrop and a sad border or highlight to the sprite, and skips item index 0 and items
 * that have finished travelling.
 */
using LORDELOR.agent;
using LORDELOR.common;
using BrushwoodBuddies.lib.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.items
{
    public class VisualItem : Visual
    {
        /// <summary>
        /// Created inactive, with slide 5 and flow 10.
        /// </summary>
        public ItemJuice Juice;
        /// <summary>
        /// A 0-to-1 curve. While nonzero it keeps the highlight drawn and the overlay layer, and
        /// LogicalItem turns it into a vertical offset.
        /// </summary>
        public Dynamic Flow;
        /// <summary>
        /// A damped oscillation from ±1 down to 0 that LogicalItem scales by
        /// ItemDiscardShakeOffsetY.
        /// </summary>
        public Dynamic Shake;
        /// <summary>
        /// Scale pulse from 1 to 1.5, then 0.9, then back to 1, added on top of the juice scale.
        /// </summary>
        public Dynamic Pop;

        public bool IsFocused;
        /// <summary>
        /// HasStartedFlow and HasEmittedDustOnce together make the landing dust fire once per flow.
        /// </summary>
        public bool HasStartedFlow;
        public bool HasEmittedDustOnce;

        #region derived properties

        public AgentItem P
        {
            get { return (AgentItem)Parent; }
        }

        public int Item
        {
            get { return P.Log.TileReference.Reference.ItemTypeIndex; }
        }

        public Tile TileReference
        {
            get { return P.Log.TileReference.P.Log.Reference; }
        }

        #endregion

        public VisualItem() : base(
            new BasicProperties(TextureName.Items, new Rectangle(0, 0, 50, 50), (int)LayerType.Main))
        {
            // Origin at the center of the 50×50 source.
            Origin = new Vector2(25);

            Juice = new ItemJuice(false, 5f, 10f);
            Flow = new Dynamic(
                Dynamic.Style.Sigmoid, 
                new[] { 0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1f },
                new[] { 0.01f, 0.02f, 0.04f, 0.08f, 0.04f, 0.02f, 0.01f });
            Shake = new Dynamic(
                Dynamic.Style.Sigmoid, 
                new[] { 0f,1f, -1f, 0.8f, -0.8f, 0.4f, -0.4f, 0.2f, -0.2f, 0.05f, -0.05f, 0f },
                new[] { 0.5f, 0.5f, 0.4f, 0.4f, 0.3f, 0.3f, 0.18f, 0.18f, 0.12f, 0.12f, 0.1f });
            Pop = new Dynamic(
                Dynamic.Style.Sigmoid, 
                new[] { 1f, 1.5f, 0.9f, 1f },
                new[] { 0.2f, 0.15f, 0.05f });

            IsFocused = false;
            HasStartedFlow = false;
            HasEmittedDustOnce = false;
        }

        #region utility methods

        public void notifySpawn()
        {
            Pop.reset(true);

            // Flow is swapped if it is not already swapped and the item is unfocused, otherwise
            // restarted. Either way the landing dust is re-armed.
            if (!Flow.IsSwapped && !IsFocused)
            {
                Flow.swap(true);
            }
            else
            {
                Flow.reset(true);
            }

            HasStartedFlow = true;
            HasEmittedDustOnce = false;
        }

        public void notifyCrafting()
        {
            Pop.reset(true);
            // Also re-arms the landing dust.
            M.Draw.Particles.getEmitter(ParticleEmitterName.Crafting).emitAt(P.BodilyPart.Center);
            HasEmittedDustOnce = false;
        }

        #endregion

        #region cycle methods

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // At least two item types are needed because an out-of-range item index falls back to
            // index 1.
            if (M.Game.Items.ItemsByType.Count >= 2)
            {
                int oldTextureId = TextureId;
                int currentItem = Item;
                if (Item < 0 || Item >= M.Game.Items.ItemsByType.Count)
                {
                    currentItem = 1;
                }

                TextureId = M.Game.Items.ItemsByType[currentItem].getTextureId();
                if (TextureId != oldTextureId)
                {
                    // The texture is fetched again only when the texture id changes.
                    Texture = M.Draw.Textures.get(TextureId);
                }
                Source = M.Game.Items.ItemsByType[currentItem].getSource();

                bool oldFocus = IsFocused;
                IsFocused = TileReference.IsSelected;

                if (IsFocused)
                {
                    HasStartedFlow = true;
                }

                if (!oldFocus && IsFocused)
                {
                    // A rising edge of focus re-arms the landing dust.
                    HasEmittedDustOnce = false;
                }

                Juice.IsActive = IsFocused;

                if (oldFocus != IsFocused)
                {
                    // Whether Flow is swapped or restarted depends on the new focus and its
                    // current swapped state.
                    if ((IsFocused && Flow.IsSwapped) || (!IsFocused && !Flow.IsSwapped))
                    {
                        Flow.swap(true, true);
                    }
                    else
                    {
                        Flow.reset(true);
                    }

                    // Focusing an item is slow, while unfocusing is fast.
                    Flow.ProgressFactor = IsFocused ? 1f : 2f;
                }

                // On the turn the craft button starts jittering, the juice jitters, subject to its
                // cooldown. Later in the phase the jitter curve is reset with false.
                if (M.Gui.IngameMenu.CraftButton.StartedJitteringThisTurn)
                {
                    Juice.jitter();
                }
                else if (M.Gui.IngameMenu.CraftButton.StartedJitteringPhase)
                {
                    Juice.DynJitter.reset(false);
                }

                Pop.update(gameTime);
                Shake.update(gameTime);
                Flow.update(gameTime);
                Juice.update(gameTime);

                // For example, inactive juice gives 1, and Pop at 1.5 makes the scale 1.5.
                Scale = Juice.Scale + new Vector2(Pop.Current - 1f);
                Rotation = Juice.Rotation; 
                
                // Travelling or focused items go to the overlay layer. Otherwise the item returns
                // to Main only once Flow is exactly 0, so an item flowing back keeps the overlay
                // layer until it lands.
                if (P.Mov.IsInTravelMovement || IsFocused)
                {
                    if (M.Gui.IsIngameInteractionAllowed)
                    {
                        Layer = (int)LayerType.MainOverlay;
                    }
                    else
                    {
                        Layer = (int)LayerType.MainOverlay;
                    }
                }
                else if (Flow.Current == 0)
                {
                    Layer = (int)LayerType.Main;
                }

                // As soon as an item flowed to its packed position, emit some additional dust at the item's bottom center.
                if (!HasEmittedDustOnce && HasStartedFlow && Flow.Current == 0 && Item != 0)
                {
                    // Clearing HasStartedFlow as well means the dust needs a new spawn or focus
                    // before it fires again.
                    HasEmittedDustOnce = true;
                    HasStartedFlow = false;
                    M.Draw.emitDustAt(P.BodilyPart.BottomCenter + new Vector2(8, 0), 25, false);
                }
            }
        }

        #endregion

        #region draw methods

        public override void doDraw(GameTime gameTime)
        {
            // Nothing is drawn when debug hides foreground tiles, for item index 0, or once the
            // item has arrived at the travel bubble.
            if (!M.Debug.isHidingForegroundTiles && Item != 0 && !P.Mov.BlockTravelMode)
            {
                // The circle backdrop is drawn only for unselected tiles, unless the option turns
                // it off.
                if (!TileReference.IsSelected && !M.Opts.TurnOffWhiteItemCircles)
                {
                    M.Draw.drawCentered(
                        (int)TextureName.Interface,
                        P.BodilyPart.Center,
                        new Rectangle(327, 469, 72, 72),
                        TileReference.IsSelected ? new Color(255, 66, 128) : new Color(1f, 1f, 1f, 1f),
                        Rotation,
                        Scale,
                        Layer);
                }

                // A sad tile gets a border in SadColor instead of the highlight.
                if (P.Log.TileReference.P.Log.Reference.markAsSad())
                {
                    drawItemBorder(M.Params.SadColor);
                }
                else if (TileReference.IsSelected || Flow.Current != 0)
                {
                    // The highlight is drawn while the tile is selected or while Flow is still
                    // nonzero.
                    M.Draw.drawCentered(
                        (int)TextureName.Interface,
                        P.BodilyPart.Center,
                        new Rectangle(257, 452, 70, 70),
                        new Color(1, 1, 1, UtilMath.force(Flow.Current, 0, 0)),
                        Rotation,
                        Scale,
                        Layer);
                }

                base.doDraw(gameTime);
            }
        }

        private void drawItemBorder(Color color)
        {
            // Uses the item's own texture, source, origin and transform, so the border matches the
            // sprite.
            M.Draw.drawBorder9(
                3,
                TextureId,
                P.BodilyPart.Position + Offset,
                Source,
                color,
                Rotation,
                Origin,
                Scale,
                UsedSpriteEffect,
                Layer);
        }

        #endregion
    }
}
