/*
 * Lists the files in the application data folder whose names match the application log, its
 * numbered zipped archives, or prof.db with its -shm and -wal companions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Helpers
{
    /// <summary>
    /// Returns proper Application Log files
    /// </summary>
    public class ApplicationLogProvider : IApplicationLogProvider
    {
        private readonly LogFilenameChecker FileNameChecker = new LogFilenameChecker(
            "application.log",
            "application.{#}",
            BrandingValues.FileNames.GlobalLogFilesNumer,
            "prof.db"
        );

        public IList<string> GetApplicationLogs()
        {
            // Only top-level files are checked, and each is matched by name alone.
            return Directory.GetFiles(BrandingValues.FileNames.AppDataFolder)
                          .Where(path => FileNameChecker.IsProperLogFilename(new FileInfo(path).Name))
                          .ToList();
        }
    }
}
