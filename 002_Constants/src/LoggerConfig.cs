/*
 * Sets up NLog so every logger at Info or above writes JSON records to updater.log in a Dalnerix
 * IBARD folder under common application data, rolling full files into zipped archives.
 */
using NLog;
using NLog.Layouts;
using NLog.Targets;
using System;
using System.IO;

namespace Constants
{
    public class LoggerConfig
    {
        /// <summary>
        /// At 10 MiB the active log is archived; with rolling numbering at most ten zips are kept.
        /// </summary>
        private const int LogMaxSize = 10 * 1024 * 1024;
        private const int LogArchiveMaxAmount = 10;

        public static void Configure()
        {
            var appDataFolder = GetAppDataFolder();
            // No extension here: GetTarget appends ".log" and ".{#}.zip", giving updater.log and
            // updater.0.zip.
            var logFilePath = Path.Combine(appDataFolder, "updater");
            var layoutTemplate = SetupLayoutTemplate();
            // Creates the Dalnerix IBARD folder itself, the parent of updater, before NLog writes
            // to it.
            Directory.CreateDirectory(Path.GetDirectoryName(logFilePath) ?? string.Empty);

            LogManager.Setup().LoadConfiguration(builder =>
            {
                builder.ForLogger("*").FilterMinLevel(LogLevel.Info).WriteTo(GetTarget());
            });

            FileTarget GetTarget()
                => new FileTarget("logfile")
                {
                    FileName = logFilePath + ".log",
                    ArchiveFileName = logFilePath + ".{#}.zip",
                    ArchiveAboveSize = LogMaxSize,
                    ArchiveNumbering = ArchiveNumberingMode.Rolling,
                    MaxArchiveFiles = LogArchiveMaxAmount,
                    EnableArchiveFileCompression = true,
                    Layout = layoutTemplate
                };
        }

        /// <summary>
        /// Repeats the literal from Constants.ProgramDataFolderName rather than referencing it, so
        /// renaming one leaves the other unchanged.
        /// </summary>
        private static string GetAppDataFolder()
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalnerix IBARD");

        /// <summary>
        /// Each event becomes one JSON object holding time, uppercase level and its event
        /// properties, nested up to 20 levels.
        /// </summary>
        private static JsonLayout SetupLayoutTemplate()
            => new JsonLayout
            {
                IncludeEventProperties = true,
                MaxRecursionLimit = 20,
                Attributes =
                {
                    new JsonAttribute("time", "${longdate}"),
                    new JsonAttribute("level", "${level:uppercase=true}")
                }
            };
    }
}
