using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.modding
{
    /// <summary>
    /// The assets a processed mod provides.
    /// </summary>
    public class ModContent
    {
        /// <summary>
        /// The mod's textures, drawn with the global ids ModdingManager.registerTextureId gave them.
        /// </summary>
        public Texture2D[] Textures;

        /// <summary>
        /// White copies of the textures keeping their alpha.
        /// </summary>
        public Texture2D[] SilhouetteTextures;

        public int AssetTextureCount
        {
            get { return Textures.Length; }
        }

        public ModContent()
        {
            Textures = new Texture2D[0];
            SilhouetteTextures = new Texture2D[0];
        }
    }
}
