/*
 * Models one board cell: its terrain type, the item lying on it, selection and highlight flags,
 * and five slots for creatures bound to it. While a tile has no item, update runs a timer that
 * sparkles and then explores the tile, sampling an item from the tile type's sampler and raising
 * TileItemChange through GameEventHandler. Selection and highlight changes made through the
 * properties raise events that GameEventHandler passes to board state and tile visuals;
 * changeSelectionBypassed changes the selection silently. The type and item indices are not
 * serialized directly: prepareBeforeSaving turns them into string flags, and prepareAfterLoading
 * maps them back, with fallbacks for unknown flags.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
    public class Tile
    {
        #region members

        /// <summary>
        /// Not saved; TileTypeIndexFlag carries it across a save, converted through the game's tile
        /// map.
        /// </summary>
        [XmlIgnore]
        public int TileTypeIndex;
        public string TileTypeIndexFlag;
        public int ID;
        public int IndexX;
        public int IndexY;
        public bool IsTravelTile;
        public int ExplorationCounter;
        /// <summary>
        /// Five creature ID slots, where -1 means empty; init fills them.
        /// </summary>
        public int[] BoundCreatureIDs;

        /// <summary>
        /// Not saved; ItemTypeIndexFlag carries it across a save through the item map. The value 0
        /// means the tile has no item yet.
        /// </summary>
        [XmlIgnore]
        public int ItemTypeIndex;
        public string ItemTypeIndexFlag;

        /// <summary>
        /// WasSelected keeps the selection value from before the last change; both the IsSelected
        /// setter and changeSelectionBypassed update it.
        /// </summary>
        protected bool isSelected;
        public bool WasSelected;
        protected bool isHighlighted;
        protected bool isInvalidSelected;

        /// <summary>
        /// Filled by update from the tile type's sampler outcomes while the tile is empty, and set
        /// back to null once an item is present; not saved.
        /// </summary>
        [XmlIgnore]
        public List<int> ExplorationOutcomes;

        #endregion

        #region getter methods

        /// <summary>
        /// Builds a new wrapper from the current index on every read.
        /// </summary>
        public UtilEnum.EnumWrapper<TileHandler.TileType> TileType
        {
            get
            {
                return UtilEnum.parseType<TileHandler.TileType>(TileTypeIndex, TileHandler.TileTypes);
            }
        }

        public UtilEnum.EnumWrapper<ItemHandler.ItemType> Item
        {
            get
            {
                return UtilEnum.parseType<ItemHandler.ItemType>(ItemTypeIndex, ItemHandler.ItemTypes);
            }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {               
                // Setting the same value does nothing. A real change stores the old value in
                // WasSelected, then raises TileSelectionStateChange with this tile's ID and plays
                // a click.
                if (isSelected != value)
                {
                    WasSelected = isSelected;
                    isSelected = value;
                    
                    M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileSelectionStateChange, ID);
                    M.Sound.play(SoundName.Click);
                }
            }
        }

        [XmlIgnore]
        public bool IsHighlighted
        {
            get
            {
                return isHighlighted;
            }
            set
            {
                // Only a real change raises TileHighlightStateChange; GameEventHandler uses the ID
                // to index the map tile list.
                if (isHighlighted != value)
                {
                    isHighlighted = value;
                    M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileHighlightStateChange, ID);
                }
            }
        }

        [XmlIgnore]
        public bool IsInvalidSelected
        {
            get
            {
                return isInvalidSelected;
            }
            set
            {
                // Unlike the other two flags, this setter raises no event and plays no sound.
                if (isInvalidSelected != value)
                {
                    isInvalidSelected = value;
                }
            }
        }

        public bool HasDarkness
        {
            get
            {
                // Any bound creature ID, controlled or not, keeps this tile free of darkness even
                // when the board has darkness.
                return M.Game.State.Board.HasDarkness && getCreatureCount() == 0;
            }
        }

        #endregion

        #region object management

        /// <summary>
        /// init is not called here, so BoundCreatureIDs and the other fields keep their defaults
        /// unless loaded data fills them.
        /// </summary>
        protected Tile()
        {
        }


        public Tile(int tileTypeIndex, int indexX, int indexY, int id, bool travelTile)
        {
            init(tileTypeIndex, indexX, indexY, id, travelTile);
        }

        private void init(int tileTypeIndex, int indexX, int indexY, int id, bool travelTile)
        {
            TileTypeIndex = tileTypeIndex;
            IndexX = indexX;
            IndexY = indexY;
            ID = id;
            IsTravelTile = travelTile;
            // Index 0 is what update and explore treat as no item, so a new tile starts empty and
            // begins auto-exploration.
            ItemTypeIndex = 0;
            isSelected = false;
            WasSelected = false;
            isHighlighted = false;
            isInvalidSelected = false;

            BoundCreatureIDs = new int[5];
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                BoundCreatureIDs[i] = -1;
            }

            ExplorationCounter = 0;
        }


        public void prepareBeforeSaving()
        {
            // A save therefore holds map flags, not raw indices.
            TileTypeIndexFlag = M.Game.TileMap.get1(TileTypeIndex);
            ItemTypeIndexFlag = M.Game.ItemMap.get1(ItemTypeIndex);
        }

        public void prepareAfterLoading()
        {
            // If a saved flag is not found in the map, the tile falls back to ForestTrees and the
            // item to None, so a save with an unknown flag still loads.
            int val0 = 1;
            if (M.Game.TileMap.tryGet2(TileTypeIndexFlag, out val0, 0))
            {
                TileTypeIndex = val0;
            }
            else
            {
                TileTypeIndex = (int)TileHandler.TileType.ForestTrees; //robustness
            }

            int val1 = 1;
            if (M.Game.ItemMap.tryGet2(ItemTypeIndexFlag, out val1, 0))
            {
                ItemTypeIndex = val1;
            }
            else
            {
                ItemTypeIndex = (int)ItemHandler.ItemType.None;  //robustness
            }
        }

        #endregion

        #region methods

        public void update(GameTime gameTime)
        {
            if (ItemTypeIndex == 0)
            {
                // The outcome list is built once per empty period, only when it is null or empty,
                // with one entry per sampler outcome.
                if (ExplorationOutcomes == null ||
                    ExplorationOutcomes.Count == 0)
                {
                    if (ExplorationOutcomes == null)
                    {
                        ExplorationOutcomes = new List<int>();
                    }
                    foreach (SampleOutcome sampler in M.Game.Tiles.ItemSamplers[TileTypeIndex].Outcomes)
                    {
                        ExplorationOutcomes.Add(sampler.OutcomeIndex);
                    }
                }

                // A counter of 0 marks the first frame of a wait, so the sparkle emitter starts at
                // this tile's center once per wait.
                if (ExplorationCounter == 0)
                {
                    M.Draw.Particles.getEmitter(ParticleEmitterName.Sparkle).startEmitting(M.Map.Board.Tiles.Tiles[ID].BodilyPart.Center);
                }
                ExplorationCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Example: with 3000 ms to wait and 16 ms frames, exploration happens on the frame
                // that lifts the counter to 3008. The counter resets first, so if sampling leaves
                // the item at 0, the next frame restarts the sparkle and the wait.
                if (ExplorationCounter >= M.Params.TimeUntilAutoExploration)
                {
                    ExplorationCounter = 0;
                    explore(true);
                    // A selected tile that just received an item has the craft button re-read the
                    // selection.
                    if (IsSelected)
                    {
                        M.Gui.IngameMenu.CraftButton.notifySelectionChange();
                    }
                }
            }
            else
            {
                // Once the tile holds an item, the timer and the outcome list are dropped.
                ExplorationCounter = 0;
                ExplorationOutcomes = null;
            }
        }

        /// <summary>
        /// Explores the tile for an item (e.g. "water drop"), respectively its outcome
        /// </summary>
        public void explore(bool sendNotification)
        {
            // An occupied tile keeps its item. The sparkle emitter is stopped and cleared in
            // either case, and with sendNotification the current item index becomes the
            // TileItemChange data, which GameEventHandler also handles as ItemAppears.
            if (ItemTypeIndex == 0)
            {
                sampleItem(TileTypeIndex);
            }

            M.Draw.Particles.getEmitter(ParticleEmitterName.Sparkle).stopEmitting();
            M.Draw.Particles.getEmitter(ParticleEmitterName.Sparkle).clearParticles();

            if (sendNotification)
            {
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileItemChange, ItemTypeIndex);
            }
        }

        public void sampleItem(int tileTypeIndex)
        {
            // Campaign scenarios use sampleCampaignHack, modded scenarios and ScoreDiscardSteppe
            // use sampleScoreModeHack, and all others sample directly from the tile type's
            // sampler.
            if (M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                sampleCampaignHack(tileTypeIndex);
            }
            else if (M.Game.State.Scenario.IsModded ||
                     M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.ScoreDiscardSteppe)
            {
                sampleScoreModeHack(tileTypeIndex);
            }
            else
            {
                ItemTypeIndex = M.Game.Tiles.ItemSamplers[tileTypeIndex].sampleOutcome();
            }

            //trigger first appaerance notification
            if (ID < M.Map.Board.Tiles.Tiles.Count)
            {
                // Runs only when ID is below the map tile count, so a tile without a matching map
                // entry skips the spawn notice instead of indexing out of range.
                M.Map.Board.Tiles.Tiles[ID].Log.Item.Vis.notifySpawn();
            }
        }

        private void sampleCampaignHack(int tileTypeIndex)
        {
            // On campaign board 2, every sampled tile yields Tree, whatever its tile type.
            if (M.Game.State.BoardIndex == 2)
            {                
                ItemTypeIndex = (int)ItemHandler.ItemType.Tree;
                return;
            }
            ItemTypeIndex = M.Game.Tiles.ItemSamplers[tileTypeIndex].sampleOutcome();
        }

        private void sampleScoreModeHack(int tileTypeIndex)
        {
            // Chocolate tiles always yield RabbitPetterDroppings; other tile types use the normal
            // sampler.
            if (tileTypeIndex == (int)TileHandler.TileType.Chocolate)
            {
                ItemTypeIndex = (int)ItemHandler.ItemType.RabbitPetterDroppings;
                return;
            }
            ItemTypeIndex = M.Game.Tiles.ItemSamplers[tileTypeIndex].sampleOutcome();
        }

        #endregion

        #region register methods

        public void changeSelectionBypassed(bool value)
        {
            // Raises no TileSelectionStateChange and plays no sound, unlike IsSelected.
            // WasSelected is updated even when the value is unchanged, so calling this twice with
            // true leaves WasSelected true.
            WasSelected = isSelected;
            isSelected = value;
        }

        public void changeHighlightedBypassed(bool value)
        {
            // Goes through the IsHighlighted property, so a real change still raises
            // TileHighlightStateChange.
            IsHighlighted = value;
        }

        public void changeInvalideSelectionBypassed(bool value)
        {
            IsInvalidSelected = value;
        }


        public void bindCreature(int creatureID)
        {
            // Fills only the first empty slot. When all five slots are taken the ID is not stored,
            // and there is no duplicate check, so the same ID can occupy two slots.
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] == -1)
                {
                    BoundCreatureIDs[i] = creatureID;
                    break;
                }
            }
        }
        public void unbindCreatures()
        {
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                BoundCreatureIDs[i] = -1;
            }
        }
        public void unbindCreature(int creatureID)
        {
            // Clears every slot holding this ID, so a duplicated binding is removed entirely.
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] == creatureID)
                {
                    BoundCreatureIDs[i] = -1;
                }
            }
        }

        public int getPositionIndexForCreature(int creatureID)
        {
            // Returns the first matching slot, 0 to 4, or -1 when the creature is not bound.
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] == creatureID)
                {
                    return i;
                }
            }

            return -1;
        }

        //-aux-

        public bool markAsSad()
        {
            // True only when at least one bound creature is controlled and none of the controlled
            // ones is happy; a tile whose bound creatures are all uncontrolled is not sad.
            return getControlledCreatureCount() > 0 && getControlledHappyCreaturesCount() == 0;
        }

        public int getCreatureCount()
        {
            int count = 0;
            // Counts every non-negative ID, whether or not the creature handler knows it as
            // controlled.
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] >= 0)
                {
                    count++;
                }
            }
            return count;
        }

        public int getControlledCreatureCount()
        {
            int count = 0;
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                // Counts only IDs the creature handler resolves to a controlled creature; a bound
                // ID that resolves to null is skipped.
                if (BoundCreatureIDs[i] >= 0 &&
                    M.Game.State.Creatures.getControlledCreatureByID(BoundCreatureIDs[i]) != null)
                {
                    count++;
                }
            }
            return count;
        }

        public int getControlledHappyCreaturesCount()
        {
            int count = 0;
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] >= 0)
                {
                    Creature c = M.Game.State.Creatures.getControlledCreatureByID(BoundCreatureIDs[i]);
                    if (c != null && c.IsHappy)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public List<Creature> getControlledCreatures()
        {
            // Returns a new list in slot order, with unresolved IDs left out; a tile with no bound
            // creatures yields an empty list.
            List<Creature> creatures = new List<Creature>();
            for (int i = 0; i < BoundCreatureIDs.Length; i++)
            {
                if (BoundCreatureIDs[i] >= 0)
                {
                    Creature c = M.Game.State.Creatures.getControlledCreatureByID(BoundCreatureIDs[i]);
                    if (c != null)
                    {
                        creatures.Add(c);
                    }
                }
            }
            return creatures;
        }

        public override string ToString()
        {
            // Uses the enum names of wrappers built from the current indices.
            return TileType.EnumType.ToString() + " (Item: " + Item.EnumType.ToString() + ")";
        }

        #endregion
    }
}
