/*
 * Holds process-wide paths: a settable database path and shared directory, plus fixed profile and
 * sync folders under the machine-wide common application data directory.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace Profiles
{
    public static class CoreSettings
    {
        public static string ProfDbPath { get; set; }
        public static string SharedDataDirectory { get; set; }

        /// <summary>
        /// Recomputed on every access rather than cached.
        /// </summary>
        public static string ProfilesFilesLocation =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IBARD", "Profiles");

        public static string SyncFilesLocation =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "IBARD", "Sync");
    }
}
