using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Text.RegularExpressions;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.PostgreSQLBackup.Helpers;
using Npgsql;
using NLog;

namespace PostgreSQLBackup;

public class PostgresDatabaseWrapper : IPostgresDatabaseWrapper
{
    private readonly IPostgresPaths _postgresPaths;
    private readonly IPostgresExceptionMapper _exceptionMapper;
    private readonly IPostgresInfoProvider _infoProvider;
    private readonly ILogger _logger;

    public PostgresDatabaseWrapper(
        IPostgresPaths postgresPaths,
        IPostgresExceptionMapper exceptionMapper,
        IPostgresInfoProvider infoProvider,
        ILogger logger)
    {
        _postgresPaths = postgresPaths;
        _exceptionMapper = exceptionMapper;
        _infoProvider = infoProvider;
        _logger = logger;
    }

    /// <summary>
    /// Any non-blank standard error text from pg_dump is a failure here, warnings included.
    /// SingleDbRestore, by contrast, fails only on recognised error prefixes.
    /// </summary>
    public void SingleDbBackup(
        PostgresBackupAdditionalInfo postgresBackupInfo,
        string tmpDir,
        string dbName,
        string backupFile,
        Credentials credentials,
        CancellationToken cancellationToken)
    {
        try
        {
            var pgDumpPath = _postgresPaths.PgDumpPath;
            var backupSettingString = CreateBackupArgumentString(backupFile, credentials,postgresBackupInfo, dbName, tmpDir);

            // Standard output is discarded because pg_dump writes the dump to the file given with
            // -f.
            RunProcess(backupSettingString, pgDumpPath, out _, out var errorOutput);
            if (!string.IsNullOrWhiteSpace(errorOutput))
                throw new PostgresExternalProcessException(errorOutput);
            
            _logger.Info("{message} {database}", "Successfully backup database", dbName);
        }
        catch (PostgresExternalProcessException ex)
        {
            // The raw standard error text is the only input the mapper receives to classify the
            // pg_dump failure.
            _exceptionMapper.MapExceptionForPgDump(ex.Message);
        }
        catch (PostgresDumpFilesMissingException)
        {
            // Rethrown unchanged so that a missing tool executable, detected by RunProcess, is not
            // hidden under the generic unknown-process exception below.
            throw;
        }
        catch (Exception ex)
        {
            // Every other exception, including a failure to start the process, is rewrapped and
            // only its message is kept.
            throw new PostgresUnknownDumpProcessException(ex.Message);
        }
    }

    public async Task SingleDbRestore(
        PostgresServerConnectionInfo serverConnectionInfo,
        PostgresConfigApiModel postgresConfig,
        string dbName,
        string backupFilePath,
        CancellationToken cancellationToken)
    {
        try
        {
            // Plain-format dumps are SQL scripts, so they go to psql; every other format goes
            // through pg_restore.
            var restoreToolPath = postgresConfig.Format == PostgresBackupFormat.Plain
                ? _postgresPaths.PSQLPath
                : _postgresPaths.PgRestorePath;

            // The name is reassigned to its sanitized form, so the argument string and the success
            // log use the database that was actually created. For example, "sales.db" becomes
            // "salesdb".
            dbName = await PrepareForRestore(serverConnectionInfo, dbName, cancellationToken);
            var backupSettingString = CreateRestoreArgumentString(serverConnectionInfo, postgresConfig, backupFilePath, dbName);

            RunProcess(backupSettingString, restoreToolPath, out _, out var errorOutput);
            if (!string.IsNullOrWhiteSpace(errorOutput))
            {
                // Only output holding a pg_restore error, even after other lines, output starting
                // with the pg_dump error prefix, or psql's output holding an error, fails the
                // restore. Other standard error text, such as warnings or notices, is ignored.
                if (errorOutput.Contains("pg_restore: error:") || errorOutput.StartsWith("pg_dump: error:")
                    || (errorOutput.StartsWith("psql:") && errorOutput.IndexOf("error:", StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    // All three fragments must be present: exactly one ignored error, whose
                    // failing command was SET transaction_timeout = 0. From psql, its one error
                    // must name that parameter. That case is logged as a warning instead of
                    // failing the restore.
                    var transactionTimeoutCompatibilityError = errorOutput.Contains("pg_restore: warning: errors ignored on restore: 1") &&
                                                              errorOutput.Contains("Command was: SET transaction_timeout = 0;") &&
                                                              errorOutput.Contains("could not execute query")
                                                              || errorOutput.StartsWith("psql:") && errorOutput.Contains("\"transaction_timeout\"") &&
                                                              errorOutput.IndexOf("error:", StringComparison.OrdinalIgnoreCase) == errorOutput.LastIndexOf("error:", StringComparison.OrdinalIgnoreCase);
                    // Because && binds tighter than ||, the flag above is either all three
                    // pg_restore fragments or all three psql conditions, and either group alone
                    // downgrades the failure to a warning. For psql, output starting "psql:" that
                    // quotes "transaction_timeout" and contains a single "ERROR:" passes, since
                    // the case-insensitive IndexOf and LastIndexOf then agree. A second error
                    // anywhere makes them differ, and the restore fails.
                    if (transactionTimeoutCompatibilityError)
                        _logger.Warn("{message} {error}", "Skipped error while restoring database", errorOutput);
                    else
                        throw new PostgresExternalProcessException(errorOutput);
                }
            }

            // Also reached when standard error held only ignored text or the skipped
            // transaction_timeout error.
            _logger.Info("{message} {database}", "Successfully restore database", dbName);
        }
        catch (PostgresExternalProcessException ex)
        {
            _exceptionMapper.MapExceptionForPgRestore(ex.Message);
        }
        catch (Exception ex)
        {
            // Unlike SingleDbBackup, a missing tool executable also lands here and is wrapped as
            // an unknown process exception, as are Npgsql failures from PrepareForRestore.
            throw new PostgresUnknownDumpProcessException(ex.Message);
        }
    }

    private void RunProcess(string backupSettingString, string exePath, out string standardOutput, out string errorOutput)
    {
        // The executable is checked first, so a missing bundled tool gives a dedicated exception
        // instead of a process-start failure.
        if (!File.Exists(exePath))
            throw new PostgresDumpFilesMissingException();
        
        using (var process = new Process())
        {
            process.StartInfo.FileName = exePath;
            process.StartInfo.Arguments = backupSettingString;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            // LC_ALL=C keeps the tools' messages untranslated, so prefixes such as "pg_restore:
            // error:" appear exactly as SingleDbRestore searches for them.
            process.StartInfo.EnvironmentVariables["LC_ALL"] = "C";

            process.Start();
            // Standard output is drained alongside, so a tool that fills it cannot block while
            // standard error is read to its end.
            var standardOutputReading = process.StandardOutput.ReadToEndAsync();
            errorOutput = process.StandardError.ReadToEnd();
            standardOutput = standardOutputReading.Result;
            // Both streams have reached their end before this wait. Success is judged from the
            // standard error text, not from the exit code.
            process.WaitForExit();
        }
    }

    private string CreateBackupArgumentString(
        string backupFile,
        Credentials credentials,
        PostgresBackupAdditionalInfo postgresBackupInfo,
        string dbName,
        string tmpDir)
    {
        var formatArgument = GetFormatArgument(postgresBackupInfo.Format);
        var encodingArgument = "-E " + QuoteArgument(postgresBackupInfo.Encoding.ToString());
        var scopeArgument = GetScopeArgument(postgresBackupInfo.PostgresBackupScope);
        var sslModeArgument = GetSslModeArgument(postgresBackupInfo.ForceSslConnection);

        return "-f " + QuoteArgument(backupFile) + " " +
                  encodingArgument + " -F " + formatArgument + " " +
                  scopeArgument + " " +
                  "-d " + QuoteArgument($"postgresql://{Uri.EscapeDataString(credentials.User ?? string.Empty)}:{Uri.EscapeDataString(credentials.Password ?? string.Empty)}@{postgresBackupInfo.Address}:{postgresBackupInfo.Port}/{Uri.EscapeDataString(dbName ?? string.Empty)}?sslmode={sslModeArgument}");
    }

    private string CreateRestoreArgumentString(
        PostgresServerConnectionInfo serverConnectionInfo,
        PostgresConfigApiModel configApiModel,
        string backupFilePath,
        string dbName)
    {
        var formatArgument = GetFormatArgument(configApiModel.Format);
        var scopeArgument = GetScopeArgument(configApiModel.PostgresBackupScope);
        var sslModeArgument = GetSslModeArgument(serverConnectionInfo.ForceSslConnection);

        // The connection goes in a single quoted URI. The input file follows after a trailing
        // space. psql gets no format or scope: a plain script holds only the scope it was dumped
        // with, and psql reads -F, -a and -s as field separator, echo and single step.
        var backupSettingString = (configApiModel.Format == PostgresBackupFormat.Plain ? "" : "-F " + formatArgument + " " + scopeArgument + " ") +
                                  "-d " + QuoteArgument($"postgresql://{Uri.EscapeDataString(serverConnectionInfo.Login ?? string.Empty)}:"
                                  + $"{Uri.EscapeDataString(serverConnectionInfo.Password ?? string.Empty)}@{serverConnectionInfo.Address}:{serverConnectionInfo.Port}/{dbName}"
                                  + $"?sslmode={sslModeArgument}") + " ";

        // psql reads a plain script through -f. pg_restore takes the archive as a trailing
        // positional argument, which is why the string above ends with a space.
        if (configApiModel.Format == PostgresBackupFormat.Plain)
            backupSettingString += "-f " + QuoteArgument(backupFilePath);
        else
            backupSettingString += QuoteArgument(backupFilePath);
        
        return backupSettingString;
    }

    /// <summary>
    /// Quotes one argument using the convention Process uses to split Arguments into argv:
    /// backslashes are literal except before a quote, where each is doubled and the quote is
    /// escaped. For example, a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\" so the closing
    /// quote is not escaped. A null argument yields "".
    /// </summary>
    private static string QuoteArgument(string argument)
    {
        var builder = new StringBuilder("\"");
        var backslashes = 0;
        foreach (var c in argument ?? string.Empty)
        {
            if (c == '\\')
            {
                // Backslashes are held back until the next character shows whether they precede a
                // quote.
                backslashes++;
                continue;
            }

            if (c == '"')
                builder.Append('\\', backslashes * 2 + 1);
            else
                builder.Append('\\', backslashes);

            builder.Append(c);
            backslashes = 0;
        }

        // Trailing backslashes are doubled because the closing quote follows them.
        builder.Append('\\', backslashes * 2);
        builder.Append('"');
        return builder.ToString();
    }

    /// <summary>
    /// Any scope other than DataOnly or SchemaOnly yields an empty string. The resulting double space
    /// in the argument string is harmless.
    /// </summary>
    private static string GetScopeArgument(PostgresBackupScopeEnum postgresBackupScope)
    {
        var scopeArgument = "";
        if (postgresBackupScope == PostgresBackupScopeEnum.DataOnly)
            scopeArgument = "-a";
        else if (postgresBackupScope == PostgresBackupScopeEnum.SchemaOnly)
            scopeArgument = "-s";

        return scopeArgument;
    }

    private static string GetFormatArgument(PostgresBackupFormat formatInfo)
    {
        // Any format other than Plain, Tar or Directory falls through to "c", pg_dump's custom
        // archive format.
        var formatArgument = "c";
        if (formatInfo == PostgresBackupFormat.Plain)
            formatArgument = "p";
        else if (formatInfo == PostgresBackupFormat.Tar)
            formatArgument = "t";
        else if (formatInfo == PostgresBackupFormat.Directory)
            formatArgument = "d";
        
        return formatArgument;
    }

    private static string GetSslModeArgument(bool forceSslConnection)
    {
        // "prefer" tries SSL but falls back to an unencrypted connection; "require" refuses to
        // connect without SSL.
        var sslMode = "prefer";
        
        if (forceSslConnection)
        {
            sslMode = "require";
        }

        return sslMode;
    }

    /// <summary>
    /// Connects to the "postgres" maintenance database, since a database cannot be dropped while
    /// the session is connected to it.
    /// </summary>
    private async Task<string> PrepareForRestore(PostgresServerConnectionInfo connectionInfo, string dbName, CancellationToken cancellationToken)
    {
        var connectionStringBuilder = new NpgsqlConnectionStringBuilder
        {
            Host = connectionInfo.Address,
            Port = connectionInfo.Port,
            Username = connectionInfo.Login,
            Password = connectionInfo.Password,
            Database = "postgres"
        };
        var connstring = connectionStringBuilder.ConnectionString;

        string query;
        using (var connection = new NpgsqlConnection(connstring))
        {
            // Only letters, digits, space, underscore and hyphen survive. The name therefore
            // cannot close the quotes it is placed in below or contain a ';', which the statement
            // split relies on.
            var rgx = new Regex("[^a-zA-Z0-9 _-]");
            dbName = rgx.Replace(dbName, "");

            // The existence check compares the already stripped name against the server's database
            // list.
            var databases = await _infoProvider.GetDatabaseNames(connectionInfo.Address, connectionInfo.Port,
                connectionInfo.Login, connectionInfo.Password, cancellationToken);
            // Other sessions on an existing database are terminated first, because DROP DATABASE
            // fails while anyone is connected. Terminate, drop and create are sent one after another:
            // the server refuses DROP DATABASE inside a batch of statements.
            if (databases.Contains(dbName))
                query =
                    "SELECT pg_terminate_backend(pg_stat_activity.pid) FROM pg_stat_activity" +
                    $" WHERE pg_stat_activity.datname = '{dbName}' AND pid<> pg_backend_pid();" +
                    $" DROP DATABASE IF EXISTS \"{dbName}\";" +
                    $" CREATE DATABASE \"{dbName}\";";
            else
                query = $"CREATE DATABASE \"{dbName}\";";

            await connection.OpenAsync(cancellationToken);
            // Splitting on ';' yields the three statements of the drop path, or one for a new
            // database. RemoveEmptyEntries removes the empty piece after the final ';'.
            foreach (var statement in query.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                using (var command = new NpgsqlCommand(statement, connection))
                {
                    await command.ExecuteNonQueryAsync(cancellationToken);
                }
            }
        }

        return dbName;
    }
}
