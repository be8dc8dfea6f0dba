/*
 * Scans the immediate subfolders of a location whose names parse as System.Version. One method
 * returns the path of the highest such folder, and the other lists the folders below a given
 * version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Versions
{
    public static class VersionFinder
    {
        public static string FindNewestVersionInFolder(string location)
        {
            // Only the folder names are compared, and the returned path is rebuilt from location.
            IEnumerable<string> directories = Directory.GetDirectories(location).Select(Path.GetFileName);
            List<string> directoriesList = directories.ToList();

            Version latestVersion = null;
            foreach (string dir in directoriesList)
            {
                // A name that does not parse, such as "logs", leaves version null and is skipped.
                // Components compare numerically, so "1.10" beats "1.9".
                Version.TryParse(dir, out Version version);
                if (version != null)
                {
                    if (latestVersion == null || version > latestVersion)
                    {
                        latestVersion = version;
                    }
                }
            }
            return Path.Combine(location, latestVersion.ToString());
        }

        public static List<string> FindOldVersionPathsInFolder(string location, string actualVersion)
        {
            string[] directories = Directory.GetDirectories(location);

            // Unlike the TryParse used for folder names, this throws when actualVersion cannot be
            // parsed.
            Version actual = new Version(actualVersion);
            List<string> versions = new List<string>();
            foreach (string folder in directories)
            {
                Version.TryParse(Path.GetFileName(folder) ?? throw new InvalidOperationException(), out Version version);
                // The comparison is strict, so with actual 2.0 a 1.5 folder is listed but the 2.0
                // and 2.1 folders are not.
                if (version != null && version < actual)
                {
                    // The full path from GetDirectories is added, not just the name.
                    versions.Add(folder);
                }
            }

            return versions;
        }
    }
}
