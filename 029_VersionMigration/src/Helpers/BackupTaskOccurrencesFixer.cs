/*
 * Replaces NULL EndTime values in the BackupTaskOccurences table of the synchronization SQLite
 * database with the text form of DateTime.MinValue. The database path comes from the logged-user
 * context, which also supplies the logger at construction. FixBackupTaskOccurrencesNullEndTime
 * checks the path, opens a connection, runs the update and logs how many rows changed. Failures
 * are logged rather than thrown, so callers carry on either way.
 */
using System;
using Helpers;
using NLog;
using NLog.Fluent;
using System.Data.SQLite;

namespace VersionMigration.Helpers;

public class BackupTaskOccurrencesFixer
{
    private readonly ILoggedUserContext _loggedUserContext;
    private readonly ILogger _logger;

    public BackupTaskOccurrencesFixer(ILoggedUserContext loggedUserContext)
    {
        _loggedUserContext = loggedUserContext;
        _logger = _loggedUserContext.GetLogger();
    }

    public void FixBackupTaskOccurrencesNullEndTime()
    {
        // An empty or whitespace path ends the fix with an error log and no database access.
        if (string.IsNullOrWhiteSpace(_loggedUserContext?.SynchronizationDatabaseFilePath))
        {
            _logger.Error("{message}", "SynchronizationDatabaseFilePath is null or empty");
            return;
        }

        try
        {
            using var connection = CreateDatabaseConnection(_loggedUserContext.SynchronizationDatabaseFilePath);
            _logger.Debug("Opening database connection to {path}", _loggedUserContext.SynchronizationDatabaseFilePath);
            connection.Open();

            var updatedRows = UpdateNullEndTimes(connection);
            _logger.Info("{message} {count}", "Rows updated - BackupTaskOccurrences", updatedRows);
        }
        catch (SQLiteException ex)
        {
            _logger.Error(ex, "{message}", "Database error while fixing backup task occurrences null end time");
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message}", "Unexpected error while fixing backup task occurrences null end time");
        }
    }

    private static SQLiteConnection CreateDatabaseConnection(string databaseFilePath)
    {
        return new SQLiteConnection("Data Source=" + databaseFilePath);
    }
    private int UpdateNullEndTimes(SQLiteConnection connection)
    {
        // This gives "0001-01-01 00:00:00", the same text written into every updated row.
        string minDateString = DateTime.MinValue.ToString("yyyy-MM-dd HH:mm:ss");
        _logger.Debug("Executing SQL query to update EndTime values");

        using var command = new SQLiteCommand(@"
            UPDATE BackupTaskOccurences
            SET EndTime = @MinDate
            WHERE EndTime IS NULL", connection);

        command.Parameters.AddWithValue("@MinDate", minDateString);

        // Returns the number of rows changed, which is zero when no EndTime is NULL.
        return command.ExecuteNonQuery();
    }
}
