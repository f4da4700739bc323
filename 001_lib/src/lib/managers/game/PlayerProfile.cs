/*
 * Keeps one player's saved profile: a generated local id, a display name, time counters,
 * achievement and leaderboard managers, the identifiers of solved modded scenarios, and
 * per-container lists of discovered items. Discovered items are grouped by container identifier.
 * getContainerIdentifier maps a modded scenario to its own identifier and every other scenario to
 * the shared default container, so the current scenario decides which list the lookup, add and
 * remove methods touch. Containers are created on demand. prepareBeforeSave must run before saving
 * to drop unlisted item types and reset the containers of modded scenarios that forbid saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrushwoodBuddies.lib.managers.game
{
    public class PlayerProfile
    {
        public string LocalID;
        public string Name;
        public float TimeOverall;
        public float TimeIngame;
        public List<DiscoveredItemIndexContainer> DiscoveredItems;
        public AchievementManager Achievements;
        public LeaderboardCollectionManager Leaderboards;
        public List<String> SolvedModdedScenarios;


        public PlayerProfile()
        {
            LocalID = "u" + UtilRandom.randomCode(20, false);
            // The name is set and then validated, so a generated name whose length falls outside
            // the allowed range is replaced at once.
            setRandomDefaultName();
            validatePlayerName();
            TimeOverall = 0;
            TimeIngame = 0;
            DiscoveredItems = new List<DiscoveredItemIndexContainer>();
            Leaderboards = new LeaderboardCollectionManager();
            Achievements = new AchievementManager();
            SolvedModdedScenarios = new List<string>();
        }

        public void refreshSteamID()
        {
        }

        public void prepareBeforeSave()
        {
            foreach (var container in DiscoveredItems) {
                // The loop runs backwards so that RemoveAt only shifts entries that have already
                // been visited.
                for (var i = container.DiscoveredItems.Count - 1; i >= 0; i--) {
                    var itemType = container.DiscoveredItems[i];
                    // Indices outside the ItemsByType range are kept; only known types whose
                    // IsListed is false are removed.
                    if (itemType >= 0 && itemType < M.Game.Items.ItemsByType.Count && !M.Game.Items.ItemsByType[itemType].IsListed ) {
                        container.DiscoveredItems.RemoveAt(i);
                    }
                }
            }

            // Every modded scenario that forbids saving has its container cleared through
            // resetDiscoveredItems, whether or not it was played.
            foreach (var scenario in M.Game.Scenarios.Scenarios) {
                if (scenario.IsModded && !scenario.IsSavingAllowed) {
                    resetDiscoveredItems(scenario.Identifier);
                }
            }
        }

        public void validatePlayerName()
        {
            // Names must be 1 to 25 characters long. A new localized default is tried first; if
            // that is still out of range, "Player" plus a random code is used.
            if (Name.Length < 1 || Name.Length > 25) {
                setRandomDefaultName();
            }
            if (Name.Length < 1 || Name.Length > 25) {
                Name = "Player" + UtilRandom.randomCode(5, true);
            }
        }

        /// <summary>
        /// Returns the first container whose identifier matches, or appends a new one and returns
        /// it, so the result is never null.
        /// </summary>
        public DiscoveredItemIndexContainer getContainer(string identifier)
        {
            foreach (var container in DiscoveredItems) {
                if (container.ContainerIdentifier == identifier)
                    return container;
            }

            DiscoveredItems.Add(new DiscoveredItemIndexContainer(identifier));
            return DiscoveredItems.Last();
        }

        public void setRandomDefaultName()
        {
            Name = M.Gui.Localization.get(TextFlag.Options, 0) + UtilRandom.randomCode(5, true);
        }

        public void notifyCreation()
        {
            Achievements.validate();
            refreshSteamID();
        }

        public void notifyLoad()
        {
            Leaderboards.notifyLoad();
            Achievements.validate();
            refreshSteamID();
        }

        /// <summary>
        /// When the current scenario has no container yet, an empty one is added as a side effect
        /// and the item counts as undiscovered.
        /// </summary>
        public bool isItemDiscovered(int itemIndex)
        {
            var containerIdentifier = getContainerIdentifier(M.Game.State.Scenario);
            foreach (var container in DiscoveredItems) {
                if (container.ContainerIdentifier == containerIdentifier)
                    return container.contains(itemIndex);
            }
            DiscoveredItems.Add(new DiscoveredItemIndexContainer(containerIdentifier));
            return false;
        }

        public void notifyItemAppearance(int itemIndex, bool doParticleEffect)
        {
            var doesContainerExist = false;
            var containerIdentifier = getContainerIdentifier(M.Game.State.Scenario);
            var isModded = M.Game.State.Scenario.IsModded;
            foreach (var container in DiscoveredItems) {
                if (container.ContainerIdentifier == containerIdentifier) {
                    // Non-modded scenarios always record the item. A modded scenario records it
                    // unless its container is the default one, which only happens when its
                    // Identifier equals the default identifier.
                    if (!isModded || (isModded && container.ContainerIdentifier != M.Params.DefaultDiscoveredItemsContainerIdentifier))
                        container.notifyItemAppearance(itemIndex, doParticleEffect);
                    // The Explorer achievement and the Steam stat both receive the default
                    // container's total count, and only when a non-modded scenario is being
                    // played.
                    if (!isModded && container.ContainerIdentifier == M.Params.DefaultDiscoveredItemsContainerIdentifier) {
                        M.Game.Player.Achievements.notifyState(AchievementManager.AchievementType.Explorer, container.DiscoveredItems.Count);
                        M.Steam.setStat(SteamManagerImpl.SteamStatFlagType.TotalItemsUnlocked.ToString(), container.DiscoveredItems.Count);
                    }
                    doesContainerExist = true;
                    break;
                }
            }
            // A new container records the first item, but the achievement and the stat are not
            // updated on this path.
            if (!doesContainerExist) {
                DiscoveredItems.Add(new DiscoveredItemIndexContainer(containerIdentifier));
                DiscoveredItems.Last().notifyItemAppearance(itemIndex, doParticleEffect);
            }
        }

        /// <summary>
        /// If the current scenario has no container, nothing happens and no container is created.
        /// </summary>
        public void removeItemAppearance(int itemIndex)
        {
            var containerIdentifier = getContainerIdentifier(M.Game.State.Scenario);
            foreach (var container in DiscoveredItems) {
                if (container.ContainerIdentifier == containerIdentifier) {
                    container.removeItemAppearance(itemIndex);
                    break;
                }
            }
        }

        /// <summary>
        /// Only the first matching container is reset. An unknown identifier is ignored.
        /// </summary>
        public void resetDiscoveredItems(string identifier)
        {
            foreach (var container in DiscoveredItems) {
                if (container.ContainerIdentifier == identifier) {
                    container.reset();
                    return;
                }
            }
        }

        /// <summary>
        /// For example, a modded scenario with Identifier "x" uses container "x", while any
        /// non-modded scenario uses the default container identifier.
        /// </summary>
        public string getContainerIdentifier(Scenario scenario)
        {
            return scenario.IsModded ? scenario.Identifier : M.Params.DefaultDiscoveredItemsContainerIdentifier;
        }
    }
}
