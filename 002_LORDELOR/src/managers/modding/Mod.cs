using System.Xml.Serialization;

namespace LORDELOR.managers.modding
{
    /// <summary>
    /// A mod as described by the mod.xml in its folder.
    /// </summary>
    public class Mod
    {
        /// <summary>
        /// The unique identifier of the mod, e.g. "language_german".
        /// </summary>
        public string Identifier;

        /// <summary>
        /// The identifier of the processor interpreting the mod, e.g. "language" or "brushmod".
        /// </summary>
        public string ProcessorIdentifier;

        /// <summary>
        /// The files of the mod folder.
        /// </summary>
        [XmlIgnore]
        public FileContainer Files;

        /// <summary>
        /// The index of the mod in the registered (sorted) mods.
        /// </summary>
        [XmlIgnore]
        public int UID;

        /// <summary>
        /// The content loaded by the mod's processor.
        /// </summary>
        [XmlIgnore]
        public ModContent Content;

        /// <summary>
        /// Called on registering: the mod holds no content until it is processed.
        /// </summary>
        public void initialize()
        {
            Content = new ModContent();
        }

        /// <summary>
        /// Hands the mod to the processor registered for its processor identifier.
        /// </summary>
        public void process()
        {
            Manager2D.ModdingManager.getModProcessor(ProcessorIdentifier).process(this);
        }
    }
}
