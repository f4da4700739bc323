/*
 * Reads one mod's textures and XML descriptor files and registers their contents in the game-wide
 * tables, in a fixed sequence: textures, items, tiles, decorations, recipes, then scenarios. Each
 * later stage looks up flags in maps filled by earlier stages, so tile outcomes, recipes and
 * scenarios can name items and tiles declared in the same mod. Item and tile ids come from
 * counters that the constructor starts just past the built-in types and that keep growing across
 * every mod handled by the same instance. A duplicate item or tile flag sets the game's exit flag
 * and throws, which stops processing part-way.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using BrushwoodBuddies.lib.agent.tiles.decorations;
    using BrushwoodBuddies.lib.managers.game;
    using BrushwoodBuddies.lib.managers.game.scenario;
    using LORDELOR;
    using LORDELOR.common;
    using LORDELOR.managers;
    using LORDELOR.managers.modding;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Processor for the "brushmod" mod type; because one instance owns the id counters, the order
    /// in which mods reach process decides which ids their items and tiles receive.
    /// </summary>
    public class BrushmodProcessor : ModProcessor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// Built once in the constructor and reused for every mod; each serializer reads one
        /// descriptor type from the mod's XML files.
        /// </summary>
        public XmlSerializer ScenarioSerializer;

        public XmlSerializer ItemSetSerializer;

        public XmlSerializer TileSetSerializer;

        public XmlSerializer RecipeSetSerializer;

        public XmlSerializer DecorationSetSerializer;

        /// <summary>
        /// Next id for a modded item; it starts at the count of built-in item types, so with 40
        /// built-in types the first modded item gets 40, and it is never reset between mods.
        /// </summary>
        public int GlobalItemId;

        /// <summary>
        /// Next id for a modded tile; it starts at the count of built-in tile types and is also
        /// used as the key for the per-tile samplers, fog and floor entries added in process.
        /// </summary>
        public int GlobalTileId;

        /// <summary>
        /// Shortcuts to the game's shared flag-to-id maps, so every registration made here is seen
        /// by the rest of the game and by mods processed later.
        /// </summary>
        public BiDictionary<string, int> EnvironmentMap
        {
            get { return M.Game.EnvironmentMap; }
        }

        public BiDictionary<string, int> TileMap
        {
            get { return M.Game.TileMap; }
        }

        public BiDictionary<string, int> ItemMap
        {
            get { return M.Game.ItemMap; }
        }

        public BiDictionary<string, int> CreatureMap
        {
            get { return M.Game.CreatureMap; }
        }

        #endregion
        #region Methods ––––––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// Passes the processor name and the count of ModdingManager.ProcessorBaseTypes to the base
        /// constructor.
        /// </summary>
        public BrushmodProcessor() : base("brushmod", ModdingManager.ProcessorBaseTypes.Length)
        {
            ScenarioSerializer = new XmlSerializer(typeof(ScenarioModDescriptor));
            ItemSetSerializer = new XmlSerializer(typeof(ItemSetModDescriptor));
            TileSetSerializer = new XmlSerializer(typeof(TileSetModDescriptor));
            RecipeSetSerializer = new XmlSerializer(typeof(RecipeSetModDescriptor));
            DecorationSetSerializer = new XmlSerializer(typeof(DecorationSetModDescriptor));

            // set the item ids
            GlobalItemId = ItemHandler.ItemTypes.Length;

            // set the tile ids
            GlobalTileId = TileHandler.TileTypes.Length;
        }

        /// <summary>
        /// Fills a new BrushmodContent attached to mod.Content while appending to global item,
        /// tile, recipe and scenario tables; moving a stage above the one whose map it reads makes
        /// its flag lookups fail.
        /// </summary>
        public override void process(Mod mod)
        {
            base.process(mod);

            // create content handler
            var content = new BrushmodContent();
            mod.Content = content;

            // load and interpret the textures
            content.Textures = loadTextures(mod, "texture_", ".png");
            // Parallel to Textures: slot i holds the silhouette of texture i.
            content.SilhouetteTextures = new Texture2D[content.Textures.Length];
            // Local texture ids are 1-based: texture i is keyed as the mod identifier plus "_"
            // plus i + 1, so the first texture of mod "abc" gets the key "abc_1", and later
            // getGlobalTextureId calls use these same 1-based ids.
            for (var i = 0; i < content.Textures.Length; i++)
            {
                var texture = content.Textures[i];

                // create a silhouetted version for potential gui usage (Inventory item overlay)
                content.SilhouetteTextures[i] = new Texture2D(Game2D.graphics.GraphicsDevice, texture.Width, texture.Height);
                // One Color per pixel, read back from the GPU texture so the copy has the same
                // layout.
                var colors = new Color[texture.Width * texture.Height];
                texture.GetData(colors);
                for (var j = 0; j < colors.Length; j++)
                {
                    // Keeps only the alpha and makes the colour white, so a half-transparent red
                    // pixel (200, 30, 30, 128) becomes (255, 255, 255, 128): the shape is kept and
                    // the colour is lost.
                    colors[j] = new Color(255, 255, 255, (int)colors[j].A);
                }
                content.SilhouetteTextures[i].SetData(colors);

                // register an id for the loaded texture
                content.LocalTextureIdToGlobal.Add(mod.Identifier + "_" + UtilFormat.toString(i + 1), M.Modding.registerTextureId(i + 1));
            }

            // load and interpret the items
            var itemSets = deserializeElements<ItemSetModDescriptor>(mod, ItemSetSerializer, "items", ".xml");
            // Items are collected here first so that they can be added to both item lists in one
            // pass after all sets are read, and sorted for the order list.
            var newItems = new List<Item>();
            for (var i = 0; i < itemSets.Count; i++)
            {
                var itemSet = itemSets[i];
                for (var j = 0; j < itemSet.Items.Count; j++)
                {
                    var itemDescriptor = itemSet.Items[j];

                    // create the new item
                    var newItem = new Item(
                        GlobalItemId,
                        itemDescriptor.IsProtectedFromGlitchBeam,
                        itemDescriptor.SoundTheme,
                        itemDescriptor.BaseScore
                    );
                    newItem.ModdedName = itemDescriptor.Name;
                    newItem.OrderIndex = itemDescriptor.OrderIndex;
                    newItem.IsListed = itemDescriptor.IsListed;
                    // Position of the item's image in the texture, e.g. an offset of 4 and the
                    // third item of the set (j = 2) give 6.
                    newItem.ModdedIndex = itemSet.ItemIndexUsedForSourceOffset + j;
                    // The set's local 1-based texture id is turned into the global id registered
                    // during texture loading.
                    newItem.ModdedTextureId = content.getGlobalTextureId(mod.Identifier, itemSet.ItemTextureId);
                    newItem.ModdedTextureSourceStart = itemSet.ItemTextureFirstSourceStart;
                    newItem.ModdedTextureItemsPerRow = itemSet.ItemTextureItemsPerRow;

                    // register its item flag
                    if (ItemMap.has1(itemDescriptor.Flag))
                    {
                        // A flag that is already mapped, whether built in, from an earlier mod or
                        // earlier in this mod, requests game exit and aborts the call before this
                        // item is mapped or the id counter moves.
                        Game2D.DoExit = true;
                        throw new System.ArgumentException("Invalid flag name " + itemDescriptor.Flag + ".");
                    }
                    ItemMap.add(itemDescriptor.Flag, newItem.Index);

                    // increment the id
                    ++GlobalItemId;

                    // remember this item for later global usage
                    newItems.Add(newItem);
                }
            }

            // add the new items to the item data base
            foreach (var item in newItems)
            {
                // Appended in creation order, which is ascending id order for this mod.
                M.Game.Items.ItemsByType.Add(item);
            }

            // add the new items to the item orderer
            newItems.Sort();
            // newItems was sorted just above by Item's own ordering, so this mod's items enter
            // ItemsByOrder in that order after every existing entry; the whole list is not
            // re-sorted here.
            foreach (var item in newItems)
            {
                M.Game.Items.ItemsByOrder.Add(item);
            }

            // load and interpret the tiles
            var tileSets = deserializeElements<TileSetModDescriptor>(mod, TileSetSerializer, "tiles", ".xml");
            for (var i = 0; i < tileSets.Count; i++)
            {
                var tileSet = tileSets[i];

                // Texture ids start at 1, so 0 or below means the tile set brings no texture of
                // its own.
                if (tileSet.TileTextureId > 0)
                {
                    // remember the textures layout
                    content.TileTextureIdToTilesPerRow.Add(content.getGlobalTextureId(mod.Identifier, tileSet.TileTextureId), tileSet.TileTextureTilesPerRow);
                }

                for (var j = 0; j < tileSet.Tiles.Count; j++)
                {
                    var tileDescriptor = tileSet.Tiles[j];

                    // update the tile type map
                    if (TileMap.has1(tileDescriptor.Flag))
                    {
                        Game2D.DoExit = true;
                        throw new System.ArgumentException("Invalid flag name " + tileDescriptor.Flag + ".");
                    }
                    // The flag is mapped before the rest of the tile is read, so a tile can name
                    // its own flag as its decoration or floor reference.
                    TileMap.add(tileDescriptor.Flag, GlobalTileId);

                    // Unlike the other texture maps, this one stores the local id of the set, not
                    // the global one.
                    if (tileSet.TileTextureId > 0)
                    {
                        // set the tile type index to texture id mapping
                        content.TileFlagToTextureId.Add(tileDescriptor.Flag, tileSet.TileTextureId);
                    }

                    // update the tile sample outcome group
                    var sampleOutcomes = new List<SampleOutcome>();
                    foreach (var outcome in tileDescriptor.Outcomes)
                    {
                        // Outcome flags go through ItemMap, so items added by this mod above are
                        // already valid outcomes.
                        sampleOutcomes.Add(new SampleOutcome(ItemMap.get2(outcome.Outcome), outcome.Tokens));
                    }
                    // One item sampler per tile, tagged with the explore-per-tile random generator
                    // and this tile's id.
                    M.Game.Tiles.ItemSamplers.Add(new SampleOutcomeGroup(GameStateManagerImpl.RandomGeneratorType.ExploreItemsPerTileType, GlobalTileId, sampleOutcomes));

                    // set tile attributes
                    if (tileDescriptor.HasFog)
                    {
                        M.Game.Tiles.TileTypesWithFog.Add(GlobalTileId);
                    }
                    if (tileDescriptor.IsProtectedFromGlitchBeam)
                    {
                        M.Game.Tiles.TileTypesProtectedFromGlitchBeam.Add(GlobalTileId);
                    }

                    // A tile that names another tile's flag reuses that tile's decoration
                    // superset; an unknown flag, an id outside the list or a null entry all leave
                    // null.
                    DecorationSuperSet deco = null;
                    if (TileMap.has1(tileDescriptor.DecorationReference))
                    {
                        // set decoration
                        // a superset should be defined
                        var decoIndex = TileMap.get2(tileDescriptor.DecorationReference);
                        // The tile id from TileMap is treated as a position in DecoObjectTileSets,
                        // which holds because one entry, possibly null, is appended for each tile
                        // id; an id not yet in the list yields null.
                        if (decoIndex >= 0 && decoIndex < M.Game.Tiles.DecoObjectTileSets.Count)
                        {
                            deco = M.Game.Tiles.DecoObjectTileSets[decoIndex];
                        }
                    }
                    // one entry for each tile id, none where no superset is referenced
                    M.Game.Tiles.DecoObjectTileSets.Add(deco);

                    int localFloorId;
                    // A positive number selects a floor from the mod's own texture and is stored
                    // negated, so "3" gives -3 and records the tile set's global texture for this
                    // tile; any other text is handled as a tile flag.
                    if (UtilFormat.tryParseInt(tileDescriptor.FloorReference, out localFloorId) && localFloorId > 0)
                    {
                        content.TileTypeIndexToTextureId.Add(GlobalTileId, content.getGlobalTextureId(mod.Identifier, tileSet.TileTextureId));
                        M.Game.Tiles.TileToFloorMap.Add(GlobalTileId, -localFloorId);
                    }
                    else
                    {
                        // set floor
                        var floorIndex = TileMap.get2(tileDescriptor.FloorReference);
                        // The floor entry is the id of the tile named by FloorReference, which
                        // keeps it non-negative apart from the negated mod floors above.
                        M.Game.Tiles.TileToFloorMap.Add(GlobalTileId, floorIndex);
                    }

                    // increment the id
                    ++GlobalTileId;
                }
            }

            // load and interpret the decorations
            var decoSets = deserializeElements<DecorationSetModDescriptor>(mod, DecorationSetSerializer, "decorations", ".xml");
            // Decorations are read after all tiles, so their flags can name tiles from this mod.
            for (var i = 0; i < decoSets.Count; i++)
            {
                var decoSet = decoSets[i];
                for (var j = 0; j < decoSet.Decorations.Count; j++)
                {
                    var decoration = decoSet.Decorations[j];

                    // Flags not found in TileMap are skipped without error.
                    foreach (var flag in decoration.Flags)
                    {
                        if (TileMap.has1(flag))
                        {
                            var tileIndex = TileMap.get2(flag);

                            // add a reference from tile to decos texture
                            var texId = 0;
                            // TryGetValue only tests for an existing entry: the first decoration
                            // set with a texture that reaches a tile decides that tile's
                            // decoration texture within this mod, and later sets keep it.
                            if (decoSet.DecorationTextureId > 0 && !content.TileTypeIndexToDecorationTextureId.TryGetValue(tileIndex, out texId))
                            {
                                content.TileTypeIndexToDecorationTextureId.Add(tileIndex, content.getGlobalTextureId(mod.Identifier, decoSet.DecorationTextureId));
                            }

                            // set sources
                            var theseSources = new List<Rectangle>();
                            // Copies the rectangles so the descriptor's list is not shared with
                            // the content maps.
                            foreach (var source in decoration.Sources)
                            {
                                theseSources.Add(source);
                            }

                            // add or override sources
                            var existingSources = new List<Rectangle>();
                            // An existing list is extended in place, so sources add up per tile:
                            // two decorations that each give 2 rectangles for the same tile leave
                            // 4.
                            if (content.TileTypeIndexToDecorationSources.TryGetValue(tileIndex, out existingSources))
                            {
                                existingSources.AddRange(theseSources);
                            }
                            else
                            {
                                content.TileTypeIndexToDecorationSources.Add(tileIndex, theseSources);
                            }
                        }
                    }
                }
            }

            // load and interpret the recipes
            var recipeSets = deserializeElements<RecipeSetModDescriptor>(mod, RecipeSetSerializer, "recipes", ".xml");
            // Recipes come after items, so incomes, protections and outcomes can name this mod's
            // items.
            for (var i = 0; i < recipeSets.Count; i++)
            {
                var recipeSet = recipeSets[i];
                for (var j = 0; j < recipeSet.Recipes.Count; j++)
                {
                    var recipeDescriptor = recipeSet.Recipes[j];

                    // update the tile sample outcome group
                    var sampleOutcomes = new List<SampleOutcome>();
                    foreach (var outcome in recipeDescriptor.Outcomes)
                    {
                        sampleOutcomes.Add(new SampleOutcome(ItemMap.get2(outcome.Outcome), outcome.Tokens));
                    }

                    // NextUnusedRecipeId is read for both the sampler group and the recipe before
                    // addRecipe, so both carry the same id.
                    var sampleOutcomeGroup = new SampleOutcomeGroup(GameStateManagerImpl.RandomGeneratorType.Craft, M.Game.Recipes.NextUnusedRecipeId, sampleOutcomes);
                    // Incomes and Protections are whole flag lists turned into lists of item ids.
                    var recipe = new Recipe(
                        M.Game.Recipes.NextUnusedRecipeId,
                        ItemMap.get2(recipeDescriptor.Incomes),
                        ItemMap.get2(recipeDescriptor.Protections),
                        sampleOutcomeGroup,
                        recipeDescriptor.IsProtoRecipe
                    );
                    // Marks the recipe as coming from this mod so that scenario settings can show
                    // or discover modded recipes separately.
                    recipe.IsModded = true;
                    recipe.ModIdentifier = mod.Identifier;

                    M.Game.Recipes.addRecipe(recipe);
                }
            }

            // load and interpret the scenarios
            var scenarios = deserializeElements<ScenarioModDescriptor>(mod, ScenarioSerializer, "scenario", ".xml");
            // Sorted by OrderId through ScenarioModDescriptor.CompareTo, lowest first; List.Sort
            // is not stable, so scenarios with equal OrderId may be added in any order.
            scenarios.Sort();
            for (var i = 0; i < scenarios.Count; i++)
            {
                var scenarioDescriptor = scenarios[i];

                // interpret the scenario rules
                var rules = new List<ScenarioRule>();

                // special creature rules ––––––––––––––––––––––––––––––––––––––––∙

                var creatureRules = new List<ScenarioRuleCreature.CreatureRule>();
                // Every creature entry becomes one rule for its board range; all of them are
                // gathered into a single creature rule below.
                foreach (var creature in scenarioDescriptor.Creatures)
                {
                    // get the creature id
                    var creatureType = CreatureMap.get2(creature.Creature);

                    // A custom entry brings its own happy and sad items and flags, while a plain
                    // entry only places an existing creature type on a board range.
                    if (creature.UseCustomConfiguration)
                    {
                        // convert the item flags to item ids
                        var happyItems = ItemMap.get2(creature.HappyItems);
                        var sadItems = ItemMap.get2(creature.SadItems);
                        // create a custom creature rule
                        creatureRules.Add(new ScenarioRuleCreature.CreatureRule(
                            creature.StartBoardIndex,
                            creature.EndBoardIndex,
                            creatureType,
                            true,
                            creature.ResetOriginalItems,
                            creature.IsLovingDiscarding,
                            happyItems,
                            sadItems
                        ));
                    }
                    else
                    {
                        // register existing creature id
                        creatureRules.Add(new ScenarioRuleCreature.CreatureRule(creature.StartBoardIndex, creature.EndBoardIndex, creatureType));
                    }
                }

                // add the creature rule
                rules.Add(new ScenarioRuleCreature(creatureRules));

                // per board rules –––––––––––––––––––––––––––––––––––––––––––––––∙

                for (var boardIndex = 0; boardIndex < scenarioDescriptor.Boards.Length; boardIndex++)
                {
                    var descriptor = scenarioDescriptor.Boards[boardIndex];

                    // Rules number boards from 1, so array index 0 is board 1; rules taking a
                    // range get the same board as start and end.
                    var boardNumber = boardIndex + 1;

                    // add general board rules
                    rules.Add(new ScenarioRuleBoardSize(boardNumber, descriptor.SizeX, descriptor.SizeY));
                    // The environment name is resolved through EnvironmentMap to an environment
                    // index.
                    rules.Add(new ScenarioRuleEnvironment(boardNumber, boardNumber, EnvironmentMap.get2(descriptor.Environment)));
                    rules.Add(new ScenarioRuleHappinessRelevant(boardNumber, boardNumber, descriptor.IsHappinessRelevant));

                    // add special rules for clue, travel item, tiles and items
                    if (descriptor.TravelItem != null && descriptor.TravelItem.Length > 0)
                    {
                        // A travel item rule is added only for a non-empty flag; a null or empty
                        // string adds none.
                        rules.Add(new ScenarioRuleTravelItem(boardNumber, ItemMap.get2(descriptor.TravelItem)));
                    }
                    // A clue rule is added for every board, even when the clue list is empty.
                    rules.Add(new ScenarioRuleClue(boardNumber, ItemMap.get2(descriptor.ClueItems)));

                    if (descriptor.TilesAreRandomized)
                    {
                        // Randomized tiles become one rule listing the tile types that may occur;
                        // otherwise each list position fixes one tile, e.g. flags a, b give tile 0
                        // = id of a and tile 1 = id of b.
                        rules.Add(new ScenarioRuleOccuringTiles(boardNumber, TileMap.get2(descriptor.Tiles)));
                    }
                    else
                    {
                        for (var tileIndex = 0; tileIndex < descriptor.Tiles.Count; tileIndex++)
                        {
                            var tileFlag = descriptor.Tiles[tileIndex];
                            var tileType = TileMap.get2(tileFlag);

                            rules.Add(new ScenarioRuleTile(boardNumber, tileIndex, tileType));
                        }
                    }

                    // Items follow the same pattern as tiles: one rule for a random set or one
                    // fixed item per position.
                    if (descriptor.ItemsAreRandomized)
                    {
                        rules.Add(new ScenarioRuleOccuringItems(boardNumber, ItemMap.get2(descriptor.Items), false));
                    }
                    else
                    {
                        for (var itemIndex = 0; itemIndex < descriptor.Items.Count; itemIndex++)
                        {
                            var itemFlag = descriptor.Items[itemIndex];
                            var itemType = ItemMap.get2(itemFlag);

                            rules.Add(new ScenarioRuleItem(boardNumber, itemIndex, itemType));
                        }
                    }

                    // Darkness is added only for a non-empty layer list, and the list is cloned
                    // for the rule.
                    if (descriptor.DarknessLayers != null && descriptor.DarknessLayers.Count > 0)
                    {
                        rules.Add(new ScenarioRuleDarkness(boardNumber, boardNumber, UtilClone.clone(descriptor.DarknessLayers)));
                    }
                }

                // add the global scenario with the associated rules
                var scenario = new Scenario(M.Game.Scenarios.Scenarios.Count, scenarioDescriptor.Boards.Length, rules);
                // The scenario's index is the count of Scenarios before it is added at the end of
                // this loop, so it matches its position in that list.
                scenario.Identifier = scenarioDescriptor.Identifier;
                scenario.Name = scenarioDescriptor.Name;
                scenario.Description = scenarioDescriptor.Description;
                scenario.IsModded = true;
                scenario.ModIdentifier = mod.Identifier;
                scenario.IsOverwritingIcon = scenarioDescriptor.HasOwnIcon;

                // custom icon
                if (scenarioDescriptor.HasOwnIcon)
                {
                    // The icon's local 1-based texture id is turned into this mod's global texture
                    // id.
                    scenario.IconTextureId = content.getGlobalTextureId(mod.Identifier, scenarioDescriptor.IconTextureId);
                    scenario.IconTextureSource = scenarioDescriptor.IconTextureSource;
                }

                // add modded items: all mod items
                for (var j = 0; j < itemSets.Count; j++)
                {
                    // Every item of every item set in this mod is listed as modded in each of its
                    // scenarios, whether or not a board uses it.
                    var itemSet = itemSets[j];
                    for (var k = 0; k < itemSet.Items.Count; k++)
                    {
                        var item = itemSet.Items[k];
                        scenario.ModdedItems.Add(ItemMap.get2(item.Flag));
                    }
                }

                // recipes and discovery
                {
                    // recipe settings
                    scenario.AreRecipesAvailable = scenarioDescriptor.AreRecipesAvailable;
                    // Recipe visibility and forced discovery are copied as they are from the
                    // descriptor.
                    scenario.AreOriginalRecipesShown = scenarioDescriptor.ShowOriginalItemRecipes;
                    scenario.AreModdedRecipesShown = scenarioDescriptor.ShowModdedItemRecipes;
                    scenario.ForceDiscoveryOfOriginalRecipes = scenarioDescriptor.AreOriginalItemRecipesDiscovered;
                    scenario.ForceDiscoveryOfModdedRecipes = scenarioDescriptor.AreModdedItemRecipesDiscovered;

                    // discovery bonus
                    if (scenarioDescriptor.DiscoverItemsAdditionally != null)
                    {
                        // Both extra discovery lists may be missing; a null list adds nothing, and
                        // each flag is mapped to its item id.
                        foreach (var itemFlag in scenarioDescriptor.DiscoverItemsAdditionally)
                        {
                            scenario.ForceDiscoveryItems.Add(ItemMap.get2(itemFlag));
                        }
                    }
                    if (scenarioDescriptor.UndiscoverItemsAdditionally != null)
                    {
                        foreach (var itemFlag in scenarioDescriptor.UndiscoverItemsAdditionally)
                        {
                            scenario.ForceUndiscoveryItems.Add(ItemMap.get2(itemFlag));
                        }
                    }
                }


                scenario.IsSavingAllowed = scenarioDescriptor.CanBeSaved;
                // Added last, after all rules and settings, which keeps the index taken from the
                // list count equal to its position.
                M.Game.Scenarios.Scenarios.Add(scenario);
            }
        }
        #endregion
    }
}
