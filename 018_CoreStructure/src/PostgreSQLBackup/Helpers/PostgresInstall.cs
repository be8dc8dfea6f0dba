/*
 * A plain holder pairing a bin directory path with a System.Version; both start null.
 */
using System;

namespace CoreStructure.PostgreSQLBackup.Helpers
{
    public class PostgresInstall
    {
        public string BinPath { get; set; }
        public Version Version { get; set; }
    }
}
