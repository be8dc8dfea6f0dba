/*
 * Lists the SQL Server system databases master, model and msdb in a case-sensitive lookup set.
 */
using System.Collections.Generic;

namespace MSSqlServerBackup.Constants;

public static class DatabaseConstants
{
    public static readonly HashSet<string> SqlServerSystemDatabases = new HashSet<string>()
    {
        "master",
        "model",
        "msdb",
    };
}
