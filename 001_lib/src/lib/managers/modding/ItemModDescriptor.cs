namespace BrushwoodBuddies.lib.managers.modding
{
    /// <summary>
    /// One modded item as read from a mod. OrderIndex sets its listing position, while IsListed
    /// decides whether it is listed for discovery at all.
    /// </summary>
    public class ItemModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// The item's flag.
        /// </summary>
        public string Flag;

        /// <summary>
        /// The item's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The item's position in the listing order.
        /// </summary>
        public int OrderIndex;

        /// <summary>
        /// The sound theme for item spawn and interaction.
        /// </summary>
        public SoundManagerImpl.ThemeType SoundTheme;

        /// <summary>
        /// Whether or not this item is listed for discovery.
        /// </summary>
        public bool IsListed;

        /// <summary>
        /// Determines if the item has a gravity inversion causing item state switch to protected (cannot be glitch beam target).
        /// </summary>
        public bool IsProtectedFromGlitchBeam;

        /// <summary>
        /// The base score after this item is discovered (1000 · 2^x where x means 2 discoveries mean 2000 points).
        /// </summary>
        public int BaseScore;

        #endregion
    }
}
