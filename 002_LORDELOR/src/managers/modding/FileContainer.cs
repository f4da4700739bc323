using System;
using System.Collections.Generic;
using System.IO;

namespace LORDELOR.managers.modding
{
    /// <summary>
    /// The files directly inside a mod folder.
    /// </summary>
    public class FileContainer
    {
        public string ContainerPath;

        /// <summary>
        /// The file names (without path), sorted.
        /// </summary>
        public List<string> Filenames;

        public FileContainer(string containerPath)
        {
            ContainerPath = containerPath;
            Filenames = new List<string>();
            foreach (string file in Directory.GetFiles(containerPath))
            {
                Filenames.Add(Path.GetFileName(file));
            }
            Filenames.Sort(StringComparer.Ordinal);
        }

        public bool hasFilename(string filename)
        {
            return Filenames.Contains(filename);
        }

        /// <summary>
        /// The full paths of the files starting with prefix and ending with suffix.
        /// </summary>
        public List<string> getFilePaths(string prefix, string suffix)
        {
            List<string> paths = new List<string>();
            foreach (string filename in Filenames)
            {
                if (filename.StartsWith(prefix, StringComparison.Ordinal) && filename.EndsWith(suffix, StringComparison.Ordinal))
                {
                    paths.Add(getFilePath(filename));
                }
            }
            return paths;
        }

        public string getFilePath(string filename)
        {
            return ContainerPath + Path.DirectorySeparatorChar + filename;
        }
    }
}
