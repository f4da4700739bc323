using LORDELOR.common;
using LORDELOR.managers.modding;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace LORDELOR.managers
{
    /** A class maintaining all informations necessary to mods */
    public class ModdingManager
    {
        public string ModdingFolder;
        public string ModMainFile;

        public List<Mod> Mods;
        public List<ModProcessor> ModProcessors;
        public ModComparer Comparer;
        /** Main key is the identifier of the modType string */
        public Dictionary<string, int> ModProcessorMap;

        /** Highest assigned texture id of all textures in mods. Used to
         * assign a unique texture id to all mod textures.
         * 
         * WARNING: texture with id 0 is the 1x1 texture
         */
        public int HighestGlobalTextureIdAssigned;

        public ModdingManager()
        {
            ModMainFile = "mod.xml";
            Mods = new List<Mod>();
            ModProcessors = new List<ModProcessor>();
            Comparer = new ModComparer();
            ModProcessorMap = new Dictionary<string, int>();
            HighestGlobalTextureIdAssigned = 0;  
        }
        //Must be called in derived class after initializing this
        public virtual void initialize()
        {
            //Base types
            setupModProcessors();

            loadMods();
        }
        public virtual void setupModProcessors()
        {
            registerModProcessor(new ModProcessorLanguage());
        }

        public virtual void onExit(GameTime gameTime)
        {
            
        }

        /** Loads the mods in all search folders */
        public virtual void loadMods()
        {
            Mods.Clear();
            ModdingFolder = Manager2D.Opts.getOrCreateUserDataPath("mods");
            loadMods(ModdingFolder);
            loadMods("./Content/mods/");
        }
        /** Loads the mods in the specified path */
        protected virtual void loadMods(string path)
        {
            if (Directory.Exists(path))
            {
                XmlSerializer modReader = new XmlSerializer(typeof(Mod));

                foreach (string modFolder in Directory.GetDirectories(path))
                {
                    if (!Path.GetFileName(modFolder).StartsWith("_"))
                    {
                        FileContainer modFiles = new FileContainer(modFolder);
                        if (modFiles.hasFilename(ModMainFile))
                        {
                            StreamReader modMainFileStream = new StreamReader(modFolder + Path.DirectorySeparatorChar + ModMainFile);
                            Mod mod = (Mod)modReader.Deserialize(XmlReader.Create(modMainFileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));

                            registerMod(mod, modFiles);

                            modMainFileStream.Close();
                        }
                    }
                }
            }
        }

        public virtual void unloadMods()
        {
            Mods.Clear();
        }

        /** Registers a mod unless a mod with the same identifier is already registered */
        public void registerMod(Mod mod, FileContainer container)
        {
            bool contains = false;
            foreach (Mod checkMod in Mods)
            {
                if (checkMod.Identifier == mod.Identifier)
                {
                    contains = true;
                    break;
                }
            }

            if (!contains)
            {
                mod.Files = container;
                Mods.Add(mod);
                mod.initialize();
                Mods.Sort(Comparer);
                for (int modPointer = 0; modPointer < Mods.Count; modPointer++)
                {
                    Mods.ElementAt(modPointer).UID = modPointer;
                }
            }
        }

        public void registerModProcessor(ModProcessor modProcessor)
        {
            ModProcessors.Add(modProcessor);
            ModProcessorMap.Add(modProcessor.Identifier, modProcessor.TypeIndex);
        }

        /** Registers a new texture id (for e.g. mod characters) */
        public int registerTextureId(int localTextureId)
        {
            HighestGlobalTextureIdAssigned++;
            return HighestGlobalTextureIdAssigned;
        }

        public virtual void update(GameTime gameTime)
        {
            
        }

        public virtual void draw(GameTime gameTime)
        {

        }

        public static ProcessorBaseType[] ProcessorBaseTypes = (ProcessorBaseType[])Enum.GetValues(typeof(ProcessorBaseType));
        public enum ProcessorBaseType
        {
            Language = 0
        }

        /** Queries a modProcessor from an identifier
         * @param identifier: identifier, e.g. "language"
         */
        public ModProcessor getModProcessor(string identifier)
        {
            int processorIndex = -1;
            if (Manager2D.ModdingManager.ModProcessorMap.TryGetValue(identifier, out processorIndex))
            {
                foreach (ModProcessor processor in ModProcessors)
                {
                    if (processor.TypeIndex == processorIndex)
                    {
                        return processor;
                    }
                }
            }
            return null;
        }

        /** Queries a mod */
        public Mod getMod(string processorIdentifier, string modIdentifier)
        {
            foreach (Mod mod in Mods)
            {
                if (mod.Identifier == modIdentifier && mod.ProcessorIdentifier == processorIdentifier)
                    return mod;
            }
            return null;
        }

        public Texture2D getTexture(int globalIndex)
        {
            int highestFetch = 1;//First off, fetch the 1x1 texture
            Mod mod;
            for (int modId = 0; modId < Mods.Count; modId++)
            {
                mod = Mods[modId];
                if (highestFetch + mod.Content.AssetTextureCount > globalIndex)
                {
                    return mod.Content.Textures[globalIndex - highestFetch];
                }
                else
                {
                    highestFetch += mod.Content.AssetTextureCount;
                }
            }

            throw new FileNotFoundException("Failed loading a mod asset (texture) with global index " + UtilFormat.toString(globalIndex));
        }

        public Texture2D getSilhouetteTexture(int globalIndex)
        {
            int highestFetch = 1;//First off, fetch the 1x1 texture
            Mod mod;
            for (int modId = 0; modId < Mods.Count; modId++)
            {
                mod = Mods[modId];
                if (highestFetch + mod.Content.AssetTextureCount > globalIndex)
                {
                    return mod.Content.SilhouetteTextures[globalIndex - highestFetch];
                }
                else
                {
                    highestFetch += mod.Content.AssetTextureCount;
                }
            }

            throw new FileNotFoundException("Failed loading a mod asset (silhouette texture) with global index " + UtilFormat.toString(globalIndex));
        }
    }
}
