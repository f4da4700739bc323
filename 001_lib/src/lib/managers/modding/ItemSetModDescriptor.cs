namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Items of this set share one frame texture. Their sources start at
    /// ItemTextureFirstSourceStart and fill rows of ItemTextureItemsPerRow entries.
    /// </summary>
    public class ItemSetModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        /// <summary>
        /// The texture id the items frame source is read from.
        /// </summary>
        public int ItemTextureId;

        /// <summary>
        /// The first source start inside the items frame texture.
        /// </summary>
        public Point ItemTextureFirstSourceStart;

        /// <summary>
        /// The amount of items per frame texture row. ItemTextureSource.Width is assumed to be the limit.
        /// </summary>
        public int ItemTextureItemsPerRow;

        /// <summary>
        /// The source index used as index offset.
        /// </summary>
        public int ItemIndexUsedForSourceOffset;

        /// <summary>
        /// Per-item settings for this set.
        /// </summary>
        public List<ItemModDescriptor> Items;
        #endregion
    }
}
