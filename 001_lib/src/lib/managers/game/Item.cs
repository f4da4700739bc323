/*
 * Describes one item type: its built-in index, its glitch-beam protection, its sound theme, its
 * base score and an optional list order. A modded item is one with ModdedTextureId above 0. It
 * takes its name, texture and icon cell from the Modded fields instead of from Index. getTextureId
 * and getSource together locate the 50x50 icon. CompareTo sorts items by OrderIndex.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;
using System;

namespace BrushwoodBuddies.lib.managers.game {
    public class Item : IComparable<Item> {
        
        public int Index;

        public bool IsProtectedFromGlitchBeam;

        public bool IsListed;

        public int OrderIndex;
        public SoundManagerImpl.ThemeType SoundTheme;

        public int BaseScore;

        public string TypeName { get { if (!IsModded) return ItemHandler.ItemTypes[Index].ToString(); return ""; } }

        // Modded Additions

        public string Name { get { if (!IsModded) return M.Gui.Localization.get(TextFlag.ItemNames, Index); return ModdedName; } }
        /// <summary>
        /// init sets ModdedTextureId to 0, so both constructors build unmodded items until the
        /// field is assigned.
        /// </summary>
        public bool IsModded { get { return ModdedTextureId > 0; } }

        public string ModdedName;
        public int ModdedIndex;
        public int ModdedTextureId; // 0 by default
        public Point ModdedTextureSourceStart;
        public int ModdedTextureItemsPerRow;



        public Item(int index, bool isProtectedFromGlitchBeam, SoundManagerImpl.ThemeType soundTheme, int baseScore) {
            // Both constructors start the item unlisted with OrderIndex -1. Only setOrder makes it
            // listed.
            init(index, isProtectedFromGlitchBeam, true, -1, soundTheme, baseScore);
        }
        public Item(int index, bool isProtectedFromGlitchBeam, int baseScore) {
            // Without a theme argument, the sound theme defaults to Water.
            init(index, isProtectedFromGlitchBeam, true, -1, SoundManagerImpl.ThemeType.Water, baseScore);
        }

        public void setOrder(int orderIndex) {
            IsListed = true;
            OrderIndex = orderIndex;
        }

        private void init(int index, bool isProtectedFromGlitchBeam, bool isExcludedFromOrder, int orderIndex, SoundManagerImpl.ThemeType soundTheme, int baseScore) {
            Index = index;

            IsProtectedFromGlitchBeam = isProtectedFromGlitchBeam;

            IsListed = !isExcludedFromOrder;
            OrderIndex = orderIndex;

            SoundTheme = soundTheme;

            BaseScore = baseScore;

            ModdedIndex = 0;
            ModdedTextureId = 0;
            ModdedTextureSourceStart = Point.Zero;
            ModdedTextureItemsPerRow = 1;
        }

        public int getTextureId() {
            if (!IsModded) {
                return (int)TextureName.Items;
            }
            // Modded items return their texture id negated, so id 3 gives -3.
            return -ModdedTextureId;
        }
        public Rectangle getSource() {
            // The breakIndex point is scaled by 50 pixels per cell and, for modded items, shifted
            // by ModdedTextureSourceStart. For example, a point (2,1) gives a source of
            // (100,50,50,50) for a built-in item, or (300,50,50,50) for a modded item starting at
            // (200,0).
            Point indexPoint = Util.breakIndex(IsModded ? ModdedIndex : Index, IsModded ? ModdedTextureItemsPerRow : M.Params.ItemIconsPerRow);
            return new Rectangle((IsModded ? ModdedTextureSourceStart.X : 0) + indexPoint.X * 50, (IsModded ? ModdedTextureSourceStart.Y : 0) + indexPoint.Y * 50, 50, 50);
        }

        /// <summary>
        /// Sorts ascending by OrderIndex, and this item sorts before null. Items never given
        /// setOrder keep -1, so they precede every listed item that has a non-negative order.
        /// </summary>
        public int CompareTo(Item other) {
            if (other == null) {
                return -1;
            }
            if (OrderIndex < other.OrderIndex) {
                return -1;
            } else if (OrderIndex > other.OrderIndex) {
                return 1;
            }
            return 0;
        }
    }
}
