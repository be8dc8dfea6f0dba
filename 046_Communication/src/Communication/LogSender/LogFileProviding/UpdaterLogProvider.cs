using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrandingValues;
using Helpers;

namespace Communication.LogSender.LogFileProviding
{
    /// <summary>
    /// Finds updater log files in the app data folder.
    /// </summary>
    public class UpdaterLogProvider : IUpdaterLogProvider
    {
        private readonly ILoggedUserContext _userContext;

        /// <summary>
        /// Checks only the file name, so files with matching names in that folder are all returned.
        /// </summary>
        public IList<string> GetUpdaterLogs() {
            return (from path in Directory.GetFiles(FileNames.AppDataFolder)
                    where _nameChecker.IsProperLogFilename(new FileInfo(path).Name)
                    select path).ToList();
        }

        /// <summary>
        /// Accepts "updater.log" and numbered "updater.{#}" names; the meaning of the number is
        /// set by LogFilenameChecker.
        /// </summary>
        private readonly LogFilenameChecker _nameChecker = new LogFilenameChecker(
            "updater.log",
            "updater.{#}",
            FileNames.UpdaterLogFilesNumber);
    }
}
