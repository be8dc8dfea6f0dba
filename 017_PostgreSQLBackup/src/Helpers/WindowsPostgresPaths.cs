/*
 * Fixes the locations of pg_dump.exe, pg_restore.exe and psql.exe once, in the constructor.
 * Nothing here checks that the files exist, and the public setters let callers replace any path
 * afterwards.
 */
using System.IO;
using System.Reflection;
using CoreStructure.PostgreSQLBackup.Helpers;

namespace PostgreSQLBackup.Helpers
{
    /// <summary>
    /// Paths of the PostgreSQL executables shipped in the <c>ExternalReferences</c>
    /// directory beside this assembly.
    /// </summary>
    public class WindowsPostgresPaths : IPostgresPaths
    {
        public string PgDumpPath { get; set; }
        public string PgRestorePath { get; set; }
        public string PSQLPath { get; set; }

        public WindowsPostgresPaths()
        {
            var codeBase = Assembly.GetExecutingAssembly().Location;
            var executableDirectory = Path.GetDirectoryName(codeBase);

            // E.g. an assembly in C:\app gives C:\app\ExternalReferences\pg_dump.exe.
            PgDumpPath = Path.Combine(executableDirectory, "ExternalReferences", "pg_dump.exe");
            PgRestorePath = Path.Combine(executableDirectory, "ExternalReferences", "pg_restore.exe");
            PSQLPath = Path.Combine(executableDirectory, "ExternalReferences", "psql.exe");
        }
    }
}
