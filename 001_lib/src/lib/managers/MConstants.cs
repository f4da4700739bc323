namespace BrushwoodBuddies.lib.managers
{
    /// <summary>
    /// Fixed sizes the game's managers share.
    /// </summary>
    public static class MConstants
    {
        /// <summary>
        /// Edge length in pixels of a board selection button's cell in the interface texture; the button's source is one pixel smaller.
        /// </summary>
        public const int ButtonSize = 150;
    }
}
