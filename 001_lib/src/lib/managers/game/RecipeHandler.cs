/*
 * Builds the crafting recipe table once and answers lookups against it. The constructor runs
 * createRecipes, whose rows pass through typed addRecipe overloads that wrap item types into a
 * Recipe with a SampleOutcomeGroup. Every overload ends in the public addRecipe(Recipe), which
 * appends to AllRecipes, files the recipe under each of its incomes in ItemTypeToIncomings and
 * advances NextUnusedRecipeId. getPartialFits, getPerfectFit and isFitting narrow the table
 * through getCandidates and leave the actual fit test to each Recipe. getIngredients runs the
 * other way, from an outcome item to the incomes of one recipe that produces it, preferring
 * proto-flagged recipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrushwoodBuddies.lib.managers.game
{
    /// <summary>
    /// Holds the recipe list plus an index by income item, both filled from the constructor. The
    /// three public fields must stay consistent: a recipe added straight to AllRecipes would never
    /// be returned by getCandidates, which reads only ItemTypeToIncomings, so every fit query would
    /// miss it.
    /// </summary>
    public class RecipeHandler
    {
        /// <summary>
        /// Every recipe in creation order. For recipes built by the private overloads the recipe id
        /// equals its index in this list, because the id is read from NextUnusedRecipeId just
        /// before addRecipe(Recipe) appends the recipe and increments the counter. getIngredients
        /// scans this list front to back, so row order in createRecipes decides which recipe it
        /// reports.
        /// </summary>
        public List<Recipe> AllRecipes;
        /// <summary>
        /// Maps an item type, cast to int, to the recipes that list it as an income, in the order
        /// they were added. A recipe with three incomes sits in three lists. Keys exist only for
        /// items used as an income somewhere; getCandidates treats a missing key as having no
        /// recipes.
        /// </summary>
        public Dictionary<int, List<Recipe>> ItemTypeToIncomings;
        /// <summary>
        /// Starts at 0 and rises by exactly one per addRecipe(Recipe) call, so once construction is
        /// done it equals AllRecipes.Count.
        /// </summary>
        public int NextUnusedRecipeId; //auto

        /// <summary>
        /// Generator category handed to every SampleOutcomeGroup built in this class; it is fixed
        /// to Craft, so all outcome groups here carry the same generator type.
        /// </summary>
        public GameStateManagerImpl.RandomGeneratorType Generator
        {
            get { return GameStateManagerImpl.RandomGeneratorType.Craft; }
        }

        /// <summary>
        /// The collections are created and the counter zeroed before createRecipes runs, because
        /// every addRecipe call appends to AllRecipes and ItemTypeToIncomings and reads
        /// NextUnusedRecipeId; running createRecipes first would hit null collections and throw.
        /// </summary>
        public RecipeHandler()
        {
            AllRecipes = new List<Recipe>();
            ItemTypeToIncomings = new Dictionary<int, List<Recipe>>();
            NextUnusedRecipeId = 0;
            createRecipes();
        }

        /// <summary>
        /// The handler keeps no weight state of its own; the reset happens inside each Recipe,
        /// visited in table order.
        /// </summary>
        public void resetSampleWeight()
        {
            foreach (var recipe in AllRecipes) recipe.resetSampleWeight();
        }
        /// <summary>
        /// Declares the whole recipe table. Each row picks an addRecipe overload by its argument
        /// shape: bare item types give a recipe with no flag list, item/bool pairs give one
        /// protected flag per income, a trailing bool sets the proto flag, and two int counts give
        /// a two-outcome row. Row order matters to getIngredients, which stops at the first proto
        /// recipe producing an item and otherwise keeps the last match, and to getCandidates, whose
        /// results follow it.
        /// </summary>
        private void createRecipes()
        {
            // Single-income rows with two outcomes: the Tree row passes 1000 and 1000 as raw token
            // counts for Apple and Stick, the Rock row 1000 and 750 for Flint and Grindstone;
            // every other row passes 1. Being proto and first, these rows decide getIngredients
            // for those items, e.g. getIngredients(Grindstone) gives [Rock], since the later
            // TradeGrindstone and Backpack rows that also yield Grindstone are not proto.
            addRecipe( ItemHandler.ItemType.Tree, ItemHandler.ItemType.Apple, 1000, ItemHandler.ItemType.Stick, 1000, true );
            addRecipe( ItemHandler.ItemType.Rock, ItemHandler.ItemType.Flint, 1000, ItemHandler.ItemType.Grindstone, 750, true );
            // Shape (income, outcome, proto): Shrub alone yields Leaf.
            addRecipe( ItemHandler.ItemType.Shrub, ItemHandler.ItemType.Leaf, true );

            // Item/bool pairs give one protected flag per income, in income order; here Knife is
            // passed true and Tree false. Without a trailing bool the row is not proto, so
            // getIngredients(Stick) still returns [Tree] from the two-outcome Tree row above.
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.Tree, false, ItemHandler.ItemType.Stick);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.Tree, false, ItemHandler.ItemType.Log, true );
            // Two bare incomes with no flags: Apple plus Shrub yields Rabbit, and being proto it
            // is what getIngredients(Rabbit) returns; the CookedApple row below and the much later
            // Wand + GoldIngot + SpellbookRabbit row also yield Rabbit but are not proto.
            addRecipe(ItemHandler.ItemType.Apple, ItemHandler.ItemType.Shrub, ItemHandler.ItemType.Rabbit, true);
            addRecipe(ItemHandler.ItemType.CookedApple, ItemHandler.ItemType.Shrub, ItemHandler.ItemType.Rabbit);
            // Knife + Rabbit is the proto way to DeadRabbit; the Saw, Scythe, Pickaxe, BowAndArrow
            // and PoisonedPotion rows give the same outcome without the proto flag.
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.Rabbit, false, ItemHandler.ItemType.DeadRabbit, true );
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.Rabbit, false, ItemHandler.ItemType.DeadRabbit);
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.Rabbit, false, ItemHandler.ItemType.DeadRabbit);
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Rabbit, false, ItemHandler.ItemType.DeadRabbit);
            // Cooking rows come in threes: Campfire + raw item is proto, then Oven and Kettle
            // copies with the same outcome and no proto flag. Meat, Insects, Hide and Fish repeat
            // this layout further down.
            addRecipe(ItemHandler.ItemType.Campfire, true, ItemHandler.ItemType.Apple, false, ItemHandler.ItemType.CookedApple, true );
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Apple, false, ItemHandler.ItemType.CookedApple);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Apple, false, ItemHandler.ItemType.CookedApple);
            // Grindstone flagged true with Flint flagged false yields SharpenedFlint, which the
            // next two rows use.
            addRecipe(ItemHandler.ItemType.Grindstone, true, ItemHandler.ItemType.Flint, false, ItemHandler.ItemType.SharpenedFlint, true );
            // Both incomes are flagged false here and in the Saw row below, unlike the tool-first
            // rows around them where the first income is true.
            addRecipe(ItemHandler.ItemType.Stick, false, ItemHandler.ItemType.SharpenedFlint, false, ItemHandler.ItemType.Knife, true );
            addRecipe(ItemHandler.ItemType.Knife, false, ItemHandler.ItemType.SharpenedFlint, false, ItemHandler.ItemType.Saw, true );
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadRabbit, false, ItemHandler.ItemType.Fur, true );
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadRabbit, false, ItemHandler.ItemType.Meat, true );
            // Flint flagged true plus Log yields Campfire, proto, making it the recipe
            // getIngredients reports for Campfire.
            addRecipe(ItemHandler.ItemType.Flint, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Campfire, true );
            addRecipe(ItemHandler.ItemType.Campfire, true, ItemHandler.ItemType.Meat, false, ItemHandler.ItemType.CookedMeat, true );
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Meat, false, ItemHandler.ItemType.CookedMeat);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Meat, false, ItemHandler.ItemType.CookedMeat);
            // Not proto; Rope's proto recipe is Grass → Rope further down, which getIngredients
            // still finds because it keeps scanning past non-proto matches.
            addRecipe(ItemHandler.ItemType.Trader, true, ItemHandler.ItemType.Fur, false, ItemHandler.ItemType.Rope);
            // Two bare incomes with proto: Rope plus Log yields Float.
            addRecipe(ItemHandler.ItemType.Rope, ItemHandler.ItemType.Log, ItemHandler.ItemType.Float, true );

            // Second block of rows using the same overloads; HighGrass alone yields Insects and is
            // the proto source for Insects.
            addRecipe(ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Insects, true );
            addRecipe(ItemHandler.ItemType.Brushwood, ItemHandler.ItemType.LongStick, true );
            // Scythe flagged true plus HighGrass yields Grass, proto.
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.HighGrass, false, ItemHandler.ItemType.Grass, true);
            // Food + terrain → creature rows: the raw-food row of each pair is proto, the
            // cooked-food twin on the next row is not, so getIngredients(Bird) returns [Apple,
            // Brushwood].
            addRecipe(ItemHandler.ItemType.Apple, ItemHandler.ItemType.Brushwood, ItemHandler.ItemType.Bird, true);
            addRecipe(ItemHandler.ItemType.CookedApple, ItemHandler.ItemType.Brushwood, ItemHandler.ItemType.Bird);
            addRecipe(ItemHandler.ItemType.Meat, ItemHandler.ItemType.Brushwood, ItemHandler.ItemType.Treant, true);
            addRecipe(ItemHandler.ItemType.CookedMeat, ItemHandler.ItemType.Brushwood, ItemHandler.ItemType.Treant);
            addRecipe(ItemHandler.ItemType.Apple, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Yak, true);
            addRecipe(ItemHandler.ItemType.CookedApple, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Yak);
            addRecipe(ItemHandler.ItemType.Meat, ItemHandler.ItemType.Shrub, ItemHandler.ItemType.ArmoredBug, true);
            addRecipe(ItemHandler.ItemType.CookedMeat, ItemHandler.ItemType.Shrub, ItemHandler.ItemType.ArmoredBug);
            addRecipe(ItemHandler.ItemType.Meat, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Wolf, true);
            addRecipe(ItemHandler.ItemType.CookedMeat, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Wolf);
            addRecipe(ItemHandler.ItemType.Fish, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Wildcat, true);
            addRecipe(ItemHandler.ItemType.CookedFish, ItemHandler.ItemType.HighGrass, ItemHandler.ItemType.Wildcat);
            // Tool flagged true plus live creature yields its dead form; in each group exactly one
            // row carries the proto flag, e.g. Scythe + Yak for DeadYak.
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Yak, false, ItemHandler.ItemType.DeadYak);
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.Yak, false, ItemHandler.ItemType.DeadYak, true);
            addRecipe(ItemHandler.ItemType.Slingshot, true, ItemHandler.ItemType.Bird, false, ItemHandler.ItemType.DeadBird, true);
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Rabbit, false, ItemHandler.ItemType.DeadRabbit);
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Bird, false, ItemHandler.ItemType.DeadBird);
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Yak, false, ItemHandler.ItemType.DeadYak);
            addRecipe(ItemHandler.ItemType.Slingshot, true, ItemHandler.ItemType.ArmoredBug, false, ItemHandler.ItemType.DeadArmoredBug, true);
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Wolf, false, ItemHandler.ItemType.DeadWolf, true);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.Treant, false, ItemHandler.ItemType.DeadTreant, true);
            // PreparedFishingRod flagged true plus Water yields Fish, proto; the Backpack + Water
            // row later also gives Fish but is not proto.
            addRecipe(ItemHandler.ItemType.PreparedFishingRod, true, ItemHandler.ItemType.Water, false, ItemHandler.ItemType.Fish, true);
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Wildcat, false, ItemHandler.ItemType.DeadWildcat);
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.Wildcat, false, ItemHandler.ItemType.DeadWildcat, true);
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Wildcat, false, ItemHandler.ItemType.DeadWildcat);
            // Shape (income, outcome) with no flags and no proto: LongStick alone yields Stick.
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.Stick);
            addRecipe(ItemHandler.ItemType.Campfire, true, ItemHandler.ItemType.Insects, false, ItemHandler.ItemType.CookedInsects, true);
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Insects, false, ItemHandler.ItemType.CookedInsects);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Insects, false, ItemHandler.ItemType.CookedInsects);
            // SharpenedFlint with LongStick is the proto route to Scythe; the Knife variant on the
            // next row is the non-proto alternative.
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.SharpenedFlint, ItemHandler.ItemType.Scythe, true);
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.Knife, ItemHandler.ItemType.Scythe);
            // Single-income proto row; this is the Rope recipe getIngredients(Rope) returns.
            addRecipe(ItemHandler.ItemType.Grass, ItemHandler.ItemType.Rope, true);
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.Rope, ItemHandler.ItemType.Bow, true);
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.Feather, ItemHandler.ItemType.Arrow, true);
            // Bow plus Arrow is the proto route to BowAndArrow, so getIngredients(BowAndArrow)
            // returns [Bow, Arrow].
            addRecipe(ItemHandler.ItemType.Bow, ItemHandler.ItemType.Arrow, ItemHandler.ItemType.BowAndArrow, true);
            // Three bare incomes through the three-income overload: Stick, Feather and Rope yield
            // BowAndArrow directly, not proto.
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.Feather, ItemHandler.ItemType.Rope, ItemHandler.ItemType.BowAndArrow);
            // Leather plus Rope yields Slingshot, proto; the Chitin variant and the two Silk
            // variants later are not.
            addRecipe(ItemHandler.ItemType.Leather, ItemHandler.ItemType.Rope, ItemHandler.ItemType.Slingshot, true);
            addRecipe(ItemHandler.ItemType.Chitin, ItemHandler.ItemType.Rope, ItemHandler.ItemType.Slingshot);
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.Rope, ItemHandler.ItemType.FishingRod, true);
            // FishingRod plus Insects is proto for PreparedFishingRod; the CookedInsects row below
            // is the alternative.
            addRecipe(ItemHandler.ItemType.FishingRod, ItemHandler.ItemType.Insects, ItemHandler.ItemType.PreparedFishingRod, true);
            addRecipe(ItemHandler.ItemType.FishingRod, ItemHandler.ItemType.CookedInsects, ItemHandler.ItemType.PreparedFishingRod);
            // Tool + dead creature → material rows; the first row for each material is proto, e.g.
            // Hide from DeadYak here and the non-proto Hide rows from DeadWolf and DeadWerewolf.
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadYak, false, ItemHandler.ItemType.Hide, true);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadBird, false, ItemHandler.ItemType.Feather, true);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadArmoredBug, false, ItemHandler.ItemType.Chitin, true);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadWolf, false, ItemHandler.ItemType.Hide);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadTreant, false, ItemHandler.ItemType.Bark, true);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadWildcat, false, ItemHandler.ItemType.Fur);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadYak, false, ItemHandler.ItemType.Meat);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadBird, false, ItemHandler.ItemType.Meat);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadArmoredBug, false, ItemHandler.ItemType.Chitin);
            // Saw + DeadWolf is the proto source of WolfHeart; the later Saw + DeadWerewolf row
            // also yields WolfHeart without proto.
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadWolf, false, ItemHandler.ItemType.WolfHeart, true);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadTreant, false, ItemHandler.ItemType.Log);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadWildcat, false, ItemHandler.ItemType.Meat);
            addRecipe(ItemHandler.ItemType.Campfire, true, ItemHandler.ItemType.Hide, false, ItemHandler.ItemType.Leather, true);
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Hide, false, ItemHandler.ItemType.Leather);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Hide, false, ItemHandler.ItemType.Leather);
            // Altar + WolfHeart yields HeartKey, then GraveMound + HeartKey yields Treasure.
            addRecipe(ItemHandler.ItemType.Altar, true, ItemHandler.ItemType.WolfHeart, false, ItemHandler.ItemType.HeartKey, true);
            // Proto, as is the later Trader + Chitin → Treasure row; getIngredients stops at the
            // first proto match, so getIngredients(Treasure) returns [GraveMound, HeartKey].
            addRecipe(ItemHandler.ItemType.GraveMound, true, ItemHandler.ItemType.HeartKey, false, ItemHandler.ItemType.Treasure, true);
            addRecipe(ItemHandler.ItemType.Campfire, true, ItemHandler.ItemType.Fish, false, ItemHandler.ItemType.CookedFish, true);
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Fish, false, ItemHandler.ItemType.CookedFish);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Fish, false, ItemHandler.ItemType.CookedFish);

            // Two-outcome row: Gravestone yields Rock with 1000 and Loot with 500 raw tokens.
            // getIngredients matches any outcome in a group, so getIngredients(Rock) gives
            // [Gravestone] rather than [BigRock], because this proto row comes before the BigRock
            // → Rock row.
            addRecipe(ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.Rock, 1000, ItemHandler.ItemType.Loot, 500, true);
            // BigRock alone yields Rock; proto, but getIngredients(Rock) never reaches it since
            // the Gravestone row above is earlier.
            addRecipe(ItemHandler.ItemType.BigRock, ItemHandler.ItemType.Rock, true );
            addRecipe(ItemHandler.ItemType.Well, ItemHandler.ItemType.Water, true );
            addRecipe(ItemHandler.ItemType.Acorn, ItemHandler.ItemType.Tree, true );
            // Shovel flagged true plus Gravestone yields Insects, not proto; Insects keeps the
            // HighGrass row as its proto source.
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.Gravestone, false, ItemHandler.ItemType.Insects);
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.Brushwood, false, ItemHandler.ItemType.Acorn, true);
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.DestroyedHouse, false, ItemHandler.ItemType.Nails);
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.DestroyedHouse, false, ItemHandler.ItemType.Nails);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DestroyedHouse, false, ItemHandler.ItemType.Loot);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.House, false, ItemHandler.ItemType.Loot);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.Villa, false, ItemHandler.ItemType.Loot);
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.HighGrass, false, ItemHandler.ItemType.Acorn);
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.Shrub, false, ItemHandler.ItemType.Acorn);
            // Pickaxe on BigRock yields Gold and on Rock yields Silver, both proto.
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.BigRock, false, ItemHandler.ItemType.Gold, true );
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Rock, false, ItemHandler.ItemType.Silver, true);
            // Three flagged incomes: Oven true, Log and Loot false, yield SilverIngot, proto; the
            // Kettle copy and the later Silver and Nails variants are not.
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Loot, false, ItemHandler.ItemType.SilverIngot, true );
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Loot, false, ItemHandler.ItemType.SilverIngot);
            addRecipe(ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.Meat, ItemHandler.ItemType.Spider, true);
            addRecipe(ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.CookedMeat, ItemHandler.ItemType.Spider);
            addRecipe(ItemHandler.ItemType.Villa, ItemHandler.ItemType.Fish, ItemHandler.ItemType.Gargoyle, true);
            addRecipe(ItemHandler.ItemType.Villa, ItemHandler.ItemType.CookedFish, ItemHandler.ItemType.Gargoyle);
            addRecipe(ItemHandler.ItemType.Villa, ItemHandler.ItemType.Meat, ItemHandler.ItemType.Werewolf, true);
            addRecipe(ItemHandler.ItemType.Villa, ItemHandler.ItemType.CookedMeat, ItemHandler.ItemType.Werewolf);
            // Also proto for Treasure, but placed after the GraveMound row, so getIngredients
            // never returns it.
            addRecipe(ItemHandler.ItemType.Trader, true, ItemHandler.ItemType.Chitin, false, ItemHandler.ItemType.Treasure, true);
            // Shovel, Scythe, Knife and Saw rows on Spider and DeadSpider; Scythe is proto for
            // DeadSpider and Knife for Silk.
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.Spider, false, ItemHandler.ItemType.DeadSpider );
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.Spider, false, ItemHandler.ItemType.DeadSpider, true);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadSpider, false, ItemHandler.ItemType.Silk, true );
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadSpider, false, ItemHandler.ItemType.Silk );
            // Slingshot + Gargoyle is the proto way to DeadGargoyle, which Knife and Pickaxe then
            // turn into Silver and Gold without proto.
            addRecipe(ItemHandler.ItemType.Slingshot, true, ItemHandler.ItemType.Gargoyle, false, ItemHandler.ItemType.DeadGargoyle, true );
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadGargoyle, false, ItemHandler.ItemType.Silver );
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.DeadGargoyle, false, ItemHandler.ItemType.Gold );
            // BowAndArrow is the proto route to DeadWerewolf; Shovel and Pickaxe are alternatives.
            addRecipe(ItemHandler.ItemType.Shovel, true, ItemHandler.ItemType.Werewolf, false, ItemHandler.ItemType.DeadWerewolf );
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Werewolf, false, ItemHandler.ItemType.DeadWerewolf );
            addRecipe(ItemHandler.ItemType.BowAndArrow, true, ItemHandler.ItemType.Werewolf, false, ItemHandler.ItemType.DeadWerewolf, true );
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadWerewolf, false, ItemHandler.ItemType.Hide );
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadWerewolf, false, ItemHandler.ItemType.WolfHeart );
            // Silk rows are non-proto alternatives for FishingRod, Bow and Slingshot, whose proto
            // rows come earlier.
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.Silk, ItemHandler.ItemType.FishingRod );
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.Silk, ItemHandler.ItemType.Bow );
            addRecipe(ItemHandler.ItemType.Silk, ItemHandler.ItemType.Leather, ItemHandler.ItemType.Slingshot );
            addRecipe(ItemHandler.ItemType.Silk, ItemHandler.ItemType.Chitin, ItemHandler.ItemType.Slingshot );
            // LongStick + SilverIngot yields Shovel and Stick + SilverIngot yields Pickaxe, both
            // proto.
            addRecipe(ItemHandler.ItemType.LongStick, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Shovel, true );
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Pickaxe, true);
            // Campfire plus BigRock yields Oven, proto.
            addRecipe(ItemHandler.ItemType.Campfire, ItemHandler.ItemType.BigRock, ItemHandler.ItemType.Oven, true );
            // Oven or Kettle with Log plus Silver, Nails, Gold or Coins yields an ingot; only the
            // Oven + Log + Gold row is proto.
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Silver, false, ItemHandler.ItemType.SilverIngot );
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Silver, false, ItemHandler.ItemType.SilverIngot );
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Nails, false, ItemHandler.ItemType.SilverIngot);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Nails, false, ItemHandler.ItemType.SilverIngot);
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Gold, false, ItemHandler.ItemType.GoldIngot, true );
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Gold, false, ItemHandler.ItemType.GoldIngot);
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Coins, false, ItemHandler.ItemType.GoldIngot );
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Coins, false, ItemHandler.ItemType.GoldIngot );
            // Single-income proto rows: SilverIngot yields Nails and GoldIngot yields Coins.
            addRecipe(ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Nails, true );
            addRecipe(ItemHandler.ItemType.GoldIngot, ItemHandler.ItemType.Coins, true);
            // Three incomes with proto: DestroyedHouse + Log + Nails yields House, DestroyedHouse
            // + Rock + Nails yields Well, and House + Well + Nails yields Villa.
            addRecipe(ItemHandler.ItemType.DestroyedHouse, ItemHandler.ItemType.Log, ItemHandler.ItemType.Nails, ItemHandler.ItemType.House, true );
            addRecipe(ItemHandler.ItemType.DestroyedHouse, ItemHandler.ItemType.Rock, ItemHandler.ItemType.Nails, ItemHandler.ItemType.Well, true );
            addRecipe( ItemHandler.ItemType.House, ItemHandler.ItemType.Well, ItemHandler.ItemType.Nails, ItemHandler.ItemType.Villa, true );
            // These tool + Zombie rows use the two-income overload with bare item types, unlike
            // the flagged tool rows above, so they are built by the Recipe constructor that takes
            // no flag list. Only the Knife row is proto for Corpse.
            addRecipe(ItemHandler.ItemType.Knife, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse, true );
            addRecipe(ItemHandler.ItemType.Saw, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse );
            addRecipe(ItemHandler.ItemType.Shovel, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse );
            addRecipe(ItemHandler.ItemType.Pickaxe, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse );
            addRecipe(ItemHandler.ItemType.Slingshot, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse );
            addRecipe(ItemHandler.ItemType.BowAndArrow, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse );
            addRecipe(ItemHandler.ItemType.Scythe, ItemHandler.ItemType.Zombie, ItemHandler.ItemType.Corpse);
            // Oven or Kettle plus Corpse and Log yields Ash; the Oven row is proto.
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Corpse, false, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Ash, true );
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Corpse, false, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Ash);
            // Urn chain: each Urn_n plus Ash yields Urn_n+1, all proto, so getIngredients(Urn_3)
            // returns [Urn_2, Ash]. Urn_0 is never an outcome.
            addRecipe(ItemHandler.ItemType.Urn_0, ItemHandler.ItemType.Ash, ItemHandler.ItemType.Urn_1, true );
            addRecipe(ItemHandler.ItemType.Urn_1, ItemHandler.ItemType.Ash, ItemHandler.ItemType.Urn_2, true );
            addRecipe(ItemHandler.ItemType.Urn_2, ItemHandler.ItemType.Ash, ItemHandler.ItemType.Urn_3, true );
            addRecipe(ItemHandler.ItemType.Urn_3, ItemHandler.ItemType.Ash, ItemHandler.ItemType.Urn_4, true );
            addRecipe(ItemHandler.ItemType.Urn_4, ItemHandler.ItemType.Ash, ItemHandler.ItemType.Urn_5, true );

            // Trade rows come in mirrored pairs: TradeX + X yields Coins in this group and TradeX
            // + Coins yields X in the next, none proto. Coins keeps GoldIngot → Coins as its proto
            // source, and each X keeps its earlier proto row.
            addRecipe(ItemHandler.ItemType.TradeGrindstone, ItemHandler.ItemType.Grindstone, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeFlint, ItemHandler.ItemType.Flint, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeAcorn, ItemHandler.ItemType.Acorn, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeMeat, ItemHandler.ItemType.Meat, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeFeather, ItemHandler.ItemType.Feather, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeInsects, ItemHandler.ItemType.Insects, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeSilverIngot, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeLeather, ItemHandler.ItemType.Leather, ItemHandler.ItemType.Coins );
            addRecipe(ItemHandler.ItemType.TradeGrindstone, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Grindstone );
            addRecipe(ItemHandler.ItemType.TradeFlint, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Flint );
            addRecipe(ItemHandler.ItemType.TradeAcorn, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Acorn );
            addRecipe(ItemHandler.ItemType.TradeMeat, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Meat );
            addRecipe(ItemHandler.ItemType.TradeFeather, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Feather );
            addRecipe(ItemHandler.ItemType.TradeInsects, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Insects );
            addRecipe(ItemHandler.ItemType.TradeSilverIngot, ItemHandler.ItemType.Coins, ItemHandler.ItemType.SilverIngot );
            addRecipe(ItemHandler.ItemType.TradeLeather, ItemHandler.ItemType.Coins, ItemHandler.ItemType.Leather);
            // Water alone yields Sand, proto.
            addRecipe(ItemHandler.ItemType.Water, ItemHandler.ItemType.Sand, true );
            // Backpack flagged true plus a terrain item yields a gathered item; only the Shrub →
            // Roots row is proto, so Apple, Feather, Fish, Grass, Flint and Grindstone keep their
            // earlier proto sources.
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.Shrub, false, ItemHandler.ItemType.Roots, true );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.Tree, false, ItemHandler.ItemType.Apple );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.Brushwood, false, ItemHandler.ItemType.Feather );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.Water, false, ItemHandler.ItemType.Fish );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.HighGrass, false, ItemHandler.ItemType.Grass );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.BigRock, false, ItemHandler.ItemType.Flint );
            addRecipe(ItemHandler.ItemType.Backpack, true, ItemHandler.ItemType.Rock, false, ItemHandler.ItemType.Grindstone );
            // Gravestone plus Insects yields EvilMushroom, proto; the CookedInsects row is the
            // alternative.
            addRecipe(ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.Insects, ItemHandler.ItemType.EvilMushroom, true );
            addRecipe(ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.CookedInsects, ItemHandler.ItemType.EvilMushroom );
            // Pickaxe flagged true plus Sentinel yields DestroyedSentinel, proto.
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.Sentinel, false, ItemHandler.ItemType.DestroyedSentinel, true );
            // Saw is proto for DeadEvilMushroom and Knife for MushroomPowder; Scythe and Saw give
            // non-proto alternatives.
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.EvilMushroom, false, ItemHandler.ItemType.DeadEvilMushroom, true );
            addRecipe(ItemHandler.ItemType.Scythe, true, ItemHandler.ItemType.EvilMushroom, false, ItemHandler.ItemType.DeadEvilMushroom);
            addRecipe(ItemHandler.ItemType.Knife, true, ItemHandler.ItemType.DeadEvilMushroom, false, ItemHandler.ItemType.MushroomPowder, true );
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.DeadEvilMushroom, false, ItemHandler.ItemType.MushroomPowder );
            // Three bare incomes: Oven, SilverIngot and Water yield Kettle, proto.
            addRecipe(ItemHandler.ItemType.Oven, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Water, ItemHandler.ItemType.Kettle, true );
            // Four bare incomes through the four-income overload: Rope, Leather, Fur and
            // SilverIngot yield Backpack, proto; the Silk variant below is not.
            addRecipe(ItemHandler.ItemType.Rope, ItemHandler.ItemType.Leather, ItemHandler.ItemType.Fur, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Backpack, true );
            addRecipe(ItemHandler.ItemType.Silk, ItemHandler.ItemType.Leather, ItemHandler.ItemType.Fur, ItemHandler.ItemType.SilverIngot, ItemHandler.ItemType.Backpack );

            // Oven or Kettle plus Log and Sand yield Bottle; the Oven row is proto.
            addRecipe(ItemHandler.ItemType.Oven, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Sand, false, ItemHandler.ItemType.Bottle, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Sand, false, ItemHandler.ItemType.Bottle);
            // Four flagged incomes, only Kettle true: Kettle + Log + Bottle + one ingredient
            // yields a potion. Each potion and GlitchStone has exactly one such row here, and each
            // is proto.
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.FoodMixture, false, ItemHandler.ItemType.HealthPotion, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.WolfHeart, false, ItemHandler.ItemType.NecroPotion, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.GlitchStone, false, ItemHandler.ItemType.NoShieldPotion, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.Ash, false, ItemHandler.ItemType.GlitchPotion, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.PoisonMixture, false, ItemHandler.ItemType.PoisonedPotion, true);

            // Three bare incomes yield the two mixtures the potion rows above consume: Roots +
            // Bark + MushroomPowder gives PoisonMixture, Leaf + CookedApple + CookedFish gives
            // FoodMixture.
            addRecipe(ItemHandler.ItemType.Roots, ItemHandler.ItemType.Bark, ItemHandler.ItemType.MushroomPowder, ItemHandler.ItemType.PoisonMixture, true);
            addRecipe(ItemHandler.ItemType.Leaf, ItemHandler.ItemType.CookedApple, ItemHandler.ItemType.CookedFish, ItemHandler.ItemType.FoodMixture, true);
            addRecipe(ItemHandler.ItemType.Kettle, true, ItemHandler.ItemType.Log, false, ItemHandler.ItemType.Bottle, false, ItemHandler.ItemType.GlitchDust, false, ItemHandler.ItemType.GlitchStone, true );
            // Single income, not proto: Cart yields Nails, while getIngredients(Nails) stays on
            // SilverIngot → Nails.
            addRecipe(ItemHandler.ItemType.Cart, ItemHandler.ItemType.Nails );

            //the potions
            addRecipe(ItemHandler.ItemType.HealthPotion, ItemHandler.ItemType.Bottle);
            // Two bare incomes with proto: getIngredients(Sentinel) returns [NoShieldPotion,
            // ProtectedSentinel].
            addRecipe(ItemHandler.ItemType.NoShieldPotion, ItemHandler.ItemType.ProtectedSentinel, ItemHandler.ItemType.Sentinel, true);
            // NecroPotion plus Gravestone yields Zombie, proto; GlitchPotion plus GlitchDust on
            // the next row yields GlitchDust.
            addRecipe(ItemHandler.ItemType.NecroPotion, ItemHandler.ItemType.Gravestone, ItemHandler.ItemType.Zombie, true);
            addRecipe(ItemHandler.ItemType.GlitchPotion, ItemHandler.ItemType.GlitchDust, true);
            // PoisonedPotion plus each live creature yields its dead form; none of these rows is
            // proto, so every dead creature keeps its earlier tool-based proto row.
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Rabbit, ItemHandler.ItemType.DeadRabbit);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Bird, ItemHandler.ItemType.DeadBird);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.ArmoredBug, ItemHandler.ItemType.DeadArmoredBug);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Wolf, ItemHandler.ItemType.DeadWolf);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Wildcat, ItemHandler.ItemType.DeadWildcat);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Werewolf, ItemHandler.ItemType.DeadWerewolf);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Gargoyle, ItemHandler.ItemType.DeadGargoyle);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.EvilMushroom, ItemHandler.ItemType.DeadEvilMushroom);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Treant, ItemHandler.ItemType.DeadTreant);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Spider, ItemHandler.ItemType.DeadSpider);
            addRecipe(ItemHandler.ItemType.PoisonedPotion, ItemHandler.ItemType.Yak, ItemHandler.ItemType.DeadYak);

            //finishing buildings and furniture
            addRecipe(ItemHandler.ItemType.BigStatue, ItemHandler.ItemType.BigRock, true);
            // Single-income rows, not proto: Furniture yields LongStick and Book yields Leather;
            // Saw + Furniture below yields Log.
            addRecipe(ItemHandler.ItemType.Furniture, ItemHandler.ItemType.LongStick);
            addRecipe(ItemHandler.ItemType.Book, ItemHandler.ItemType.Leather);
            addRecipe(ItemHandler.ItemType.Saw, true, ItemHandler.ItemType.Furniture, false, ItemHandler.ItemType.Log);

            //magic stuff
            addRecipe(ItemHandler.ItemType.Stick, ItemHandler.ItemType.GlitchStone, ItemHandler.ItemType.Wand, true);
            // Four flagged incomes, only Wand true: Wand + Book + GoldIngot + Chitin yields
            // SpellbookRabbit, proto, placed before the spellbook cycle so it wins in
            // getIngredients.
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.Book, false, ItemHandler.ItemType.GoldIngot,
                false, ItemHandler.ItemType.Chitin, false, ItemHandler.ItemType.SpellbookRabbit, true);

            // Five flagged incomes through the five-pair overload: Wand + GoldIngot + the three
            // colored DestroyedSentinels yield ElementalSpear, proto.
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, 
                ItemHandler.ItemType.BlueDestroyedSentinel, false, ItemHandler.ItemType.RedDestroyedSentinel, false, ItemHandler.ItemType.GreenDestroyedSentinel,
                false, ItemHandler.ItemType.ElementalSpear, true);

            // Two bare incomes with proto: ElementalSpear plus BossHeart yields BrokenBossHeart.
            addRecipe(ItemHandler.ItemType.ElementalSpear, ItemHandler.ItemType.BossHeart, ItemHandler.ItemType.BrokenBossHeart, true);

            // Each colored ProtectedSentinel plus NoShieldPotion, both flagged false, yields the
            // colored Sentinel, proto. The Pickaxe rows below turn each into its destroyed form,
            // the three sentinel incomes of the ElementalSpear row.
            addRecipe(ItemHandler.ItemType.BlueProtectedSentinel, false, ItemHandler.ItemType.NoShieldPotion, false,
                    ItemHandler.ItemType.BlueSentinel, true);

            addRecipe(ItemHandler.ItemType.RedProtectedSentinel, false, ItemHandler.ItemType.NoShieldPotion, false,
                ItemHandler.ItemType.RedSentinel, true);

            addRecipe(ItemHandler.ItemType.GreenProtectedSentinel, false, ItemHandler.ItemType.NoShieldPotion, false,
                ItemHandler.ItemType.GreenSentinel, true);

            // Pickaxe flagged true plus a colored Sentinel yields the matching colored
            // DestroyedSentinel, proto.
            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.BlueSentinel, false, 
                ItemHandler.ItemType.BlueDestroyedSentinel, true);

            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.RedSentinel, false,
                ItemHandler.ItemType.RedDestroyedSentinel, true);

            addRecipe(ItemHandler.ItemType.Pickaxe, true, ItemHandler.ItemType.GreenSentinel, false,
                ItemHandler.ItemType.GreenDestroyedSentinel, true);

            // Shape (income, flag, outcome): one flagged income whose outcome is the same item,
            // not proto. No proto row yields Upstairs, so getIngredients(Upstairs) returns the
            // incomes of the last match, [Upstairs]; Downstairs works the same way.
            addRecipe(ItemHandler.ItemType.Upstairs, true, ItemHandler.ItemType.Upstairs);
            addRecipe(ItemHandler.ItemType.Downstairs, true, ItemHandler.ItemType.Downstairs);

            //spellbooks
            addRecipe(ItemHandler.ItemType.SpellbookEvilMushroom, ItemHandler.ItemType.SpellbookRabbit);
            // Single-income spellbook rows form a cycle Rabbit → Spider → Werewolf → Zombie →
            // EvilMushroom → Rabbit. Only the EvilMushroom → Rabbit step lacks proto, since
            // SpellbookRabbit already has the Wand + Book row.
            addRecipe(ItemHandler.ItemType.SpellbookRabbit, ItemHandler.ItemType.SpellbookSpider, true);
            addRecipe(ItemHandler.ItemType.SpellbookSpider, ItemHandler.ItemType.SpellbookWerewolf, true);
            addRecipe(ItemHandler.ItemType.SpellbookWerewolf, ItemHandler.ItemType.SpellbookZombie, true);
            addRecipe(ItemHandler.ItemType.SpellbookZombie, ItemHandler.ItemType.SpellbookEvilMushroom, true);

            // Wand rows step the same cycle backwards: SpellbookRabbit gives
            // SpellbookEvilMushroom, SpellbookSpider gives SpellbookRabbit, and so on; none is
            // proto.
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.SpellbookRabbit, false, ItemHandler.ItemType.SpellbookEvilMushroom);
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.SpellbookSpider, false, ItemHandler.ItemType.SpellbookRabbit);
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.SpellbookWerewolf, false, ItemHandler.ItemType.SpellbookSpider);
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.SpellbookZombie, false, ItemHandler.ItemType.SpellbookWerewolf);
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.SpellbookEvilMushroom, false, ItemHandler.ItemType.SpellbookZombie);

            // Wand + GoldIngot + a spellbook yields the matching creature, not proto; each
            // creature keeps its earlier proto row, e.g. Apple + Shrub for Rabbit.
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, ItemHandler.ItemType.SpellbookRabbit, false, ItemHandler.ItemType.Rabbit );
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, ItemHandler.ItemType.SpellbookSpider, false, ItemHandler.ItemType.Spider );
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, ItemHandler.ItemType.SpellbookWerewolf, false, ItemHandler.ItemType.Werewolf );
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, ItemHandler.ItemType.SpellbookZombie, false, ItemHandler.ItemType.Zombie );
            addRecipe(ItemHandler.ItemType.Wand, true, ItemHandler.ItemType.GoldIngot, false, ItemHandler.ItemType.SpellbookEvilMushroom, false, ItemHandler.ItemType.EvilMushroom );

            //heart magic go
            addRecipe(ItemHandler.ItemType.FinalHeart_0, ItemHandler.ItemType.FinalHeartPiece, ItemHandler.ItemType.FinalHeart_1, true);

            // Continues the heart chain: each FinalHeart_n plus FinalHeartPiece yields
            // FinalHeart_n+1 up to FinalHeart_4, all proto, so getIngredients(FinalHeart_2)
            // returns [FinalHeart_1, FinalHeartPiece].
            addRecipe(ItemHandler.ItemType.FinalHeart_1, ItemHandler.ItemType.FinalHeartPiece, ItemHandler.ItemType.FinalHeart_2, true);

            addRecipe(ItemHandler.ItemType.FinalHeart_2, ItemHandler.ItemType.FinalHeartPiece, ItemHandler.ItemType.FinalHeart_3, true);

            addRecipe(ItemHandler.ItemType.FinalHeart_3, ItemHandler.ItemType.FinalHeartPiece, ItemHandler.ItemType.FinalHeart_4, true);
        }
        /// <summary>
        /// Shape (income, outcome): one income, no flag list, one outcome with raw token count 1,
        /// not proto. Like every helper, it reads NextUnusedRecipeId for both the Recipe id and the
        /// SampleOutcomeGroup id before the inner addRecipe increments it, so the two ids are
        /// equal.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income, ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , false)
            );
        }
        /// <summary>
        /// Same as the shape above with the proto flag passed through; every shorter overload below
        /// has a twin with a trailing bool and itself always passes false.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , isProtoRecipe)
            );
        }
        /// <summary>
        /// One income with a protected flag. Flagged shapes use the longer Recipe constructor,
        /// which takes a flag list the same length as the income list and null in the creature-list
        /// position.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income, bool protected1, ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new List<bool>() { protected1 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, false)
            );
        }


        private void addRecipe(ItemHandler.ItemType income, bool protected1, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new List<bool>() { protected1 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, isProtoRecipe)
            );
        }
        /// <summary>
        /// Two bare incomes in argument order; no flag list is built, so the shorter Recipe
        /// constructor is used.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , false)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , isProtoRecipe)
            );
        }

        //mixed recipes
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3, ItemHandler.ItemType outcome)
        {
            // Three bare incomes, not proto.
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , false)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                isProtoRecipe)
            );
        }
        /// <summary>
        /// Four bare incomes, not proto.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3, ItemHandler.ItemType income4,
            ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , false)
            );
        }
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3,
            ItemHandler.ItemType income4, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                isProtoRecipe)
            );
        }
        /// <summary>
        /// Five bare incomes, not proto.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3, ItemHandler.ItemType income4,
            ItemHandler.ItemType income5, ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4, (int)income5 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) })
                , false)
            );
        }
        private void addRecipe(ItemHandler.ItemType income1, ItemHandler.ItemType income2, ItemHandler.ItemType income3, ItemHandler.ItemType income4,
            ItemHandler.ItemType income5, ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4, (int)income5 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                isProtoRecipe)
            );
        }

        /// <summary>
        /// Two incomes paired with flags; the flag list is built in the same order as the income
        /// list, so flag k belongs to income k.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType outcome)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2 },
                new List<bool>() { protected1, protected2 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, false)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2 },
                new List<bool>() { protected1, protected2 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null,
                isProtoRecipe)
            );
        }

        //mixed recipes
        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3,
            ItemHandler.ItemType outcome)
        {
            // Three flagged incomes, not proto; the twin below passes the proto flag through.
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3 },
                new List<bool>() { protected1, protected2, protected3 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, false)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3,
            ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3 },
                new List<bool>() { protected1, protected2, protected3 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, isProtoRecipe)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3,
            ItemHandler.ItemType income4, bool protected4,
            ItemHandler.ItemType outcome)
        {
            // Four flagged incomes, not proto.
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4 },
                new List<bool>() { protected1, protected2, protected3, protected4 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, false)
            );
        }
        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3, 
            ItemHandler.ItemType income4, bool protected4,
            ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4 },
                new List<bool>() { protected1, protected2, protected3, protected4 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, 
                isProtoRecipe)
            );
        }

        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3,
            ItemHandler.ItemType income4, bool protected4,
            ItemHandler.ItemType income5, bool protected5,
            ItemHandler.ItemType outcome)
        {
            // Five flagged incomes, not proto.
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4, (int)income5 },
                new List<bool>() { protected1, protected2, protected3, protected4, protected5 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, false)
            );
        }
        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType income3, bool protected3,
            ItemHandler.ItemType income4, bool protected4,
            ItemHandler.ItemType income5, bool protected5,
            ItemHandler.ItemType outcome, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income1, (int)income2, (int)income3, (int)income4, (int)income5 },
                new List<bool>() { protected1, protected2, protected3, protected4, protected5 },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) }),
                null, isProtoRecipe)
            );
        }

        //respecting the creature
        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType outcome, int creatureTypeIndex)
        {
            //get the recipe id
            int recipeIndex = NextUnusedRecipeId;

            //get the incomings
            List<int> incomings = new List<int>();
            // Builds the same two-income, two-flag recipe as the pair overloads, but passes a
            // one-element list holding creatureTypeIndex where they pass null. recipeIndex and the
            // outcome-group id are both read from NextUnusedRecipeId before any increment, so they
            // agree.
            incomings.Add((int)income1);
            incomings.Add((int)income2); 
            List<bool> incomingsProtected = new List<bool>();
            incomingsProtected.Add(protected1);
            incomingsProtected.Add(protected2);

            //get the outcome
            SampleOutcomeGroup outcomes = new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) });

            //make the recipes
            addRecipe(new Recipe(recipeIndex, incomings, incomingsProtected, outcomes,
                new List<int>() { creatureTypeIndex }, false));
        }

        private void addRecipe(ItemHandler.ItemType income1, bool protected1, ItemHandler.ItemType income2, bool protected2,
            ItemHandler.ItemType outcome, int creatureTypeIndex, bool isProtoRecipe)
        {
            // Proto-flag twin of the creature variant above; identical steps, with isProtoRecipe
            // passed through instead of false.
            int recipeIndex = NextUnusedRecipeId;
            List<int> incomings = new List<int>();
            incomings.Add((int)income1);
            incomings.Add((int)income2);
            List<bool> incomingsProtected = new List<bool>();
            incomingsProtected.Add(protected1);
            incomingsProtected.Add(protected2);
            SampleOutcomeGroup outcomes = new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                new List<SampleOutcome>() { new SampleOutcome((int)outcome, 1, false, 0) });
            addRecipe(new Recipe(recipeIndex, incomings, incomingsProtected, outcomes,
                new List<int>() { creatureTypeIndex }, isProtoRecipe)
            );
        }

        /// <summary>
        /// Two-outcome shape: one income, two SampleOutcomes each with its own raw token count; the
        /// Tree row passes 1000 and 1000, the Rock row 1000 and 750.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income, ItemHandler.ItemType outcome1, int rawTokens1,
          ItemHandler.ItemType outcome2, int rawTokens2)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome1, rawTokens1, false, 0),
                        new SampleOutcome((int)outcome2, rawTokens2, false, 0) })
                , false)
            );
        }
        /// <summary>
        /// Proto-flag twin of the two-outcome shape; both rows that use two outcomes go through
        /// this one.
        /// </summary>
        private void addRecipe(ItemHandler.ItemType income, ItemHandler.ItemType outcome1, int rawTokens1,
          ItemHandler.ItemType outcome2, int rawTokens2, bool isProtoRecipe)
        {
            addRecipe(new Recipe(NextUnusedRecipeId,
                new List<int>() { (int)income },
                new SampleOutcomeGroup(Generator, NextUnusedRecipeId,
                    new List<SampleOutcome>() { new SampleOutcome((int)outcome1, rawTokens1, false, 0), new SampleOutcome((int)outcome2, rawTokens2, false, 0) })
                , isProtoRecipe)
            );
        }
        /// <summary>
        /// Every helper ends here. The recipe is appended, filed under each income, and the counter
        /// rises once per call whatever id the recipe itself carries, so ids match list positions
        /// only while callers build recipes with the current NextUnusedRecipeId.
        /// </summary>
        public void addRecipe(Recipe recipe)
        {
            //add it to the recipe list
            AllRecipes.Add(recipe);

            //record it in every itemtype incoming list pretty much
            foreach (var income in recipe.Incomes)
            {
                // TryGetValue leaves incomingRecipe null when the item has no list yet, so the
                // first recipe using an item creates its list and later ones append to that same
                // list. A recipe naming one item twice is appended twice to that item's list;
                // getCandidates drops such repeats with Contains.
                List<Recipe> incomingRecipe = null;
                ItemTypeToIncomings.TryGetValue(income, out incomingRecipe);
                if (incomingRecipe != null) incomingRecipe.Add(recipe);
                else ItemTypeToIncomings.Add(income, new List<Recipe>() { recipe });
            }
            //up the recipe id
            NextUnusedRecipeId++;
        }
        //given incomings (not selecteds) find partial fits from selected/availables
        public List<Recipe> getPartialFits(List<int> incomes, List<int> selected, List<int> availables)
        {
            // Keeps the candidates whose canCraftPartially accepts the three lists, in candidate
            // order; selected and availables are only passed through. With no indexed income the
            // candidate list, and so the result, is empty.
            List<Recipe> partials = new List<Recipe>();
            List<Recipe> candidates = getCandidates(incomes);
            foreach (var candidate in candidates)
            {
                if (candidate.canCraftPartially(incomes, selected, availables)) partials.Add(candidate);
            }
            return partials;
        }
        //given the incomings, find if a perfect fit exists
        public Recipe getPerfectFit(List<int> incomes)
        {
            // Returns the first candidate whose canCraftPerfect holds, so when several recipes
            // fit, the winner is the one filed under the earliest item in incomes and, within that
            // item, the earliest added. Returns null when nothing fits, including for an empty
            // incomes list.
            List<Recipe> candidates = getCandidates(incomes);
            foreach (var candidate in candidates)
            {
                if (candidate.canCraftPerfect(incomes)) return candidate;
            }
            return null;
        }
        //given incomings (not selecteds) see if it meets a partial/perfect fit of a recipe
        public bool isFitting(List<int> incomes, List<int> selected, List<int> availables, bool perfect)
        {
            // Same candidate scan as getPerfectFit and getPartialFits but stops at the first
            // success and returns only a bool; when perfect is true, selected and availables are
            // ignored.
            List<Recipe> candidates = getCandidates(incomes);
            foreach (var candidate in candidates)
            {
                if (perfect)
                {
                    if (candidate.canCraftPerfect(incomes)) return true;
                }
                else
                {
                    if (candidate.canCraftPartially(incomes, selected, availables)) return true;
                }
            }
            return false;
        }
        //given incomings, find candidates related to them
        public List<Recipe> getCandidates(List<int> incomes)
        {
            // Union of the index lists for each income, in income order, with repeats removed by
            // reference via Contains. Example: incomes [Knife, Tree] first gathers every recipe
            // listing Knife, then adds only the Tree recipes not yet present, so Knife + Tree →
            // Stick appears once. Recipes sharing no item with incomes are never tested by the fit
            // methods.
            List<Recipe> candidates = new List<Recipe>();
            foreach(var income in incomes)
            {
                List<Recipe> candidatesTemp = new List<Recipe>();
                // Returns false for items never used as an income, which then add nothing.
                if (ItemTypeToIncomings.TryGetValue(income, out candidatesTemp))
                {
                    foreach(var newCandidate in candidatesTemp)
                    {
                        if (!candidates.Contains(newCandidate)) candidates.Add(newCandidate);
                    }
                }
            }
            return candidates;
        }
        /// <summary>
        /// Reverse lookup from an item to the incomes of a recipe producing it. It scans AllRecipes
        /// in table order, matching any entry in each outcome group, stops at the first proto match
        /// and otherwise keeps the last match. Example: Rock gives [Gravestone], since the proto
        /// Gravestone row precedes BigRock → Rock. An item no recipe produces, such as Altar, gives
        /// an empty list.
        /// </summary>
        public List<int> getIngredients(int itemIndex)
        {
            //get a recipe with the correct outcome
            Recipe incoming = null;
            // Needed because the break inside the outcome loop only leaves that inner loop; this
            // flag lets the outer loop end the scan too.
            bool foundProtoRecipe = false;
            foreach (Recipe recipe in AllRecipes)
            {
                foreach (SampleOutcome outcome in recipe.Outcome.Outcomes)
                {
                    if (outcome.OutcomeIndex == itemIndex)
                    {
                        // Overwritten on every match, so non-proto matches keep replacing one
                        // another until a proto recipe is found or the table ends.
                        incoming = recipe;
                        if (incoming.IsProtoRecipe)
                        {
                            foundProtoRecipe = true;
                            break;
                        }
                    }
                }
                if (foundProtoRecipe)
                {
                    break;
                }
            }
            // Returns the matched recipe's own Incomes list rather than building a new one; only
            // the no-match case allocates a fresh empty list.
            if (incoming != null) return incoming.Incomes;
            return new List<int>();
        }
    }
}
