/*
 * Stores objects of type T as XML files whose names come from fixed name parts joined with caller
 * identifiers. When saving is hash-protected, a companion .hash file holds the MD5 of the written
 * XML, turned into hex text and hashed again with the key through Util.hashString; protected
 * loading recomputes that value via Util.checkFileHash and compares. A failed check marks the
 * instance invalidated, after which every save call does nothing.
 */
using static LORDELOR.managers.Manager2D;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace LORDELOR.common.io
{
    public class HashedFile<T>
    {
        /// <summary>
        /// One serializer per closed type T, shared by all instances of that type.
        /// </summary>
        public static XmlSerializer GameStateSerializer = new XmlSerializer(typeof(T));

        internal string key;
        internal bool isLoadingHashProtected;
        internal bool isSavingHashProtected;

        public bool IsInvalidated;

        public string FilePath;
        public string[] FileNameParts;

        public HashedFile(string key, bool isLoadingHashProtected, bool isSavingHashProtected, string path, string[] fileNameParts)
        {
            this.key = key;
            this.isLoadingHashProtected = isLoadingHashProtected;
            this.isSavingHashProtected = isSavingHashProtected;
            this.IsInvalidated = false;
            this.setPath(path);
            this.FileNameParts = fileNameParts;

        }

        public void setPath(string path)
        {
            this.FilePath = path;

            // Ensures FilePath ends in a separator so buildFullPath can append the file name
            // directly.
            if (!FilePath.EndsWith(Path.DirectorySeparatorChar + ""))
            {
                this.FilePath += Path.DirectorySeparatorChar;
            }
        }

        public T load(string identifier)
        {
            return load(new string[] { identifier });
        }

        public T load(string identifier1, string identifier2)
        {
            return load(new string[] { identifier1, identifier2 });
        }

        public T load(string identifier1, string identifier2, string identifier3)
        {
            return load(new string[] { identifier1, identifier2, identifier3 });
        }

        public T load(string[] identifiers)
        {
            var filePath = buildFullPath(identifiers, "xml");

            // A missing XML file gives default(T), null for reference types, rather than an error.
            if (!File.Exists(filePath))
            {
                return default(T);
            }

            StreamReader reader = new StreamReader(filePath);
            // The file is deserialized before the hash is checked, so malformed XML throws from
            // Deserialize before any hash comparison.
            var deserialized = (T)GameStateSerializer.Deserialize(reader);
            reader.Close();

            var doHashCheck = true;

            if (isLoadingHashProtected)
            {
                // checkFileHash returns false when the .hash file does not exist, so protected
                // loading of an XML file saved without protection fails.
                doHashCheck = Util.checkFileHash(filePath, buildFullPath(identifiers, "hash"), key);
            }

            if (!doHashCheck)
            {
                // Set before throwing so that later save calls on this instance are skipped.
                IsInvalidated = true;
                throw new FileLoadException("File Corrupt: Invalid Hash! " + filePath);
            }
            else
            {
                return deserialized;
            }
        }

        public void save(T obj, string identifier)
        {
            save(obj, new string[] { identifier });
        }

        public void save(T obj, string identifier1, string identifier2)
        {
            save(obj, new string[] { identifier1, identifier2 });
        }

        public void save(T obj, string identifier1, string identifier2, string identifier3)
        {
            save(obj, new string[] { identifier1, identifier2, identifier3 });
        }

        public void save(T obj, string[] identifiers)
        {
            // Skipped silently once a load has failed its hash check; no exception tells the
            // caller the save was dropped.
            if (!IsInvalidated)
            {
                try
                {
                    string filePath = buildFullPath(identifiers, "xml");

                    if (isSavingHashProtected)
                    {
                        if (filePath.EndsWith(".xml"))
                        {
                            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

                            // The old file is deleted and the new one written and closed before
                            // rereading, because the hash is computed from the bytes on disk.
                            if (File.Exists(filePath))
                            {
                                File.Delete(filePath);
                            }

                            FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                            GameStateSerializer.Serialize(fileStream, obj);
                            fileStream.Flush();
                            fileStream.Close();

                            FileStream fileStream2 = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                            var hashedValue = BitConverter.ToString(md5.ComputeHash(fileStream2)).ToString();
                            fileStream2.Close();

                            // BitConverter turns the file hash into hyphen-separated hex text, and
                            // hashString appends the key and hashes that text again, matching what
                            // checkFileHash recomputes.
                            var hashedString = Util.hashString(hashedValue, key);
                            string hashedFile = buildFullPath(identifiers, "hash");

                            if (hashedFile.EndsWith(".hash"))
                            {
                                if (File.Exists(hashedFile))
                                {
                                    File.Delete(hashedFile);
                                }

                                StreamWriter writer = new StreamWriter(hashedFile);
                                writer.Write(hashedString);
                                writer.Flush();
                                writer.Close();
                            }
                        }
                    }
                    else
                    {
                        using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.UTF8))
                        {
                            GameStateSerializer.Serialize(writer, obj);
                            writer.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors from writing are logged and not rethrown, so the caller does not
                    // learn that the save failed.
                    DebugManager.writeCrashLog(e);
                }
            }
        }

        public string buildFullPath(string[] identifiers, string fileType)
        {
            return FilePath + buildFileName(identifiers, fileType);
        }

        public string buildFileName(string[] identifiers, string fileType)
        {
            // Each name part is followed by "_" and the identifier at the same index; identifiers
            // beyond the part count are ignored. Example: parts save and slot with identifier 3
            // give save_3slot plus the extension.
            string fileName = "";

            for (int i = 0; i < FileNameParts.Length; i++)
            {
                fileName += FileNameParts[i];

                if (i < identifiers.Length)
                {
                    fileName += "_" + identifiers[i];
                }
            }

            return fileName + "." + fileType;
        }

        public Boolean exists(string identifier)
        {
            // Builds the name from one identifier, so with several name parts only the first gets
            // an identifier.
            return File.Exists(buildFullPath(new string[] { identifier }, "xml"));
        }

        public void delete(string identifier)
        {
            // A null or empty identifier deletes nothing; otherwise the XML and the hash file are
            // each removed if present.
            if (identifier != null && identifier.Length > 0)
            {
                string path = buildFullPath(new string[] { identifier }, "xml");

                if (path.EndsWith(".xml") && File.Exists(path))
                {
                    File.Delete(path);
                }

                path = buildFullPath(new string[] { identifier }, "hash");

                if (path.EndsWith(".hash") && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }
    }
}
