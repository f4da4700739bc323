/*
 * Tiles that share one texture; TileTextureId counts from 1, 0 means none, and
 * TileTextureTilesPerRow is kept as its layout.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;

    public class TileSetModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public int TileTextureId;
        public int TileTextureTilesPerRow;

        public List<TileModDescriptor> Tiles;
        #endregion

    }
}
