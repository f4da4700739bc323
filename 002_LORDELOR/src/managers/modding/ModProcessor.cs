using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LORDELOR.common;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.modding
{
    /// <summary>
    /// Interprets the files of the mods of one processor identifier.
    /// </summary>
    public class ModProcessor
    {
        /// <summary>
        /// The processor identifier mods name in their mod.xml, e.g. "language".
        /// </summary>
        public string Identifier;

        public int TypeIndex;

        public ModProcessor(string identifier, int typeIndex)
        {
            Identifier = identifier;
            TypeIndex = typeIndex;
        }

        /// <summary>
        /// Interprets the mod's files; derived processors load their content here.
        /// </summary>
        public virtual void process(Mod mod)
        {
        }

        /// <summary>
        /// Loads prefix1suffix, prefix2suffix, ... (e.g. texture_1.png) up to the first missing number.
        /// </summary>
        public Texture2D[] loadTextures(Mod mod, string prefix, string suffix)
        {
            List<Texture2D> textures = new List<Texture2D>();
            for (int i = 1; mod.Files.hasFilename(prefix + UtilFormat.toString(i) + suffix); i++)
            {
                using (FileStream stream = File.OpenRead(mod.Files.getFilePath(prefix + UtilFormat.toString(i) + suffix)))
                {
                    textures.Add(Texture2D.FromStream(Game2D.graphics.GraphicsDevice, stream));
                }
            }
            return textures.ToArray();
        }

        /// <summary>
        /// Deserializes every file of the mod starting with prefix and ending with suffix.
        /// </summary>
        public List<T> deserializeElements<T>(Mod mod, XmlSerializer serializer, string prefix, string suffix)
        {
            List<T> elements = new List<T>();
            foreach (string path in mod.Files.getFilePaths(prefix, suffix))
            {
                using (XmlReader reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    elements.Add((T)serializer.Deserialize(reader));
                }
            }
            return elements;
        }
    }
}
