/*
 * Shows a row of item buttons for a recipe. show builds buttons from incoming item ids then
 * outgoing ones, after dropping stair item types, and records an info-icon id for each gap between
 * neighbors. update lays the row out horizontally around Position, either centered or growing to
 * one side, with gap and scale interpolated by the screen's resolution trim factor. draw renders
 * the buttons, the icons between them and item names on hover or selection. Rows with more than
 * six buttons are neither updated nor drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers.draw;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class RecipeLine
    {
        /// <summary>
        /// Incoming items come first, then outgoing ones, in list order. The index is also each
        /// button's MenuOrderIndex.
        /// </summary>
        public List<ButtonItem> ItemButtons;
        /// <summary>
        /// InfoIconIds[i - 1] is drawn between buttons i - 1 and i. Icon 1 separates incoming
        /// items, 0 sits between the last incoming and first outgoing item, and 2 is used among
        /// several outgoing items.
        /// </summary>
        public List<int> InfoIconIds;
        public Vector2 Position;
        public int Layer;

        /// <summary>
        /// Passed through to every ButtonItem created in show.
        /// </summary>
        public bool IsRespectingDiscovery;

        public float Factor;

        public bool IsCentered;
        public bool IsGrowingLeft;
        public bool IsShowingNamesOfUnknownItems;

        /// <summary>
        /// Centered row that hides the names of undiscovered items.
        /// </summary>
        public RecipeLine(int layer, bool respectsDiscovery)
        {
            init(layer, respectsDiscovery, true, true, false);
        }

        /// <summary>
        /// Side-anchored row that shows names even for undiscovered items.
        /// </summary>
        public RecipeLine(int layer, bool respectsDiscovery, bool isGrowingLeft)
        {
            init(layer, respectsDiscovery, false, isGrowingLeft, true);
        }

        private void init(int layer, bool respectsDiscovery, bool isCentered, bool isGrowingLeft, bool showsNames)
        {
            IsRespectingDiscovery = respectsDiscovery;
            ItemButtons = new List<ButtonItem>();
            InfoIconIds = new List<int>();
            Position = Vector2.Zero;
            Layer = layer;
            Factor = 1.0f;
            IsCentered = isCentered;
            IsGrowingLeft = isGrowingLeft;
            IsShowingNamesOfUnknownItems = showsNames;
        }

        public void update(GameTime gameTime)
        {
            // Clamps the row so its center stays at least 25 pixels above the bottom screen edge.
            if (Position.Y + 25 > M.Screen.RealScreenSize.Y)
            {
                Position = new Vector2(Position.X, M.Screen.RealScreenSize.Y - 25);
            }

            // layout
            var itemGap = getItemOutcomeButtonGap();
            // Example: 3 buttons of size 60 with gap 10 give length 200 and offsetX -70, so the
            // centers fall at -70, 0 and 70 relative to Position.
            var totalLength = ItemButtons.Count * M.Params.ItemOutcomeButtonSize + (ItemButtons.Count - 1) * itemGap;
            var offsetX = -totalLength / 2 + M.Params.ItemOutcomeButtonSize / 2f;
            if (!IsCentered)
            {
                // Continuing the example: growing right adds 100 - 30, so the first button is
                // centered on Position. Growing left adds -100 + 30, giving -140, so the last
                // button is centered on Position.
                offsetX += (IsGrowingLeft ? -1f : 1f) * (totalLength / 2) + (IsGrowingLeft ? 1f : -1f) * M.Params.ItemOutcomeButtonSize / 2f;
            }

            for (int i = 0; i < ItemButtons.Count; i++)
            {
                ItemButtons[i].Position = Position + new Vector2(offsetX + i * (M.Params.ItemOutcomeButtonSize + itemGap), 0);
                ItemButtons[i].BaseScale = new Vector2(getItemOutcomeScale());
                // Rows of more than six buttons are laid out but never updated, matching draw.
                if (ItemButtons.Count <= 6)
                {
                    ItemButtons[i].update(gameTime);
                }
            }
        }

        private float getItemOutcomeButtonGap()
        {
            // Linear interpolation: a trim factor of 0 gives the minimum gap and 1 gives the
            // maximum.
            return M.Params.ItemOutcomeButtonGapMin + (M.Params.ItemOutcomeButtonGapMax - M.Params.ItemOutcomeButtonGapMin) * M.Screen.ResolutionTrimFactor;
        }

        private float getItemOutcomeScale()
        {
            // Same interpolation for button scale.
            return M.Params.ItemOutcomeScaleMin + (M.Params.ItemOutcomeScaleMax - M.Params.ItemOutcomeScaleMin) * M.Screen.ResolutionTrimFactor;
        }

        public void draw(GameTime gameTime)
        {
            if (ItemButtons.Count <= 6)
            {
                for (int i = 0; i < ItemButtons.Count; i++)
                {
                    ButtonItem button = ItemButtons[i];

                    button.draw(gameTime);

                    if (i > 0)
                    {
                        drawInfoIcon(InfoIconIds[i - 1], ItemButtons[i - 1].Position, ItemButtons[i].Position);
                    }

                    // Names appear only on hover, selection or menu selection, and only for
                    // discovered items unless the row shows unknown names.
                    if (IsShowingNamesOfUnknownItems || M.Game.Player.isItemDiscovered(button.ItemID))
                    {
                        if (button.IsSelected || button.InputHover.IsActive || button.IsMenuSelected)
                        {
                            // Drawn 30 pixels above the button, slightly tilted, with a dark
                            // outline whose alpha follows the button's alpha.
                            M.Draw.drawTextCentered(
                                FontName.Normal,
                                M.Game.Items.ItemsByType[button.ItemID].Name,
                                button.Position + new Vector2(0, -30),
                                new Color(255, 255, 255, (int)button.Color.A),
                                -0.015f * UtilMath.Rotation360,
                                Vector2.One,
                                SpriteEffects.None,
                                8,
                                2,
                                new Color(15, 20, 27, (int)button.Color.A)
                            );
                        }
                    }
                }
            }
        }

        private void drawInfoIcon(int iconId, Vector2 posLeft, Vector2 posRight)
        {
            // Horizontal midpoint of the two buttons, at the left button's height.
            var middle = new Vector2(posLeft.X + (posRight.X - posLeft.X) / 2, posLeft.Y);
            // Icons are 18-pixel tiles stacked every 19 pixels, so icon 2 starts at y 611.
            M.Draw.drawCentered(
                TextureName.Interface,
                middle,
                new Rectangle?(new Rectangle(290, 573 + 19 * iconId, 18, 18)),
                Color.White,
                0.0f,
                Vector2.One,
                Layer);
        }

        /// <summary>
        /// If no outgoing items remain after sanitizing, the row ends up empty, even when incoming
        /// items exist.
        /// </summary>
        public void show(List<int> tempIncoming, List<int> tempOutcoming, bool isIngame)
        {
            this.ItemButtons.Clear();
            this.InfoIconIds.Clear();

            // sanitize
            var incoming = tempIncoming.clone();
            var outcoming = tempOutcoming.clone();
            // Removals are applied to the results of clone, not to the lists passed in.
            removeInvalidItems(incoming);
            removeInvalidItems(outcoming);

            // Set buttons
            if (outcoming.Count > 0)
            {
                foreach (int itemId in incoming)
                {
                    this.ItemButtons.Add(
                        new ButtonItem(
                            itemId,
                            true,
                            isIngame,
                            IsRespectingDiscovery)
                        );
                }

                // add incoming/outcoming information
                if (incoming.Count > 0)
                {
                    for (int i = 1; i < ItemButtons.Count; i++)
                    {
                        InfoIconIds.Add(1);
                    }
                }
                if (incoming.Count > 0 && outcoming.Count > 0)
                {
                    InfoIconIds.Add(0);
                }

                foreach (int itemId in outcoming)
                {
                    this.ItemButtons.Add(
                        new ButtonItem(
                            itemId,
                            true,
                            isIngame,
                            IsRespectingDiscovery)
                        );
                    // Only outgoing buttons get BlocksHistory.
                    ItemButtons.Last().BlocksHistory = true;
                }

                if (outcoming.Count > 1)
                {
                    for (int i = incoming.Count; i < ItemButtons.Count; i++)
                    {
                        InfoIconIds.Add(2);
                    }
                }
            }

            for (int i = 0; i < ItemButtons.Count; i++)
            {
                ItemButtons[i].MenuLine = 1;
                ItemButtons[i].MenuOrderIndex = i;
            }
        }

        private void removeInvalidItems(List<int> items)
        {
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items.ElementAt(i) == (int)game.ItemHandler.ItemType.Upstairs || items.ElementAt(i) == (int)game.ItemHandler.ItemType.Downstairs)
                {
                    items.RemoveAt(i);
                }
            }
        }

        public void hide(bool isIngame)
        {
            // Empty lists leave the row with no buttons and no icons.
            this.show(new List<int>(), new List<int>(), isIngame);
        }

        public void setVisibility(bool visible)
        {
            // Only affects buttons currently in the row. Buttons made by a later show are not
            // changed by this call.
            foreach (ButtonItem b in ItemButtons)
            {
                b.Visible = visible;
            }
        }
    }
}
