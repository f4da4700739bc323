/*
 * Records which nonzero item indices have appeared for one container, kept as a list without
 * duplicates. The first appearance of an index can notify the recipes button, unless particles
 * were declined or the current board blocks discovery particles.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.managers.game {

    public class DiscoveredItemIndexContainer {

        public string ContainerIdentifier;
        public List<int> DiscoveredItems;



        /// <summary>
        /// Leaves DiscoveredItems null, so reset, contains and the notify methods need the list
        /// assigned first.
        /// </summary>
        protected DiscoveredItemIndexContainer() {

        }
        public DiscoveredItemIndexContainer(string identifier) {
            ContainerIdentifier = identifier;

            DiscoveredItems = new List<int>();
        }

        public void reset() {
            DiscoveredItems.Clear();
        }
        public bool contains(int itemIndex) {
            return DiscoveredItems.Contains(itemIndex);
        }
        public void notifyItemAppearance(int itemIndex, bool doParticleEffect) {
            // Index 0 is never recorded or removed.
            if (itemIndex != 0) {
                // Only a first appearance is added and can trigger the notification. Repeat
                // appearances do nothing.
                if (!DiscoveredItems.Contains(itemIndex)) {
                    DiscoveredItems.Add(itemIndex);

                    if (doParticleEffect) {
                        if (!M.Game.State.Board.IsBlockDiscoveryParticles) {
                            M.Gui.IngameMenu.RecipesButton.notifyItemDiscovery(itemIndex);
                        }
                    }
                }
            }
        }
        public void removeItemAppearance(int itemIndex) {
            if (itemIndex != 0) {
                if (DiscoveredItems.Contains(itemIndex)) {
                    DiscoveredItems.Remove(itemIndex);
                }
            }
        }
    }
}
