/*
 * Builds the catalogue of every item type the game knows and exposes it as two lists. ItemsByOrder
 * keeps a hand-chosen sequence used for listings, and ItemsByType holds the same entries sorted by
 * Index so that a type value can be used directly as a list position. The constructor first adds
 * the listed items and stamps each with its position via setOrder, then appends the remaining
 * types without an order, then clones and sorts. getItemCountForAchievement and
 * generateItemIndexList filter these lists by their IsListed and IsModded flags. For the index
 * list they also filter by the current scenario read from M.Game.State.
 */
using System;
using System.Collections.Generic;

using LORDELOR.common;

namespace BrushwoodBuddies.lib.managers.game
{
	/// <summary>
	/// Recipe.getPlainScore reads ItemsByType through M.Game.Items, indexing it by raw item type
	/// values.
	/// </summary>
	public class ItemHandler
	{
        /// <summary>
        /// Catalogue in presentation order. The first block of the constructor defines positions 0
        /// onward, and generateItemIndexList walks this list front to back, so reordering those Add
        /// calls reorders every list built from it. Entries appended after the setOrder loop follow
        /// at the end.
        /// </summary>
        public List<Item> ItemsByOrder;
        /// <summary>
        /// Same entries as ItemsByOrder, sorted ascending by Index. Callers write
        /// ItemsByType[(int)type], which finds the right entry only if each Item's Index is the
        /// type value passed to its constructor and every ItemType value from 0 up to the largest
        /// is added exactly once. A missing or duplicated type shifts every later position. With
        /// the current values (None = 0 to RabbitPetterDroppings = 189), ItemsByType[12] is then
        /// the Apple entry.
        /// </summary>
        public List<Item> ItemsByType;

        /// <summary>
        /// These numeric values are the item ids stored in recipe ingredient lists and in index
        /// lists. They run without gaps from 0 to 189, which both the
        /// Bandage-to-RabbitPetterDroppings loop and position lookups in ItemsByType depend on. New
        /// members belong at the end, each with an Item added in the constructor.
        /// </summary>
        public enum ItemType
        {
            None = 0,
            Rock = 1, Grindstone = 2, Flint = 3, SharpenedFlint = 4,
            Shrub = 5, Tree = 6, Stick = 7, Leaf = 8, Log = 9,
            Knife = 10, Scythe = 11, Apple = 12, Dummy = 13, Saw = 14, Cart = 15,
            Rabbit = 16, DeadRabbit = 17, Meat = 18, CookedMeat = 19, Fur = 20,
            Trader = 21, Rope = 22, Float = 23, Campfire = 24,
            HighGrass = 25, Water = 26, Altar = 27, GraveMound = 28, Grass = 29,
            Insects = 30, Brushwood = 31, LongStick = 32, Yak = 33, DeadYak = 34,
            Hide = 35, Leather = 36, Slingshot = 37, Bird = 38, DeadBird = 39,
            Feather = 40, Bow = 41, Arrow = 42, BowAndArrow = 43, ArmoredBug = 44,
            DeadArmoredBug = 45, Wolf = 46, DeadWolf = 47, Treant = 48, DeadTreant = 49,
            Chitin = 50, Bark = 51, WolfHeart = 52, HeartKey = 53, Treasure = 54,
            FishingRod = 55, PreparedFishingRod = 56, Fish = 57, CookedFish = 58, Wildcat = 59,
            DeadWildcat = 60, CookedApple = 61, CookedInsects = 62, Shovel =63, Pickaxe =64, Acorn = 65,
            DestroyedHouse = 66, House = 67, Villa = 68, Well = 69, Gravestone = 70, BigRock = 71, Oven = 72, Silver = 73,
            SilverIngot = 74, Gold = 75, GoldIngot = 76, Nails = 77, Coins = 78, Spider = 79, DeadSpider = 80, Silk = 81, Gargoyle = 82,
            DeadGargoyle = 83, Werewolf = 84, DeadWerewolf = 85, Corpse = 86, Zombie = 87, Ash = 88,
            Urn_0 = 89, Urn_1 = 90, Urn_2 = 91, Urn_3 = 92, Urn_4 = 93, Urn_5 = 94, Backpack = 95,
            GlitchDust = 96, Roots = 97, Kettle = 98, Sand = 99, TradeGrindstone = 100, TradeFlint = 101,
            TradeAcorn = 102, TradeMeat = 103, TradeFeather = 104, TradeInsects = 105, TradeSilverIngot = 106,
            Loot = 107,
            Dummy_0 = 108, Dummy_1 = 109, Dummy_2 = 110,
            GlitchStone = 111, Bottle = 112, HealthPotion = 113, NoShieldPotion = 114, NecroPotion = 115,
            GlitchPotion = 116, PoisonedPotion = 117, FoodMixture = 118, PoisonMixture = 119, EvilMushroom = 120,
            DeadEvilMushroom = 121, MushroomPowder = 122,
            ProtectedSentinel = 123, Sentinel = 124, DestroyedSentinel = 125, BigStatue = 126, Furniture = 127, Book = 128,
            Wand = 129, BlueProtectedSentinel = 130, BlueSentinel = 131, BlueDestroyedSentinel = 132, RedProtectedSentinel = 133,
            RedSentinel = 134, RedDestroyedSentinel = 135, GreenProtectedSentinel = 136, GreenSentinel = 137, GreenDestroyedSentinel = 138,
            ElementalSpear = 139, BossHeart = 140, BrokenBossHeart = 141,
            Upstairs = 142, Downstairs = 143,
            SpellbookSpider = 144, SpellbookZombie = 145, SpellbookEvilMushroom = 146, SpellbookWerewolf = 147, SpellbookRabbit = 148,
            FinalHeart_0 = 149, FinalHeart_1 = 150, FinalHeart_2 = 151,FinalHeart_3 = 152, FinalHeart_4 = 153, FinalHeartPiece = 154,TradeLeather = 155,
            Bandage = 156, Sequence = 157, Flower = 158, MirrorOrdinary = 159, MirrorAlteredDestroyed = 160, Ring = 161, Puppet = 162,
            GraveSmall = 163, GraveBig = 164, GraveExtinguish = 165, TradePotion = 166, TradeKatana = 167, TradeNest = 168, TradeDice = 169,
            TradeCoin = 170, ElevatorUp = 171, ElevatorDown = 172, ShopDice = 173, ShopFeather = 174, ShopPotion = 175, ShopKatana = 176,
            ShopNest = 177, BranchJunk = 178, Bones = 179, Skull = 180, Whisk = 181, EggTrash = 182, Light = 183, Gems = 184,
            GlowingBranch = 185, Birth = 186, Dearth = 187, Rebirth = 188, RabbitPetterDroppings = 189
        }
        /// <summary>
        /// All enum values in ascending numeric order, computed once for the type.
        /// getItemCountForAchievement indexes ItemsByType with each of them, so its 190 entries
        /// must not outnumber ItemsByType.Count.
        /// </summary>
        public static ItemType[] ItemTypes = (ItemType[])Enum.GetValues(typeof(ItemType));

        /// <summary>
        /// Step order matters. setOrder numbers only what is already in ItemsByOrder, so the 149
        /// items added first get positions 0 to 148 and the 41 added afterwards get none. The clone
        /// for ItemsByType must come after every Add so that no type is missing from the lookup.
        /// </summary>
        public ItemHandler()
		{
            ItemsByOrder = new List<Item>();
            ItemsByType = new List<Item>();

            // Rock is position 0, BigRock 1 and so on, one step per line. This block runs to
            // FinalHeartPiece at position 148.
            ItemsByOrder.Add(new Item((int)ItemType.Rock, false, SoundManagerImpl.ThemeType.Stone, 100));
            ItemsByOrder.Add(new Item((int)ItemType.BigRock, false, SoundManagerImpl.ThemeType.Stone, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Grindstone, false, SoundManagerImpl.ThemeType.Stone, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Flint, false, SoundManagerImpl.ThemeType.Stone, 110));
            ItemsByOrder.Add(new Item((int)ItemType.SharpenedFlint, false, SoundManagerImpl.ThemeType.Stone, 120));
            ItemsByOrder.Add(new Item((int)ItemType.BigStatue, false, SoundManagerImpl.ThemeType.Stone, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Tree, false, SoundManagerImpl.ThemeType.Wood, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Shrub, false, SoundManagerImpl.ThemeType.Paper, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Brushwood, false, SoundManagerImpl.ThemeType.Wood, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Stick, false, SoundManagerImpl.ThemeType.Wood, 110));
            ItemsByOrder.Add(new Item((int)ItemType.LongStick, false, SoundManagerImpl.ThemeType.Wood, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Log, false, SoundManagerImpl.ThemeType.Wood, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Furniture, false, SoundManagerImpl.ThemeType.Wood, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Water, false, SoundManagerImpl.ThemeType.Water, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Sand, false, SoundManagerImpl.ThemeType.Paper, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Acorn, false, SoundManagerImpl.ThemeType.Wood, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Leaf, false, SoundManagerImpl.ThemeType.Paper, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Grass, false, SoundManagerImpl.ThemeType.Paper, 110));
            ItemsByOrder.Add(new Item((int)ItemType.HighGrass, false, SoundManagerImpl.ThemeType.Paper, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Roots, false, SoundManagerImpl.ThemeType.Wood, 140));
            ItemsByOrder.Add(new Item((int)ItemType.Rope, false, SoundManagerImpl.ThemeType.Paper, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Rabbit, false, SoundManagerImpl.ThemeType.Meat, 320));
            ItemsByOrder.Add(new Item((int)ItemType.DeadRabbit, false, SoundManagerImpl.ThemeType.Meat, 320));
            ItemsByOrder.Add(new Item((int)ItemType.Fur, false, SoundManagerImpl.ThemeType.Meat, 130));
            ItemsByOrder.Add(new Item((int)ItemType.Yak, false, SoundManagerImpl.ThemeType.Meat, 530));
            ItemsByOrder.Add(new Item((int)ItemType.DeadYak, false, SoundManagerImpl.ThemeType.Meat, 530));
            ItemsByOrder.Add(new Item((int)ItemType.Hide, false, SoundManagerImpl.ThemeType.Meat, 140));
            ItemsByOrder.Add(new Item((int)ItemType.Leather, false, SoundManagerImpl.ThemeType.Meat, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Bird, false, SoundManagerImpl.ThemeType.Meat, 840));
            ItemsByOrder.Add(new Item((int)ItemType.DeadBird, false, SoundManagerImpl.ThemeType.Meat, 840));
            ItemsByOrder.Add(new Item((int)ItemType.Feather, false, SoundManagerImpl.ThemeType.Paper, 140));
            ItemsByOrder.Add(new Item((int)ItemType.ArmoredBug, false, SoundManagerImpl.ThemeType.Meat, 840));
            ItemsByOrder.Add(new Item((int)ItemType.DeadArmoredBug, false, SoundManagerImpl.ThemeType.Meat, 840));
            ItemsByOrder.Add(new Item((int)ItemType.Chitin, false, SoundManagerImpl.ThemeType.Meat, 140));
            ItemsByOrder.Add(new Item((int)ItemType.Wildcat, false, SoundManagerImpl.ThemeType.Meat, 1060));
            ItemsByOrder.Add(new Item((int)ItemType.DeadWildcat, false, SoundManagerImpl.ThemeType.Meat, 1060));
            ItemsByOrder.Add(new Item((int)ItemType.Wolf, false, SoundManagerImpl.ThemeType.Meat, 1260));
            ItemsByOrder.Add(new Item((int)ItemType.DeadWolf, false, SoundManagerImpl.ThemeType.Meat, 1260));
            ItemsByOrder.Add(new Item((int)ItemType.WolfHeart, false, SoundManagerImpl.ThemeType.Meat, 160));
            ItemsByOrder.Add(new Item((int)ItemType.Treant, false, SoundManagerImpl.ThemeType.Wood, 440));
            ItemsByOrder.Add(new Item((int)ItemType.DeadTreant, false, SoundManagerImpl.ThemeType.Wood, 440));
            ItemsByOrder.Add(new Item((int)ItemType.Bark, false, SoundManagerImpl.ThemeType.Wood, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Spider, false, SoundManagerImpl.ThemeType.Meat, 630));
            ItemsByOrder.Add(new Item((int)ItemType.DeadSpider, false, SoundManagerImpl.ThemeType.Meat, 630));
            ItemsByOrder.Add(new Item((int)ItemType.Silk, false, SoundManagerImpl.ThemeType.Paper, 140));
            ItemsByOrder.Add(new Item((int)ItemType.Gargoyle, false, SoundManagerImpl.ThemeType.Stone, 1460));
            ItemsByOrder.Add(new Item((int)ItemType.DeadGargoyle, false, SoundManagerImpl.ThemeType.Stone, 1460));
            ItemsByOrder.Add(new Item((int)ItemType.Werewolf, false, SoundManagerImpl.ThemeType.Meat, 1570));
            ItemsByOrder.Add(new Item((int)ItemType.DeadWerewolf, false, SoundManagerImpl.ThemeType.Meat, 1570));
            ItemsByOrder.Add(new Item((int)ItemType.Corpse, false, SoundManagerImpl.ThemeType.Meat, 250));
            ItemsByOrder.Add(new Item((int)ItemType.Zombie, false, SoundManagerImpl.ThemeType.Meat, 250));
            ItemsByOrder.Add(new Item((int)ItemType.Ash, false, SoundManagerImpl.ThemeType.Paper, 170));
            ItemsByOrder.Add(new Item((int)ItemType.EvilMushroom, false, SoundManagerImpl.ThemeType.Meat, 310));
            ItemsByOrder.Add(new Item((int)ItemType.DeadEvilMushroom, false, SoundManagerImpl.ThemeType.Meat, 310));
            ItemsByOrder.Add(new Item((int)ItemType.MushroomPowder, false, SoundManagerImpl.ThemeType.Paper, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Silver, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.SilverIngot, false, SoundManagerImpl.ThemeType.Stone, 160));
            ItemsByOrder.Add(new Item((int)ItemType.Nails, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Loot, false, SoundManagerImpl.ThemeType.Coins, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Gold, false, SoundManagerImpl.ThemeType.Stone, 170));
            ItemsByOrder.Add(new Item((int)ItemType.GoldIngot, false, SoundManagerImpl.ThemeType.Stone, 180));
            ItemsByOrder.Add(new Item((int)ItemType.Coins, false, SoundManagerImpl.ThemeType.Coins, 190));
            ItemsByOrder.Add(new Item((int)ItemType.Bottle, false, SoundManagerImpl.ThemeType.Stone, 110));
            ItemsByOrder.Add(new Item((int)ItemType.HealthPotion, true, SoundManagerImpl.ThemeType.Water, 1200));
            ItemsByOrder.Add(new Item((int)ItemType.NoShieldPotion, true, SoundManagerImpl.ThemeType.Water, 1240));
            ItemsByOrder.Add(new Item((int)ItemType.NecroPotion, true, SoundManagerImpl.ThemeType.Water, 1220));
            ItemsByOrder.Add(new Item((int)ItemType.GlitchPotion, true, SoundManagerImpl.ThemeType.Water, 1230));
            ItemsByOrder.Add(new Item((int)ItemType.PoisonedPotion, true, SoundManagerImpl.ThemeType.Water, 1210));
            ItemsByOrder.Add(new Item((int)ItemType.FoodMixture, true, SoundManagerImpl.ThemeType.Meat, 350));
            ItemsByOrder.Add(new Item((int)ItemType.PoisonMixture, true, SoundManagerImpl.ThemeType.Meat, 360));
            ItemsByOrder.Add(new Item((int)ItemType.GlitchDust, true, SoundManagerImpl.ThemeType.Paper, 400));
            ItemsByOrder.Add(new Item((int)ItemType.GlitchStone, true, SoundManagerImpl.ThemeType.Stone, 450));
            ItemsByOrder.Add(new Item((int)ItemType.Book, false, SoundManagerImpl.ThemeType.Paper, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Wand, true, SoundManagerImpl.ThemeType.Stone, 400));
            ItemsByOrder.Add(new Item((int)ItemType.SpellbookSpider, true, SoundManagerImpl.ThemeType.Paper, 0));
            ItemsByOrder.Add(new Item((int)ItemType.SpellbookZombie, true, SoundManagerImpl.ThemeType.Paper, 0));
            ItemsByOrder.Add(new Item((int)ItemType.SpellbookEvilMushroom, true, SoundManagerImpl.ThemeType.Paper, 0));
            ItemsByOrder.Add(new Item((int)ItemType.SpellbookWerewolf, true, SoundManagerImpl.ThemeType.Paper, 0));
            ItemsByOrder.Add(new Item((int)ItemType.SpellbookRabbit, true, SoundManagerImpl.ThemeType.Paper, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Apple, false, SoundManagerImpl.ThemeType.Meat, 110));
            ItemsByOrder.Add(new Item((int)ItemType.CookedApple, false, SoundManagerImpl.ThemeType.Meat, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Insects, false, SoundManagerImpl.ThemeType.Meat, 110));
            ItemsByOrder.Add(new Item((int)ItemType.CookedInsects, false, SoundManagerImpl.ThemeType.Meat, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Meat, false, SoundManagerImpl.ThemeType.Meat, 120));
            ItemsByOrder.Add(new Item((int)ItemType.CookedMeat, false, SoundManagerImpl.ThemeType.Meat, 130));
            ItemsByOrder.Add(new Item((int)ItemType.Fish, false, SoundManagerImpl.ThemeType.Meat, 140));
            ItemsByOrder.Add(new Item((int)ItemType.CookedFish, false, SoundManagerImpl.ThemeType.Meat, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Campfire, false, SoundManagerImpl.ThemeType.Wood, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Oven, true, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Kettle, true, SoundManagerImpl.ThemeType.Stone, 200));
            ItemsByOrder.Add(new Item((int)ItemType.Knife, true, SoundManagerImpl.ThemeType.Stone, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Saw, true, SoundManagerImpl.ThemeType.Stone, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Scythe, true, SoundManagerImpl.ThemeType.Stone, 110));
            ItemsByOrder.Add(new Item((int)ItemType.Shovel, true, SoundManagerImpl.ThemeType.Stone, 130));
            ItemsByOrder.Add(new Item((int)ItemType.Pickaxe, true, SoundManagerImpl.ThemeType.Stone, 130));
            ItemsByOrder.Add(new Item((int)ItemType.FishingRod, true, SoundManagerImpl.ThemeType.Wood, 140));
            ItemsByOrder.Add(new Item((int)ItemType.PreparedFishingRod, true, SoundManagerImpl.ThemeType.Wood, 140));
            ItemsByOrder.Add(new Item((int)ItemType.Slingshot, true, SoundManagerImpl.ThemeType.Paper, 200));
            ItemsByOrder.Add(new Item((int)ItemType.Bow, false, SoundManagerImpl.ThemeType.Wood, 250));
            ItemsByOrder.Add(new Item((int)ItemType.Arrow, false, SoundManagerImpl.ThemeType.Wood, 110));
            ItemsByOrder.Add(new Item((int)ItemType.BowAndArrow, true, SoundManagerImpl.ThemeType.Wood, 180));
            ItemsByOrder.Add(new Item((int)ItemType.Backpack, true, SoundManagerImpl.ThemeType.Paper, 300));
            ItemsByOrder.Add(new Item((int)ItemType.DestroyedHouse, false, SoundManagerImpl.ThemeType.Wood, 100));
            ItemsByOrder.Add(new Item((int)ItemType.House, false, SoundManagerImpl.ThemeType.Wood, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Well, false, SoundManagerImpl.ThemeType.Stone, 120));
            ItemsByOrder.Add(new Item((int)ItemType.Villa, false, SoundManagerImpl.ThemeType.Wood, 350));
            ItemsByOrder.Add(new Item((int)ItemType.Gravestone, false, SoundManagerImpl.ThemeType.Stone, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Cart, false, SoundManagerImpl.ThemeType.Wood, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Trader, false, SoundManagerImpl.ThemeType.Coins, 100));
            ItemsByOrder.Add(new Item((int)ItemType.Float, false, SoundManagerImpl.ThemeType.Wood, 150));
            ItemsByOrder.Add(new Item((int)ItemType.HeartKey, false, SoundManagerImpl.ThemeType.Stone, 200));
            ItemsByOrder.Add(new Item((int)ItemType.Altar, false, SoundManagerImpl.ThemeType.Stone, 200));
            ItemsByOrder.Add(new Item((int)ItemType.GraveMound, false, SoundManagerImpl.ThemeType.Stone, 200));
            ItemsByOrder.Add(new Item((int)ItemType.Treasure, false, SoundManagerImpl.ThemeType.Coins, 300));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_0, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_1, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_2, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_3, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_4, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.Urn_5, false, SoundManagerImpl.ThemeType.Stone, 150));
            ItemsByOrder.Add(new Item((int)ItemType.TradeGrindstone, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeFlint, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeAcorn, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeMeat, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeFeather, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeInsects, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeSilverIngot, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.TradeLeather, false, SoundManagerImpl.ThemeType.Coins, 120));
            ItemsByOrder.Add(new Item((int)ItemType.ProtectedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.Sentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.DestroyedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.BlueProtectedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.BlueSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.BlueDestroyedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.RedProtectedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.RedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.RedDestroyedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.GreenProtectedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.GreenSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.GreenDestroyedSentinel, false, SoundManagerImpl.ThemeType.Stone, 10000));
            ItemsByOrder.Add(new Item((int)ItemType.ElementalSpear, true, SoundManagerImpl.ThemeType.Stone, 20000));
            ItemsByOrder.Add(new Item((int)ItemType.BossHeart, false, SoundManagerImpl.ThemeType.Meat, 30000));
            ItemsByOrder.Add(new Item((int)ItemType.BrokenBossHeart, false, SoundManagerImpl.ThemeType.Meat, 50000));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeart_0, false, SoundManagerImpl.ThemeType.Meat, 0));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeart_1, false, SoundManagerImpl.ThemeType.Meat, 0));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeart_2, false, SoundManagerImpl.ThemeType.Meat, 0));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeart_3, false, SoundManagerImpl.ThemeType.Meat, 0));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeart_4, false, SoundManagerImpl.ThemeType.Meat, 0));
            ItemsByOrder.Add(new Item((int)ItemType.FinalHeartPiece, false, SoundManagerImpl.ThemeType.Meat, 0));

            // Stamps each entry with its list position, e.g. Grindstone at index 2 gets order 2.
            // It runs before the later Add calls, so it covers only the 149 entries above.
            for (int i = 0; i < ItemsByOrder.Count; i++)
            {
                ItemsByOrder[i].setOrder(i);
            }

            // None, the stair entries and the Dummy types receive no setOrder call. They still go
            // into ItemsByType, so every type value has a slot there.
            ItemsByOrder.Add(new Item((int)ItemType.None, true, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Downstairs, true, SoundManagerImpl.ThemeType.Stone, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Upstairs, true, SoundManagerImpl.ThemeType.Stone, 0));
            // These use the three-argument Item constructor, passing no ThemeType.
            ItemsByOrder.Add(new Item((int)ItemType.Dummy, false, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Dummy_0, false, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Dummy_1, false, 0));
            ItemsByOrder.Add(new Item((int)ItemType.Dummy_2, false, 0));
            // Adds one bare entry per value from Bandage (156) to RabbitPetterDroppings (189), 34
            // in all, using the raw integer instead of a named member. A new enum member is
            // covered only if it lies in this range. One appended after RabbitPetterDroppings
            // needs the upper bound moved or its own Add.
            for (int i = (int)ItemType.Bandage; i <= (int)ItemType.RabbitPetterDroppings; i++)
            {
                ItemsByOrder.Add(new Item(i, false, 0));
            }

            // ItemsByType starts from UtilClone.clone of the finished ItemsByOrder. This must run
            // after every Add above, because anything added later would reach neither the clone
            // nor the sort.
            ItemsByType = UtilClone.clone(ItemsByOrder);
            // Sorting by Index turns list position into type value, which is what
            // ItemsByType[(int)type] lookups rely on.
            ItemsByType.Sort(new ItemSortByType());
        }

        /// <summary>
        /// Counts type values whose catalogue entry is listed and not modded, looking each one up
        /// by position in ItemsByType. It walks ItemTypes rather than the list itself, so each enum
        /// value is checked once. If ItemsByType holds fewer entries than ItemTypes has values, the
        /// list indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public int getItemCountForAchievement()
        {
            int items = 0;
            foreach (var item in ItemTypes)
            {
                if (ItemsByType[(int)item].IsListed && !ItemsByType[(int)item].IsModded)
                {
                    items++;
                }
            }
            return items;
        }

        /// <summary>
        /// Returns the Index of each listed catalogue entry in ItemsByOrder sequence, filtered by
        /// where the game is. The main menu shows only unmodded entries. A modded scenario shows
        /// modded and unmodded entries according to its two show flags. Any other scenario shows
        /// every listed entry. An empty list results when nothing passes the filter.
        /// </summary>
        public List<int> generateItemIndexList()
        {
            List<int> indexList = new List<int>();
            // This branch decides on M.Game.State.ScenarioTypeIndex alone and never reads the
            // Scenario's modded flags.
            if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.MainMenu)
            {
                for (int i = 0; i < ItemsByOrder.Count; i++)
                {
                    if (ItemsByOrder[i].IsListed && !ItemsByOrder[i].IsModded)
                    {
                        indexList.Add(ItemsByOrder[i].Index);
                    }
                }

                return indexList;
            }
            else if (M.Game.State.Scenario.IsModded)
            {
                for (int i = 0; i < ItemsByOrder.Count; i++)
                {
                    if (ItemsByOrder[i].IsListed)
                    {
                        // && binds tighter than ||, so this reads as (modded and modded recipes
                        // shown) or (unmodded and original recipes shown). With
                        // AreModdedRecipesShown true and AreOriginalRecipesShown false, only
                        // listed modded items are returned; with both false the list is empty.
                        if (ItemsByOrder[i].IsModded && M.Game.State.Scenario.AreModdedRecipesShown
                            || !ItemsByOrder[i].IsModded && M.Game.State.Scenario.AreOriginalRecipesShown)
                        {
                            indexList.Add(ItemsByOrder[i].Index);
                        }
                    }
                }

                return indexList;
            }
            else
            {
                // In a scenario that is not modded, IsModded is ignored, so listed modded entries
                // are included too.
                for (int i = 0; i < ItemsByOrder.Count; i++)
                {
                    if (ItemsByOrder[i].IsListed)
                    {
                        indexList.Add(ItemsByOrder[i].Index);
                    }
                }

                return indexList;
            }
        }

        /// <summary>
        /// Orders items by ascending Index for ItemsByType and places null entries after all
        /// non-null ones.
        /// </summary>
        private class ItemSortByType : IComparer<Item>
        {
            public ItemSortByType() { }
            public int Compare(Item a, Item b)
            {
                // Two nulls compare equal. A lone null compares greater than any item, which moves
                // nulls to the end of the sorted list.
                if (a == null && b == null)
                {
                    return 0;
                }
                if (a == null)
                {
                    return 1;
                }
                if (b == null)
                {
                    return -1;
                }
                if (a.Index < b.Index)
                {
                    return -1;
                }
                if (a.Index > b.Index)
                {
                    return 1;
                }
                // Equal Index values compare as 0. List.Sort is not stable, so if two entries ever
                // shared an Index, their relative order after sorting would be unspecified.
                return 0;
            }
        }
    }
}
