/*
 * One decoration read from XML: its Sources rectangles are added to each already registered tile
 * named in Flags.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    public class DecorationModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public List<string> Flags;

        public List<Rectangle> Sources;
        #endregion
    }
}
