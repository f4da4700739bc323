/*
 * One tile read from XML: Flag receives a new tile id, and the references and outcome flags are
 * resolved against flags mapped before it.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;

    public class TileModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public string Flag;

        public string DecorationReference;

        /// <summary>
        /// A positive number picks a floor from the mod's tile texture; any other text is read as a
        /// tile flag.
        /// </summary>
        public string FloorReference;

        public bool HasFog;

        public bool IsProtectedFromGlitchBeam;

        public List<TileOutcomeModDescriptor> Outcomes;

        public class TileOutcomeModDescriptor
        {
            #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

            public string Outcome;
            public int Tokens;

            #endregion

        }
        #endregion
    }
}
