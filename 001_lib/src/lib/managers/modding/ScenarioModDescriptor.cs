namespace BrushwoodBuddies.lib.managers.modding
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Describes a modded scenario. Instances order by OrderId through CompareTo, so sorting a
    /// collection of them sorts ascending by that value.
    /// </summary>
    public class ScenarioModDescriptor : IComparable<ScenarioModDescriptor>
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public string Identifier;

        public int OrderId;

        public string Name;

        public string Description;

        public bool CanBeSaved;

        /// <summary>
        /// Whether or not the scenario's icon is customized by the creator.
        /// Otherwise it will be chosen randomly out of a set of icons.
        /// </summary>
        public bool HasOwnIcon;

        /// <summary>
        /// The custom icon's texture id, starting at 1.
        /// </summary>
        public int IconTextureId;

        /// <summary>
        /// The custom icon's frame texture source.
        /// Only has any effect to scenario if any source size is bigger than 0.
        /// </summary>
        public Rectangle IconTextureSource;


        /// <summary>
        /// All items enter initial known won't transition with not discovered recipes to known.
        /// </summary>
        public bool AreRecipesAvailable;

        /// <summary>
        /// Known items will be transitioned into the not discovered state.
        /// </summary>
        public bool ShowOriginalItemRecipes;

        /// <summary>
        /// Known items that are modded items will be transitioned into the not discovered state.
        /// </summary>
        public bool ShowModdedItemRecipes;

        /// <summary>
        /// All original items that are not known get transitioned into discovered state.
        /// </summary>
        public bool AreOriginalItemRecipesDiscovered;

        /// <summary>
        /// All modded items that are not known get transitioned into discovered state.
        /// </summary>
        public bool AreModdedItemRecipesDiscovered;

        /// <summary>
        /// Extra item lists that sit beside the state transition flags above.
        /// </summary>
        public List<string> DiscoverItemsAdditionally;

        public List<string> UndiscoverItemsAdditionally;

        /// <summary>
        /// Creatures and Boards are arrays, while the other collections here are lists.
        /// </summary>
        public CreatureDescriptor[] Creatures;

        public BoardModDescriptor[] Boards;
        #endregion

        #region Methods –––––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// Only OrderId is compared, so two scenarios with equal OrderId compare as 0 and this
        /// method gives them no relative order. A null other returns -1, which puts this instance
        /// first when the method is called directly.
        /// </summary>
        public int CompareTo(ScenarioModDescriptor other)
        {
            if (other == null)
            {
                return -1;
            }

            if (OrderId < other.OrderId)
            {
                return -1;
            }

            if (OrderId > other.OrderId)
            {
                return 1;
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// One board of the scenario: its size, environment, travel and clue items, tiles, items
        /// and darkness layers. TilesAreRandomized and ItemsAreRandomized sit next to the Tiles and
        /// Items lists they are named after.
        /// </summary>
        public class BoardModDescriptor
        {
            #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

            public int SizeX;
            public int SizeY;
            public string Environment;
            public bool IsHappinessRelevant;
            public string TravelItem;
            public List<string> ClueItems;
            public bool TilesAreRandomized;
            public List<string> Tiles;
            public bool ItemsAreRandomized;
            public List<string> Items;
            public List<int> DarknessLayers;

            #endregion

        }

        /// <summary>
        /// Settings for one creature in the scenario, including a start and end board index and the
        /// items listed as making it happy or sad.
        /// </summary>
        public class CreatureDescriptor
        {
            #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

            public string Creature;

            public int StartBoardIndex;

            public int EndBoardIndex;

            public bool UseCustomConfiguration;

            public bool IsLovingDiscarding;

            public bool ResetOriginalItems;

            public List<string> HappyItems;

            public List<string> SadItems;

            #endregion

        }

    }
}
