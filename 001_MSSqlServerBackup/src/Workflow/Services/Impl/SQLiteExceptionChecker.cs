/*
 * Treats an exception as a lock error when its message contains "locked", matched
 * case-sensitively.
 */
using System;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public static class SQLiteExceptionChecker
{
    public static bool IsDatabaseLockedError(Exception ex)
    {
        return ex.Message.Contains("locked");
    }
}
