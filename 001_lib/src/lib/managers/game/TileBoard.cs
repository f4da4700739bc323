using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using BrushwoodBuddies.lib.agent.tiles;
using System.Xml.Serialization;
using BrushwoodBuddies.lib.agent.creatures;

namespace BrushwoodBuddies.lib.managers.game
{
    /// <summary>
    /// A board is a 2-dimensional arrangement of tiles. Each tile has its own position and can optionally reference an item. Satisfying a certain combination of items grants some outcome items, which vanish after some time.
    /// </summary>
    public class TileBoard
    {
        /// <summary>
        /// Declares the types of tile boards.
        /// </summary>        
        public enum EnvironmentType
        {
            None,
            Forest,
            Steppe,
            Village,
            MagicalForest,
            MageTower,
        }

        /// <summary>
        /// Holds the current board's index.
        /// </summary>
        public int InstanceBoardIndex;

        [XmlIgnore]
        public int BoardIndex
        {
            get { return M.Game.State.BoardIndex; }
            set { M.Game.State.BoardIndex = value; }
        }

        /// <summary>
        /// Gets or sets whether this board counts towards happiness evaluation. A Stargazer not included in this is still considered happy while it remains on this board.
        /// </summary>
        public bool IsHappinessRelevant;

        /// <summary>
        /// The type index of the current tile board's base type (includes Forest, Village, Steppe, Magical Forest, Mage Tower). This references the Environment property.
        /// </summary>
        public int EnvironmentTypeIndex;

        public static EnvironmentType[] EnvironmentTypes = (EnvironmentType[])Enum.GetValues(typeof(EnvironmentType));

        /// <summary>
        /// References the current tile board's base type (includes Forest, Village, Steppe, Magical Forest, Mage Tower).
        /// </summary>
        public UtilEnum.EnumWrapper<EnvironmentType> Environment
        {
            get { return UtilEnum.parseType<EnvironmentType>(EnvironmentTypeIndex, EnvironmentTypes); }
        }

        /// <summary>
        /// Sets the current board's width. Standard boards have a width of 1.
        /// </summary>
        public int BoundsX;

        /// <summary>
        /// Sets the current board's height. Standard boards have a height of 1.
        /// </summary>
        public int BoundsY;

        /// <summary>
        /// Spawns the Tile of the current board. The number of columns is controlled by the BoundsX property, the number of rows is controlled by the BoundsY property.
        /// </summary>
        public List<Tile> Tiles;

        /// <summary>
        /// Indicates the ID of the tile that summons the travel item (formerly known as trigger).
        /// </summary>
        public int TravelTileID;

        /// <summary>
        /// Stores the travel item.
        /// </summary>
        [XmlIgnore]
        public int TravelItem;

        /// <summary>
        /// Stores the travel item flag.
        /// </summary>
        public string TravelItemFlag;

        /// <summary>
        /// References the last selected tile IDs.
        /// </summary>
        public List<int> LastSelectedTileIds;

        /// <summary>
        /// References the currently selected tiles, which stand in a recipe relation (carry valid item).
        /// </summary>
        public List<int> OrderedSelectedValidTiles;

        /// <summary>
        /// Stores whether the travel bubble is locked, e.g. while fighting.
        /// </summary>
        public bool IsTravelBubbleBlocked;

        /// <summary>
        /// Stores the board index to travel to instead of the next index (when not applicable, the value is -1).
        /// </summary>
        public int LoopTarget;

        /// <summary>
        /// Defines whether the current board should be solved via scoring.
        /// </summary>
        public bool IsScoreMode;

        /// <summary>
        /// Stores whether to support multiple tile layers (aka tables) placed above one another, with no overlap on the z-axis.
        /// </summary>
        public bool IsSupportingTileLayers;

        public class TileLayer
        {
            public Tile[] Tiles;

            public int Length
            {
                get { return Tiles.Length; }
            }

            protected TileLayer()
            {

            }

            public TileLayer(int count, int boundsX, int boundsY)
            {
                Tiles = new Tile[count];
                for (int j = 0; j < boundsY; j++)
                {
                    for (int i = 0; i < boundsX; i++)
                    {
                        int tileID = Util.fixIndex(i, j, boundsX);
                        bool isLast = (i == boundsX - 1 && j == boundsY - 1);
                        Tiles[tileID] = M.Game.Tiles.createTile(TileHandler.TileType.ForestTrees, i, j, tileID, isLast);
                    }
                }
            }

            public void prepareBeforeSaving()
            {
                foreach (Tile tile in Tiles)
                {
                    tile.prepareBeforeSaving();
                }
            }

            public void prepareAfterLoading()
            {
                foreach (Tile tile in Tiles)
                {
                    tile.prepareAfterLoading();
                }
            }
        }

        /// <summary>
        /// Stores the tile layers aka tables of the current board.
        /// </summary>
        public TileLayer[] TileLayers;

        /// <summary>
        /// Stores the index of the current tile layer.
        /// </summary>
        public int CurrentTileLayerIndex;

        #region Continguous data.

        /// <summary>
        /// Stores the items of which the current board consists of.
        /// </summary>
        [XmlIgnore]
        public List<int> AvailableItems;

        /// <summary>
        /// Stores the selected items of the current board consists of.
        /// </summary>
        [XmlIgnore]
        public List<int> SelectedItems;

        /// <summary>
        /// Stores whether the current tile selection perfectly fits an existing recipe.
        /// </summary>
        [XmlIgnore]
        public bool IsSelectionPerfect;

        /// <summary>
        /// Stores the potential output items of the current selection.
        /// </summary>
        [XmlIgnore]
        public List<int> PotentialOutcomeItems;

        #endregion

        /// <summary>
        /// Stores whether the tile board is in traveling mode.
        /// </summary>
        public bool IsInTravelingMode;

        /// <summary>
        /// Stores the traveling counter.
        /// </summary>
        public int TravelingCounter;

        /// <summary>
        /// Stores whether there is darkness in the current board.
        /// </summary>
        public bool IsDarknessEnabled;

        /// <summary>
        /// Tells the layers that are affected by darkness.
        /// </summary>
        public List<int> LayersAffectedByDarkness;

        /// <summary>
        /// Stores the clues of the current board.
        /// </summary>
        [XmlIgnore]
        public List<int> Clues;

        /// <summary>
        /// Stores the flags of the clues of the current board.
        /// </summary>
        public List<string> CluesFlags;

        [XmlIgnore]
        public bool IsBlockDiscoveryParticles;

        [XmlIgnore]
        public int GamepadSelectedTileId;

        /// <summary>
        /// Initializes a default instance of the tile board.
        /// </summary>
        public TileBoard()
            : base()
        {
            InstanceBoardIndex = 1;
            IsHappinessRelevant = true;
            EnvironmentTypeIndex = 0;
            Tiles = new List<Tile>();            
            LastSelectedTileIds = new List<int>();
            OrderedSelectedValidTiles = new List<int>();
            AvailableItems = new List<int>();
            SelectedItems = new List<int>();
            IsSelectionPerfect = false;
            PotentialOutcomeItems = new List<int>();
            IsTravelBubbleBlocked = false;
            LoopTarget = -1;
            IsScoreMode = false;
            IsBlockDiscoveryParticles = false;
            GamepadSelectedTileId = -1;
        }

        /// <summary>
        /// Prepares data for being serialized to a string.
        /// </summary>
        public void prepareBeforeSaving()
        {
            if (TravelItem >= 0)
                TravelItemFlag = M.Game.ItemMap.get1(TravelItem);
            else
                TravelItemFlag = "";
            if (Clues != null)
                CluesFlags = M.Game.ItemMap.get1(Clues);
            else
                CluesFlags = null;
            foreach (Tile tile in Tiles)
            {
                tile.prepareBeforeSaving();
            }
            if (TileLayers != null)
            {
                foreach (TileLayer tileLayer in TileLayers)
                    tileLayer.prepareBeforeSaving();
            }
        }

        /// <summary>
        /// Recreates data from the serialized string.
        /// </summary>
        public void prepareAfterLoading()
        {
            if (TravelItemFlag != null && TravelItemFlag.Length > 0)
                TravelItem = M.Game.ItemMap.get2(TravelItemFlag);
            else
                TravelItem = -1;
            Clues = M.Game.ItemMap.get2(CluesFlags);
            foreach(Tile tile in Tiles)
            {
                tile.prepareAfterLoading();
            }
            if (TileLayers != null)
            {
                foreach (TileLayer tileLayer in TileLayers)
                    tileLayer.prepareAfterLoading();
            }
        }

        public void initializeTileLayers(int affectedLayer, int boundsX, int boundsY)
        {
            IsSupportingTileLayers = true;
            int count = affectedLayer + 1;
            if (TileLayers == null)
            {
                TileLayers = new TileLayer[count];
                for (int i = 0; i < TileLayers.Length; i++)
                    TileLayers[i] = new TileLayer(Tiles.Count, boundsX, boundsY);
            }
            else if (TileLayers.Length < count)
            {
                TileLayer[] refined = new TileLayer[count];
                for (int i = 0; i < TileLayers.Length; i++)
                    refined[i] = TileLayers[i];
                for (int i = TileLayers.Length; i < count; i++)
                    refined[i] = new TileLayer(Tiles.Count, boundsX, boundsY);
                TileLayers = refined;
            }
        }

        /// <summary>
        /// Creates this instance of the tile board.
        /// </summary>
        public void createBoard(int boardIndex)
        {
            if (!M.Input.IsMousePrimaryUse)
                GamepadSelectedTileId = 0;

            InstanceBoardIndex = boardIndex;
            Tiles.Clear();
            IsInTravelingMode = false;
            TravelingCounter = 0;
            OrderedSelectedValidTiles.Clear();
            IsSupportingTileLayers = false;
            TileLayers = null;
            CurrentTileLayerIndex = 0;
            IsDarknessEnabled = false;
            LayersAffectedByDarkness = null;
            Clues = null;
            IsTravelBubbleBlocked = false;
            LoopTarget = -1;
            IsScoreMode = false;
            IsHappinessRelevant = true;
            EnvironmentTypeIndex = 0;
            BoundsX = 1;
            BoundsY = 1;
            TravelItem = -1;
            foreach (Creature creature in M.Game.State.Creatures.Creatures)
            {
                creature.BoundTileID = -1;
                creature.resetItemRelation(true);
            }

            // manage scenario, read board properties.
            M.Game.State.Scenario.applyRules(this, M.Game.State.Creatures, InstanceBoardIndex, true);

            for(int j=0; j<BoundsY; j++)
            {
                for(int i=0; i<BoundsX; i++)
                {
                    int tileID = Util.fixIndex(i, j, BoundsX);
                    bool isLast = (i == BoundsX - 1 && j == BoundsY - 1);
                    Tiles.Add(M.Game.Tiles.createTile(TileHandler.TileType.ForestTrees, i, j, tileID, isLast));
                    if (isLast)
                        TravelTileID = tileID;
                }
            }
            M.Game.State.Scenario.applyRules(this, M.Game.State.Creatures, InstanceBoardIndex, false);

            LastSelectedTileIds.Clear();

            // reveal all items
            exploreAll();

            // bind board events
            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.BoardCreation, (float)boardIndex);

            M.Map.Board.Board.Log.setPosition();
            foreach(AgentTile agentTile in M.Map.Board.Tiles.Tiles)
            {
                agentTile.Log.setPosition();
            }

            foreach(AgentCreature agentCreature in M.Map.Creatures.Creatures)
            {
                if (agentCreature.Reference.IsControlledByPlayer)
                {
                    int offsetID = UtilMath.force(agentCreature.Reference.UID, 0, M.Params.OnTileCreatureOffsets.Length - 1);
                    agentCreature.BodilyPart.Center = M.Map.Board.CreatureEntryPoint + M.Params.OnTileCreatureOffsets[offsetID];
                }
                else
                {
                    agentCreature.Reference.setMoveTarget(Creature.MoveStateType.TravelTile);
                    agentCreature.BodilyPart.Center = M.Map.Board.Tiles.Tiles.Last().BodilyPart.Center + new Vector2(0, 60);
                    agentCreature.Vis.faceLeft(false, true);
                }
            }

            // glitched
            foreach (Tile tile in Tiles)
            {
                // replace trading items with plain items
                if (tile.TileTypeIndex == (int)TileHandler.TileType.TradeShopSpecial)
                {
                    if (tile.ItemTypeIndex == (int)ItemHandler.ItemType.ShopDice || tile.ItemTypeIndex == (int)ItemHandler.ItemType.ShopFeather ||
                        tile.ItemTypeIndex == (int)ItemHandler.ItemType.ShopPotion || tile.ItemTypeIndex == (int)ItemHandler.ItemType.ShopKatana ||
                        tile.ItemTypeIndex == (int)ItemHandler.ItemType.ShopNest)
                        tile.ItemTypeIndex = (int)UtilRandom.randomElement<ItemHandler.ItemType>(new List<ItemHandler.ItemType>() { ItemHandler.ItemType.TradeFlint, ItemHandler.ItemType.TradeGrindstone, ItemHandler.ItemType.TradeInsects });
                }
            }

            // Steam
            if (M.Game.State.ScenarioTypeIndex != 0)
            {
                if (M.Game.State.Scenario.IsModded)
                    M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.ModdedBoardsPlayed.ToString(), 1);
                else
                    M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.UnmoddedBoardsPlayed.ToString(), 1);
            }

            // recipe generation
            M.Game.Recipes.resetSampleWeight();
        }

        public void discoverAvailableItems()
        {
            foreach (Tile tile in Tiles)
            {
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.ItemAppears, (float)tile.ItemTypeIndex);
            }
        }

        /// <summary>
        /// Updates the sequence of tiles. When in traveling mode, updates the traveling sequence until the board travels onwards. 
        /// When in board mode, the tiles are updated for their item representations, and the state of the tile selection is updated.
        /// </summary>
        /// <param name="gameTime"></param>
        public void update(GameTime gameTime)
        {
            if (!M.Input.IsMousePrimaryUse)
                GamepadSelectedTileId = UtilMath.force(GamepadSelectedTileId, 0, Tiles.Count - 1);
            
            if (IsInTravelingMode)
            {
                updateTraveling(gameTime);
                if(M.Gui.TravelTileBubble != null && !M.Gui.TravelTileBubble.Vis.OffsetX.Active)
                {
                    M.Gui.TravelTileBubble.Vis.OffsetX.reset(true);
                }
            }
            else
            {
                updateBoard(gameTime);
                if (M.Gui.TravelTileBubble != null && M.Gui.TravelTileBubble.Vis.OffsetX.Active)
                {
                    M.Gui.TravelTileBubble.Vis.OffsetX.reset(false);
                }
            }
        }

        private void updateTraveling(GameTime gameTime)
        {
            TravelingCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // automatic behaviour
            if (TravelingCounter >= M.Params.TravelTime || (TravelingCounter >= 1000 && M.Map.Creatures.getMaxAlpha() == 0)) // make sure the travel is not prevented by creatures
            {
                travel();                
            }
        }

        private void updateBoard(GameTime gameTime)
        {
            // update board
            if (M.Gui.IsIngameInteractionAllowed && !M.Input.IsMousePrimaryUse && GamepadSelectedTileId >= 0 && GamepadSelectedTileId < Tiles.Count
                && M.Gui.BlackFade.Fade.Current <= 0.9f)
            {
                handleGamepadInput();
            }


            bool isTravelItemOnBoard = false;

            // update single tiles
            foreach (Tile tile in Tiles)
            {
                tile.update(gameTime);

                // check travel
                if (tile.ItemTypeIndex == TravelItem)
                    isTravelItemOnBoard = true;
            }

            // manage travel            
            if (isTravelItemOnBoard && !IsInTravelingMode)
            {
                IsInTravelingMode = true;
                M.Game.State.notifyTravel();
                M.Game.State.Creatures.notifyTraveling();
                M.Draw.Particles.getEmitter(ParticleEmitterName.Sparkle).stopEmitting();
                M.Draw.Particles.getEmitter(ParticleEmitterName.Sparkle).clearParticles();
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.BoardSolved);

                // manage discard attack score mode
                if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack)
                {
                    M.Game.State.ScoreModeData -= 1;
                    M.Gui.Clue.ScoreDataPop.reset(true);
                    if (M.Game.State.ScoreModeData < 0)
                    {
                        M.Game.State.ScoreModeData = 0;
                        M.Game.State.notifyScoreModeEnd();
                    }
                }
            }
        }

        private void handleGamepadInput()
        {
            if (M.Input.isActive(ActionName.MenuOkay))
            {
                Tiles[GamepadSelectedTileId].IsSelected = !Tiles[GamepadSelectedTileId].IsSelected;
            }

            int delta = 0;
            if (M.Input.isActive(ActionName.MenuRight))
                delta = 1;
            else if (M.Input.isActive(ActionName.MenuLeft))
                delta = -1;
            else if (M.Input.isActive(ActionName.MenuUp))
                delta = -BoundsX;
            else if (M.Input.isActive(ActionName.MenuDown))
                delta = BoundsX;
            if (delta != 0)
            {
                M.Sound.play(SoundName.Click);
                int x = Util.breakIndex(GamepadSelectedTileId, BoundsX).X;
                if (x == 0 && delta == -1)
                {
                    GamepadSelectedTileId = UtilMath.rotateInt(GamepadSelectedTileId, BoundsX - 1, 0, Tiles.Count - 1);
                }
                else if (x == BoundsX - 1 && delta == 1)
                {
                    GamepadSelectedTileId = UtilMath.rotateInt(GamepadSelectedTileId, -BoundsX + 1, 0, Tiles.Count - 1);
                }
                else
                {
                    GamepadSelectedTileId = UtilMath.rotateInt(GamepadSelectedTileId, delta, 0, Tiles.Count - 1);
                }
            }
        }

        /// <summary>
        /// Enforces travel to the next board. If that doesn't exist yet, terminate the session and prompt the credit screen.
        /// </summary>
        public void travel()
        {
            OrderedSelectedValidTiles.Clear();
            TravelingCounter = 0;
            IsInTravelingMode = false;
            int targetIndex = BoardIndex + 1;
            if (LoopTarget > 0)
            {
                targetIndex = LoopTarget;
            }
            if (targetIndex > M.Game.State.Scenario.MaxBoardCount) // end of game reached
            {
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.SessionWon);
                M.Game.changeMode(GameStateManagerImpl.GameMode.MainMenu);
                M.Gui.MainMenu.showCredits();
            }
            else
            {
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.BoardTravel);
                M.Game.State.changeBoard(targetIndex, true);
            }
        }

        public void performCrafting()
        {
            bool isReplace = true;

            // achievement
            if (M.Steam.IsActive && !M.Game.State.Scenario.IsModded)
            {
                if (SelectedItems.Count == 2 && SelectedItems.Contains((int)ItemHandler.ItemType.Flower) && SelectedItems.Contains((int)ItemHandler.ItemType.Ash))
                {
                    M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_WISHINGWELL.ToString());
                }
            }

            foreach (int tileID in OrderedSelectedValidTiles)
            {
                if (Tiles[tileID].ItemTypeIndex == (int)ItemHandler.ItemType.Cart)
                {
                    if (OrderedSelectedValidTiles.Count == 2)
                    {
                        int otherTileID1 = OrderedSelectedValidTiles[0],
                            otherTileID2 = OrderedSelectedValidTiles[1];
                        if (canBeMovedWithCart(Tiles[otherTileID1].ItemTypeIndex) && canBeMovedWithCart(Tiles[otherTileID2].ItemTypeIndex))
                        {
                            int buff = Tiles[otherTileID1].ItemTypeIndex;
                            Tiles[otherTileID1].ItemTypeIndex = Tiles[otherTileID2].ItemTypeIndex;
                            Tiles[otherTileID2].ItemTypeIndex = buff;
                            foreach (Tile tile in Tiles)
                                tile.IsSelected = false;
                            isReplace = false;
                            break;
                        }
                    }
                    else if (OrderedSelectedValidTiles.Count == 3)
                    {
                        List<int> others = new List<int>();
                        foreach (int otherID in OrderedSelectedValidTiles)
                        {
                            if (Tiles[otherID].ItemTypeIndex != (int)ItemHandler.ItemType.Cart)
                                others.Add(otherID);
                        }
                        if (others.Count == 2)
                        {
                            int otherTileID1 = others[0],
                                otherTileID2 = others[1];
                            if (canBeMovedWithCart(Tiles[otherTileID1].ItemTypeIndex) && canBeMovedWithCart(Tiles[otherTileID2].ItemTypeIndex))
                            {
                                int buff = Tiles[otherTileID1].ItemTypeIndex;
                                Tiles[otherTileID1].ItemTypeIndex = Tiles[otherTileID2].ItemTypeIndex;
                                Tiles[otherTileID2].ItemTypeIndex = buff;
                                foreach (Tile tile in Tiles)
                                    tile.IsSelected = false;
                                isReplace = false;
                                break;
                            }
                        }                    
                    }

                }
            }

            // mirror and plop need to access the tile layers.
            bool isChangeLayer = false, isGoUp = false;

            if (isReplace)
            {
                // find perfect fits
                Recipe perfectFit = M.Game.Recipes.getPerfectFit(SelectedItems);
                if (perfectFit != null) // found a recipe
                {
                    // check incomes
                    if (perfectFit.Incomes.Count <= M.Game.State.Creatures.getHappyCreatures().Count)
                    {
                        M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.CraftingPerformed.ToString(), 1);
                        M.Game.State.ScoreModeTimeStarted = true;
                        int outcomeItem = -1;
                        foreach (int income in perfectFit.Incomes)
                        {
                            foreach (Tile tile in Tiles)
                            {
                                if (tile.IsSelected && income == tile.ItemTypeIndex)
                                {
                                    if (M.Steam.IsActive && !M.Game.State.Scenario.IsModded && income == (int)ItemHandler.ItemType.MirrorAlteredDestroyed
                                        && M.Game.State.Creatures.isCreatureOnBoard((int)CreatureHandler.CreatureType.Woody))
                                    {
                                        M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_WOODIE.ToString());
                                    }
                                    // special phenomenon of item-dependant animation
                                    if (tile.getControlledCreatureCount() > 0)
                                    {
                                        foreach (Creature controlled in tile.getControlledCreatures())
                                        {
                                            M.Map.Creatures.getCreature(controlled.UID).Vis.animate((int)VisualCreature.AnimationType.Cheering);
                                        }
                                    }
                                    bool isPreserved = perfectFit.Protections.Contains(income);
                                    int incomeBackup = tile.ItemTypeIndex;
                                    if (!isPreserved)
                                     tile.ItemTypeIndex = (int)ItemHandler.ItemType.None;
                                    notifyUseOnCrafting(incomeBackup, tile.ID, tile.TileTypeIndex, !isPreserved);
                                    if (incomeBackup == (int)ItemHandler.ItemType.Upstairs)
                                    {
                                        isChangeLayer = true;
                                        isGoUp = true;
                                    }
                                    else if (incomeBackup == (int)ItemHandler.ItemType.Downstairs)
                                    {
                                        isChangeLayer = true;
                                        isGoUp = false;
                                    }
                                }
                            }
                        }
                        // put outcomes into emptied slots
                        for(int i=0; i<LastSelectedTileIds.Count && i < perfectFit.Incomes.Count; i++)
                        {
                            if (Tiles[LastSelectedTileIds[i]].ItemTypeIndex == (int)ItemHandler.ItemType.None)
                            {
                                outcomeItem = perfectFit.sampleOutcome();
                                Tiles[LastSelectedTileIds[i]].ItemTypeIndex = outcomeItem;
                                M.Map.Board.Tiles.Tiles[LastSelectedTileIds[i]].Log.Item.Vis.notifyCrafting();
                                break;
                            }
                        }

                        // manage scoring
                        int scoreReward = M.Game.State.score(perfectFit, LastSelectedTileIds[0]);

                        // manage score data
                        if (M.Game.State.Scenario.IsScoreMode && M.Game.State.CraftedItems != null && M.Game.State.CraftedItemScores != null && outcomeItem >= 0)
                        {
                            M.Game.State.CraftedItems.Add(outcomeItem);
                            M.Game.State.CraftedItemScores.Add(scoreReward);
                        }

                        // cosmetics
                        unselectAllTiles();
                        M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileItemChange);

                        if (outcomeItem >= 0)
                        {
                            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.Crafting, (float)outcomeItem);
                            M.Sound.playThemeSoundByItem(outcomeItem);
                        }
                    }
                    else
                    {
                        // emit sad particles at unhappy creatures
                        foreach (Creature creature in M.Game.State.Creatures.getSadCreatures(false))
                        {
                            M.Draw.Particles.getEmitter(ParticleEmitterName.Sad).emitAt(M.Map.Creatures.getCreature(creature.UID).BodilyPart.Center);
                        }
                        unselectAllTiles();
                        M.Sound.play(SoundName.Sadness);
                    }
                }
                else
                {
                    unselectAllTiles();
                }
            }

            // save overhead yet to afford more complex features: change the tile layer mid craft
            if (isChangeLayer)
            {
                changeTileLayer(isGoUp);
            }
        }

        private void notifyUseOnCrafting(int itemIndex, int tileIndex, int tileTypeIndex, bool consumed)
        {
            switch(itemIndex)
            {
                case (int)ItemHandler.ItemType.Bandage:
                    {
                        if (consumed)
                        {
                            foreach (Creature creature in M.Game.State.Creatures.Creatures)
                            {
                                creature.modifyHearts(M.Params.MaxHearts, false, true);
                            }
                            M.Game.State.Creatures.notifyHeartChange();
                        }
                        break;
                    }
                case (int)ItemHandler.ItemType.Sequence:
                    {
                        if (consumed && canBeGlitched(Tiles[tileIndex].TileType.EnumType))                            
                            Tiles[tileIndex].TileTypeIndex = M.Game.Tiles.getRandomGlitchTileType();
                        break;
                    }
            }
            if (tileTypeIndex == (int)TileHandler.TileType.TradeShopSmallEnd)
            {
                foreach (Creature creature in Tiles[tileIndex].getControlledCreatures())
                {
                    creature.modifyHearts(-1, true, true);
                }
            }
        }

        private bool canBeGlitched(TileHandler.TileType tileType)
        {
            if (tileType == TileHandler.TileType.MageTowerStairsDown || tileType == TileHandler.TileType.MageTowerStairsUp ||
                tileType == TileHandler.TileType.MageTowerElevatorDown || tileType == TileHandler.TileType.MageTowerElevatorUp)
                return false;
            return true;
        }

        /// <summary>
        /// Updates the state of the board with regard to received items.
        /// </summary>
        public void refreshBoardState()
        {
            AvailableItems.Clear();
            SelectedItems.Clear();
            IsSelectionPerfect = false;
            PotentialOutcomeItems.Clear();

            // collect available and selected items

            foreach (Tile tile in Tiles)
            {
                AvailableItems.Add(tile.ItemTypeIndex);
                if (tile.IsSelected)
                    SelectedItems.Add(tile.ItemTypeIndex);
                tile.IsHighlighted = false;
                tile.IsInvalidSelected = false;
            }

            // sort items for avoiding permutations
            SelectedItems.Sort();
            AvailableItems.Sort();



            // large if block that checks for cart
            bool hasFoundCart = false;
            foreach (int id in SelectedItems)
            {
                if (id == (int)ItemHandler.ItemType.Cart)
                {                    
                    // show highlights to the cart
                    if (SelectedItems.Count == 1 && canBeMovedWithCart(SelectedItems[0]))
                    {
                        foreach (Tile tile in Tiles)
                        {
                            if (!tile.IsSelected && canBeMovedWithCart(tile.ItemTypeIndex))
                                tile.IsHighlighted = true;
                        }
                        hasFoundCart = true;

                        // find the next best recipe
                        Recipe nextBestRecipe = M.Game.Recipes.getPerfectFit(new List<int>() { (int)ItemHandler.ItemType.Cart });
                        if (nextBestRecipe != null)
                        {
                            foreach (SampleOutcome sampleOutcome in nextBestRecipe.Outcome.Outcomes)
                            {
                                PotentialOutcomeItems.Add(sampleOutcome.OutcomeIndex);
                            }
                        }
                    }
                    else if(SelectedItems.Count == 2 && canBeMovedWithCart(SelectedItems[0]) && canBeMovedWithCart(SelectedItems[1]))
                    {
                        // deactivate cart invalidation
                        foreach (Tile tile in Tiles)
                        {
                            if (tile.IsSelected)
                                tile.IsInvalidSelected = false;
                        }
                        hasFoundCart = true; // achieve a weird end of the foreach loop

                    }
                    else if(SelectedItems.Count == 3 && canBeMovedWithCart(SelectedItems[0]) && canBeMovedWithCart(SelectedItems[1])
                        && canBeMovedWithCart(SelectedItems[2]))
                    {
                        // deactivate cart invalidation
                        foreach (Tile tile in Tiles)
                        {
                            if (tile.IsSelected)
                                tile.IsInvalidSelected = false;                            
                        }
                        hasFoundCart = true; // achieve a weird end of the foreach loop
                    }
                }
            }
            if (!hasFoundCart)
            {
                // find opportunities (available item set superset of currently selected recipe items)
                Recipe perfectFit = M.Game.Recipes.getPerfectFit(SelectedItems);
                if (perfectFit != null)
                {
                    IsSelectionPerfect = true;
                    foreach (SampleOutcome sampleOutcome in perfectFit.Outcome.Outcomes)
                    {
                        PotentialOutcomeItems.Add(sampleOutcome.OutcomeIndex);
                    }
                }
                // find missing ingredients for recipes that contain selected items
                List<Recipe> partialFits = M.Game.Recipes.getPartialFits(SelectedItems, SelectedItems, AvailableItems);
                if (partialFits.Count > 0)
                {
                    List<int> missingItems = new List<int>();
                    foreach (Recipe recipe in partialFits)
                    {
                        missingItems.AddRange(recipe.getMissingItems(SelectedItems));
                    }
                    foreach (Tile tile in Tiles)
                    {
                        if (!tile.IsSelected && missingItems.Contains(tile.ItemTypeIndex))
                            tile.IsHighlighted = true;
                    }
                }

                // handle invalid selection
                if (perfectFit == null)
                {
                    foreach (Tile tile in Tiles)
                    {
                        if (tile.IsSelected)
                            tile.IsInvalidSelected = true;
                    }
                }
            }

            // manage ordered selection validity
            foreach (Tile tile in Tiles)
            {
                if (tile.IsSelected && !tile.IsInvalidSelected && !OrderedSelectedValidTiles.Contains(tile.ID))
                {
                    OrderedSelectedValidTiles.Add(tile.ID);
                }
                else if (OrderedSelectedValidTiles.Contains(tile.ID))
                {
                    if (!tile.IsSelected || tile.IsInvalidSelected)
                        OrderedSelectedValidTiles.Remove(tile.ID);
                }

            }

            // specific ordered selection treatment
            foreach(int tileID in OrderedSelectedValidTiles)
            {
                if (Tiles[tileID].IsSelected && !Tiles[tileID].IsInvalidSelected && Tiles[tileID].getControlledHappyCreaturesCount() == 0)
                {
                    // prepend controllable creatures while they do not have a target (like items in alchemy)
                    M.Game.State.Creatures.bindCreaturesToTiles(tileID);
                }
            }

            showHeartIfPossible();
        }

        /// <summary>
        /// Updates the most recently selected tile and lets the item in the tile appear or not.
        /// </summary>
        public void notifyTileSelectionStateChange(int id)
        {
            updateLastSelectedTiles(id);
            showHeartIfPossible();
        }

        private void showHeartIfPossible()
        {
            foreach (Tile tile in Tiles)
            {
                if (tile.getControlledCreatureCount() > 0)
                {
                    if (tile.IsSelected)
                    {
                        foreach (Creature controlled in tile.getControlledCreatures())
                        {
                            M.Map.Creatures.getControlledCreature(controlled.UID).Log.showHeart(-1, false);
                        }
                    }
                    else
                    {
                        // hide heart when not applicable
                        foreach (Creature controlled in tile.getControlledCreatures())
                        {
                            M.Map.Creatures.getControlledCreature(controlled.UID).Log.hidePermanentHeart();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the most recently selected tile and lets the item in the tile appear and glow.
        /// </summary>
        public void notifyTileSelectionValidityChange(int id)
        {
            updateLastSelectedTiles(id);
        }

        /// <summary>
        /// Updates the list of the most recently selected tile ids.
        /// </summary>
        /// <param name="id">The id of the recently selected tile.</param>
        public void updateLastSelectedTiles(int id)
        {
            if (Tiles[id].IsSelected && !LastSelectedTileIds.Contains(id))
            {
                LastSelectedTileIds.Insert(0, id);
            }
            foreach (Tile tile in Tiles)
            {
                if (!tile.IsSelected)
                    LastSelectedTileIds.Remove(tile.ID);
            }
        }

        /// <summary>
        /// Resets the selection state of the tile for the given id.
        /// </summary>
        /// <param name="tileID"></param>
        public void unselectTile(int tileID)
        {
            Tiles[tileID].changeSelectionBypassed(false);
            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileSelectionStateChange);
        }

        /// <summary>
        /// Reset the selectable state of all contained tiles.
        /// </summary>
        public void unselectAllTiles()
        {
            foreach (Tile tile in Tiles)
            {
                tile.changeSelectionBypassed(false);
            }
            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileSelectionStateChange);
            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileSelectionStateChangeAll);
        }

        /// <summary>
        /// Reveals all tiles of the current board.
        /// </summary>
        public void exploreAll()
        {
            foreach(Tile tile in Tiles)
            {
                tile.explore(false);
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileItemChange, (float)tile.ItemTypeIndex);
            }
        }

        /// <summary>
        /// Find the tiles of the current item selection and replace them with none items and do some cosmetics.
        /// </summary>
        public void discardSelectedItems()
        {
            // short-circuit
            M.Input.DiscardsTriggered = 0;
            M.Input.DiscardTimer = 0;

            List<int> discardBuffer = new List<int>();

            // preprocess: perform hacks
            performHacks();

            bool isAnyAffected = false;
            foreach (Tile tile in Tiles)
            {
                if (tile.IsSelected && tile.ItemTypeIndex != (int)ItemHandler.ItemType.None && canBeDiscarded(tile.ItemTypeIndex))
                {
                    isAnyAffected = true;
                    M.Draw.Particles.getEmitter(ParticleEmitterName.Discard).emitAt(M.Map.Board.Tiles.Tiles[tile.ID].Log.Item.BodilyPart.Center);

                    discardBuffer.Add(tile.ItemTypeIndex);

                    // steam - look out for discard achievements
                    if (M.Steam.IsActive && !M.Game.State.Scenario.IsModded)
                    {
                        // collect wood
                        if (M.Game.State.Creatures.isCreatureOnBoard((int)CreatureHandler.CreatureType.Turnip) && 
                                (tile.ItemTypeIndex == (int)ItemHandler.ItemType.BranchJunk || tile.ItemTypeIndex == (int)ItemHandler.ItemType.Log))
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_TURNIP.ToString());
                        }
                        // collect bone
                        else if (M.Game.State.Creatures.isCreatureOnBoard((int)CreatureHandler.CreatureType.Ghost) && 
                            (tile.ItemTypeIndex == (int)ItemHandler.ItemType.Bones || tile.ItemTypeIndex == (int)ItemHandler.ItemType.Skull))
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_GRAVEDIGGER.ToString());
                        }
                        // collect ash
                        else if (M.Game.State.Creatures.isCreatureOnBoard((int)CreatureHandler.CreatureType.Witch) && tile.ItemTypeIndex == (int)ItemHandler.ItemType.Ash)
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_WITCH.ToString());
                        // collect egg
                        else if (M.Game.State.Creatures.isCreatureOnBoard((int)CreatureHandler.CreatureType.Machicken) && (tile.ItemTypeIndex == (int)ItemHandler.ItemType.Whisk || tile.ItemTypeIndex == (int)ItemHandler.ItemType.EggTrash))
                        {
                            M.Steam.unlockAchievement(SteamManagerImpl.SteamAchievementFlagType.ACHIEVEMENT_MACHICKEN.ToString());
                        }
                    }

                    tile.ItemTypeIndex = (int)ItemHandler.ItemType.None;

                    // manage scoring
                    M.Game.State.ScoreModeTimeStarted = true;                    

                    // visual representation
                    M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileItemChange, (float)tile.ItemTypeIndex);
                }
            }
            if (isAnyAffected)
            {
                if (M.Steam.IsActive)
                {
                    M.Steam.changeStat(SteamManagerImpl.SteamStatFlagType.DestroyingPerformed.ToString(), 1);
                }
            }
            if (isAnyAffected)
            {
                M.Game.State.CampaignHackDestroyedOnce = true;
            }

            // manage achievement discards
            foreach (int item in discardBuffer)
            {
                M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.Discarding, (float)item);
            }

            unselectAllTiles();
            M.Sound.play(SoundName.Discard);

            // manage discard attack score mode
            if (M.Game.State.Scenario.ScoreModeType == ScenarioHandler.ScoreModeType.DiscardAttack)
            {
                M.Game.State.ScoreModeData -= 1;
                M.Gui.Clue.ScoreDataPop.reset(true);
                if (M.Game.State.ScoreModeData < 0)
                {
                    M.Game.State.ScoreModeData = 0;
                    M.Game.State.notifyScoreModeEnd();
                }
            }
        }

        /// <summary>
        /// Determine whether the item idenified by the type index can be discarded.
        /// </summary>
        /// <param name="itemTypeIndex">The type index the check.</param>
        /// <returns>True if the item can be discarded.</returns>
        public bool canBeDiscarded(int itemTypeIndex)
        {
            return itemTypeIndex != (int)ItemHandler.ItemType.MirrorAlteredDestroyed && itemTypeIndex != (int)ItemHandler.ItemType.Ring && itemTypeIndex != (int)ItemHandler.ItemType.Puppet
                && itemTypeIndex != (int)ItemHandler.ItemType.GraveSmall && itemTypeIndex != (int)ItemHandler.ItemType.GraveBig && itemTypeIndex != (int)ItemHandler.ItemType.GraveExtinguish 
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeFeather && itemTypeIndex != (int)ItemHandler.ItemType.TradePotion && itemTypeIndex != (int)ItemHandler.ItemType.TradeKatana
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeInsects && itemTypeIndex != (int)ItemHandler.ItemType.TradeFlint && itemTypeIndex != (int)ItemHandler.ItemType.TradeGrindstone
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeNest && itemTypeIndex != (int)ItemHandler.ItemType.TradeDice && itemTypeIndex != (int)ItemHandler.ItemType.TradeCoin
                && itemTypeIndex != (int)ItemHandler.ItemType.ElevatorUp && itemTypeIndex != (int)ItemHandler.ItemType.ElevatorDown
                && itemTypeIndex != (int)ItemHandler.ItemType.Upstairs && itemTypeIndex != (int)ItemHandler.ItemType.Downstairs;
        }

        /// <summary>
        /// Determine the items that apply to using in conjunction with carts.
        /// </summary>
        /// <param name="itemTypeIndex"></param>
        /// <returns></returns>
        private bool canBeMovedWithCart(int itemTypeIndex)
        {
            return itemTypeIndex != (int)ItemHandler.ItemType.None && itemTypeIndex != (int)ItemHandler.ItemType.GraveSmall
                && itemTypeIndex != (int)ItemHandler.ItemType.GraveBig && itemTypeIndex != (int)ItemHandler.ItemType.GraveExtinguish
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeFeather && itemTypeIndex != (int)ItemHandler.ItemType.TradePotion 
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeKatana && itemTypeIndex != (int)ItemHandler.ItemType.TradeInsects && itemTypeIndex != (int)ItemHandler.ItemType.TradeFlint
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeGrindstone && itemTypeIndex != (int)ItemHandler.ItemType.TradeNest && itemTypeIndex != (int)ItemHandler.ItemType.TradeDice
                && itemTypeIndex != (int)ItemHandler.ItemType.TradeCoin && itemTypeIndex != (int)ItemHandler.ItemType.ElevatorUp && itemTypeIndex != (int)ItemHandler.ItemType.ElevatorDown
                && itemTypeIndex != (int)ItemHandler.ItemType.Upstairs && itemTypeIndex != (int)ItemHandler.ItemType.Downstairs;
        }

        /// <summary>
        /// Do some magically looking changes on the board implementing the hack metric, which rewards destroying tiles (see discard method).
        /// </summary>
        private void performHacks()
        {
            // perform replacers
            List<int> tileIDs = new List<int>();
            for (int i = 0; i < Tiles.Count; i++)
                tileIDs.Add(i);
            tileIDs = UtilRandom.randomize(tileIDs);

            foreach (int id in tileIDs)
            {
                if (Tiles[id].ItemTypeIndex == (int)ItemHandler.ItemType.MirrorOrdinary)
                {
                    Tiles[id].ItemTypeIndex = (int)ItemHandler.ItemType.MirrorAlteredDestroyed;
                    M.Draw.Particles.getEmitter(ParticleEmitterName.Sad).emitAt(M.Map.Board.Tiles.Tiles[id].Log.Item.BodilyPart.Center);
                    M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.ItemAppears, (float)(int)ItemHandler.ItemType.MirrorAlteredDestroyed);
                    break;
                }
            }
        }

        public void changeTileLayer(bool up)
        {
            if (IsSupportingTileLayers)
            {
                // special rule: exploring items on the tile you enter
                int unveilCount = 0;
                foreach (Tile tile in Tiles)
                {
                    if (tile.ItemTypeIndex == (int)ItemHandler.ItemType.None)
                    {
                        unveilCount++;
                    }
                }
                if (unveilCount > 0)
                {
                    exploreAll();
                }

                int targetIndex = CurrentTileLayerIndex + (up ? -1 : 1);

                // no checks for up tile as tiles are never removed from the arrays
                if (targetIndex >= 0 && targetIndex < TileLayers.Length)
                {
                    performTileLayerChange(targetIndex, up);
                }
            }
        }

        private void performTileLayerChange(int index, bool up)
        {            
            // worried about continuities while transitioning
            foreach (Tile tile in Tiles)
            {
                tile.unbindCreatures();
            }
            int oldLayerIndex = CurrentTileLayerIndex;

            CurrentTileLayerIndex = index;

            // shift tiles
            int count = Tiles.Count;
            int itemTypeIndex = 0;
            for (int i = 0; i < count; i++)
            {
                // check plop on this tile
                int tileTypeIndex = Tiles[i].TileTypeIndex;

                // save and change tiles
                TileLayers[oldLayerIndex].Tiles[i] = Tiles[i];
                Tiles[i] = TileLayers[index].Tiles[i];

                if (up && tileTypeIndex == (int)TileHandler.TileType.MageTowerStairsUp || (!up && tileTypeIndex == (int)TileHandler.TileType.MageTowerStairsDown))
                {
                    itemTypeIndex = TileLayers[oldLayerIndex].Tiles[i].ItemTypeIndex;
                }
                if (Tiles[i].TileTypeIndex == (int)TileHandler.TileType.None)
                {
                    Tiles[i].TileTypeIndex = (int)TileHandler.TileType.BlackBox;
                }
            }
            // explore all items on shifted tiles.
            M.Game.State.Board.exploreAll();

            // carry the item over to the matching indicator tile.
            for (int i = 0; i < count; i++)
            {
                if (!up && Tiles[i].TileTypeIndex == (int)TileHandler.TileType.MageTowerStairsUp || (up && Tiles[i].TileTypeIndex == (int)TileHandler.TileType.MageTowerStairsDown))
                {
                    Tiles[i].ItemTypeIndex = itemTypeIndex;
                }
            }

            // last cleanup
            foreach (Tile tile in Tiles)
            {
                tile.unbindCreatures();
            }

            foreach (Creature creature in M.Game.State.Creatures.Creatures)
            {
                if (creature.IsControlledByPlayer)
                {
                    creature.BoundTileID = -1;
                    M.Game.State.Creatures.bindTileAndCreature(creature, up ? Tiles.Count - 2 : 1);
                }
            }

            foreach (AgentCreature creature in M.Map.Creatures.Creatures)
            {
                creature.Mov.moveDirectlyOnBoundTile();
            }

            M.Game.Events.notifyBaseEvent(GameEventHandler.GameEventType.TileLayerChange);
            discoverAvailableItems();
        }

        public void notifyTileLayerChange()
        {
            unselectAllTiles();
            M.Game.State.Board.refreshBoardState();
            M.Map.Board.Tiles.reset(M.Map.Board.Board);
        }

        public bool hasLightSource()
        {
            foreach(Tile tile in Tiles)
            {
                if (tile.ItemTypeIndex == (int)ItemHandler.ItemType.Light || tile.ItemTypeIndex == (int)ItemHandler.ItemType.Gems ||
                    tile.ItemTypeIndex == (int)ItemHandler.ItemType.GlowingBranch)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the current board has darkness features.
        /// </summary>
        public bool HasDarkness
        {
            get { return IsDarknessEnabled && !hasLightSource() && (LayersAffectedByDarkness == null || LayersAffectedByDarkness.Count == 0 || LayersAffectedByDarkness.Contains(CurrentTileLayerIndex)); }
        }
    }
}
