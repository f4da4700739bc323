/*
 * Decorations that share one texture; a DecorationTextureId of 0 or less attaches no texture.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;

    public class DecorationSetModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public int DecorationTextureId;

        public List<DecorationModDescriptor> Decorations;
        #endregion
    }
}
