/*
 * Holds lookup tables for modded content: each mod's local texture ids mapped to global ids, tile
 * flags and tile type indices mapped to texture ids, tiles per row for each tile texture, and
 * decoration textures and source rectangles per tile type. All tables start empty in the
 * constructor. getGlobalTextureId resolves a mod's local id through a key that combines the mod
 * identifier and the id, and returns 0 when the key is not found.
 */
using LORDELOR.managers.modding;
using LORDELOR.common;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using System.Collections.Generic;


namespace BrushwoodBuddies.lib.managers.modding
{
    public class BrushmodContent : ModContent
    {
        /// <summary>
        /// Keys are the mod identifier, an underscore and the local id formatted by
        /// UtilFormat.toString, matching the key getGlobalTextureId builds.
        /// </summary>
        public Dictionary<string, int>                  LocalTextureIdToGlobal;

        public Dictionary<string, int>                  TileFlagToTextureId;
        public Dictionary<int, int>                     TileTypeIndexToTextureId;
        public Dictionary<int, int>                     TileTextureIdToTilesPerRow;

        public Dictionary<int, int>                     TileTypeIndexToDecorationTextureId;
        public Dictionary<int, List<Rectangle>>         TileTypeIndexToDecorationSources;


        public BrushmodContent() : base()
        {
            LocalTextureIdToGlobal = new Dictionary<string, int>();

            TileFlagToTextureId = new Dictionary<string, int>();
            TileTypeIndexToTextureId = new Dictionary<int, int>();
            TileTextureIdToTilesPerRow = new Dictionary<int, int>();

            TileTypeIndexToDecorationTextureId = new Dictionary<int, int>();
            TileTypeIndexToDecorationSources = new Dictionary<int, List<Rectangle>>();
        }

        public int getGlobalTextureId(string modIdentifier, int localTextureId)
        {
            int textureId;
            if (LocalTextureIdToGlobal.TryGetValue(modIdentifier + "_" + UtilFormat.toString(localTextureId), out textureId))
            {
                return textureId;
            }
            else
            {
                // 0 is returned for unknown keys, so a miss looks the same to callers as a texture
                // registered under global id 0.
                return 0;
            }
        }
    }
}
