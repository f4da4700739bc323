/*
 * Loads localized string tables from XML. The constructor scans the user-data languages folder and
 * then ./Content/languages/ for language_*.xml files, registering each language code once. load
 * takes a mod-provided file, else the scanned file, else the fallback file, else an empty table.
 * Every loaded table is reordered to match EntryNames, so an entry's position equals the int
 * identifier that lookups cast and index by. save writes the current table back as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LORDELOR.common;
using LORDELOR.managers.modding;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui.localization
{
    public class LocalizationManager
    {
        public static XmlSerializer Serializer = new XmlSerializer(typeof(LocalizationWrapper));

        public LocalizationWrapper Localization;
        public string DefaultPath;
        public string FileNameFlag;
        public string FallbackLanguageFile;

        public List<string> Languages;
        public List<string> LanguageFiles;

        public string[] EntryNames;

        public LocalizationManager(string defaultPath, string fileNameFlag, string[] entryNames, string fallbackLanguageCode)
        {
            // Adds a trailing separator so the later concatenations form paths; e.g. "lang"
            // becomes "lang/" where the separator is a slash.
            if (!defaultPath.EndsWith("" + Path.DirectorySeparatorChar))
                defaultPath += "" + Path.DirectorySeparatorChar;

            this.DefaultPath = defaultPath;
            this.FileNameFlag = fileNameFlag;
            this.EntryNames = entryNames;
            
            // The fallback path is built from defaultPath and fileNameFlag, not from the language_
            // prefix that the scan below matches.
            this.FallbackLanguageFile = defaultPath + fileNameFlag + fallbackLanguageCode + ".xml";

            this.Languages = new List<string>();
            this.LanguageFiles = new List<string>();

            List<string> potentialLocations = new List<string>();
            // Both folders must exist, because Directory.GetFiles throws on a missing directory.
            // User-data files are added first, so for a duplicate code loadLanguages keeps the
            // user-data copy.
            string[] files = Directory.GetFiles(Manager2D.Opts.getOrCreateUserDataPath("languages"));
            if (files != null && files.Length > 0)
            {
                potentialLocations.AddRange(files);
            }
            files = Directory.GetFiles("./Content/languages/");
            if (files != null && files.Length > 0)
            {
                potentialLocations.AddRange(files);
            }

            foreach (string file in potentialLocations)
            {
                loadLanguages(file);
            }
        }

        private void loadLanguages(string file)
        {
            string fileName = Path.GetFileName(file);
            if (fileName.StartsWith("language_") && fileName.EndsWith(".xml"))
            {
                // E.g. language_de.xml gives the code de. Languages and LanguageFiles grow
                // together, so one index addresses both lists.
                string languageCode = fileName.Replace("language_", "").Replace(".xml", "");
                if (!Languages.Contains(languageCode))
                {
                    Languages.Add(languageCode);
                    LanguageFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Nothing is cached between calls. Each call replaces Localization entirely.
        /// </summary>
        public virtual void load(string languageCode)
        {
            bool loaded = false;

            if (Manager2D.ModdingManager != null)
            {
                Mod mod = Manager2D.ModdingManager.getMod("language", "language_" + languageCode);
                if (mod != null)
                {
                    // The mod file path is the mod's container path plus its identifier, e.g.
                    // language_de.xml. process runs only after that file has been read.
                    loadFile(mod.Files.ContainerPath + Path.DirectorySeparatorChar + mod.Identifier + ".xml");
                    mod.process();
                    loaded = true;
                }
            }

            if (!loaded)
            {
                for (int i = 0; i < Languages.Count; i++)
                {
                    if (Languages[i] == languageCode)
                    {
                        // If a scanned file has disappeared since startup, the search ends here
                        // and falls through to the fallback.
                        if (!File.Exists(LanguageFiles[i]))
                        {
                            break;
                        }
                        loadFile(LanguageFiles[i]);
                        loaded = true;
                        break;
                    }
                }
            }

            if (!loaded && File.Exists(FallbackLanguageFile))
            {
                loadFile(FallbackLanguageFile);
                loaded = true;
            }

            if (!loaded)
            {
                // An empty wrapper has null Entries, so get returns an empty string and getCount
                // returns 0.
                Localization = new LocalizationWrapper();
            }
        }

        private void loadFile(string file)
        {
            StreamReader reader = new StreamReader(file);
            Localization = (LocalizationWrapper) Serializer.Deserialize(reader);
            reader.Close();

            // Each loaded file is sorted at once, so entry positions line up with identifiers
            // before any lookup.
            sort();
        }

        /// <summary>
        /// Sorts the Localization.Entries in the order of EntryNames
        /// </summary>
        private void sort()
        {
            // For each expected name the first matching entry wins. Names absent from the file get
            // an empty Data array, and entries whose names are not listed are dropped. The result
            // always has EntryNames.Length entries in EntryNames order.
            List<Entry> entriesInOrder = new List<Entry>();

            for (int i = 0; i < EntryNames.Length; i++)
            {
                Entry found = null;
                foreach (Entry entry in Localization.Entries)
                {
                    if (entry.Name == EntryNames[i])
                    {
                        found = entry;
                        break;
                    }
                }
                entriesInOrder.Add(found ?? new Entry(EntryNames[i], new string[0]));
            }

            Localization.Entries = entriesInOrder.ToArray();
        }

        public string getRandom(object identifier)
        {
            int count = getEntryCount(identifier);

            // The index comes from UtilRandom.randomInt(count). get returns the missing-variable
            // text for any index outside the entry's Data.
            int random = UtilRandom.randomInt(count);

            return get(identifier, random);
        }

        public string get(object identifier)
        {
            return Localization.get(identifier);
        }

        public string get(object identifier, int index)
        {
            return Localization.get(identifier, index);
        }

        public List<string> getMultiple(object identifier, int inclusiveStart, int inclusiveEnd)
        {
            List<string> texts = new List<string>();
            // Both bounds are included, so 2 and 4 read indices 2, 3 and 4.
            for (int i = inclusiveStart; i <= inclusiveEnd; i++)
                texts.Add(Localization.get(identifier, i));
            return texts;
        }

        public List<string> getMultiple(object identifier, List<int> indices)
        {
            List<string> texts = new List<string>();
            foreach (int index in indices)
                texts.Add(Localization.get(identifier, index));
            return texts;
        }

        public List<string> getAll(object identifier)
        {
            List<string> texts = new List<string>();
            // The count is read again on every pass, giving one text per Data element.
            for (int i = 0; i < getEntryCount(identifier); i++)
                texts.Add(Localization.get(identifier, i));
            return texts;
        }

        public int getEntryCount(object identifier)
        {
            return Localization.getCount(identifier);
        }

        public virtual void save(object languageIdentifier)
        {
            // The file name uses the lowercased identifier text; e.g. flag language_ with
            // identifier DE writes language_de.xml under DefaultPath.
            StreamWriter writer = new StreamWriter(DefaultPath + FileNameFlag + UtilText.toLower(languageIdentifier.ToString()) + ".xml");
            Serializer.Serialize(writer, Localization);
            writer.Close();
        }

        public string[] getLanguageIdentifiers()
        {
            string[] identifiers = new string[Languages.Count];
            for (int i = 0; i < Languages.Count; i++)
            {
                // Results follow the order in which the scan registered the codes.
                identifiers[i] = UtilText.toUpperLetters(Languages[i]);
            }
            return identifiers;
        }

        public class LocalizationWrapper
        {
            public Entry[] Entries;

            public LocalizationWrapper()
            {
            }

            public string get(object identifier)
            {
                return get(identifier, 0);
            }

            public string get(object identifier, int index)
            {
                // The cast needs a boxed int or an int-based enum; any other boxed type throws.
                int iIdentifier = (int) identifier;
                // An unknown identifier or a wrapper without entries gives an empty string. A
                // known identifier with an out-of-range index gives a visible marker instead, e.g.
                // "(5;3)" for entry 5, index 3.
                if (Entries == null || iIdentifier < 0 || iIdentifier >= Entries.Length)
                {
                    return "";
                }

                if (iIdentifier >= 0 && iIdentifier < Entries.Length && index >= 0 && index < Entries[iIdentifier].Data.Length)
                {
                    return Entries[iIdentifier].Data[index];
                }

                return "Missing Language Variable (" + identifier.ToString() + ";" + index.ToString() + ")";
            }

            public int getCount(object identifier)
            {
                int iIdentifier = (int) identifier;
                if (Entries == null || iIdentifier < 0 || iIdentifier >= Entries.Length)
                {
                    return 0;
                }

                return Entries[iIdentifier].Data.Length;
            }
        }

        public class Entry
        {
            public string Name;
            public string[] Data;

            protected Entry()
            {
            }

            public Entry(object identifier, string data)
            {
                // Name holds identifier.ToString(), the text that sort compares with EntryNames.
                this.Name = identifier.ToString();
                this.Data = new string[] {data};
            }

            public Entry(object identifier, string[] data)
            {
                this.Name = identifier.ToString();
                this.Data = data;
            }

        }
    }
}
