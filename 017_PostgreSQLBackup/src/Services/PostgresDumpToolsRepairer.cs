/*
 * Replaces the bundled pg_dump, pg_restore and psql, plus their DLLs, with copies from a
 * PostgreSQL installation found on the machine. ReinstallDumpTools picks a source install matched
 * to the target server's major version. It validates the source bin directory and every required
 * file before writing anything to the directory that holds the current pg_dump. Copying runs in
 * two phases: every file is first written as a .tmp sibling, then all destinations are probed for
 * locks and replaced one by one. Temporary files are deleted on every exit path, and locked
 * destinations are reported with a distinct in-use exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using CoreStructure.PostgreSQLBackup.Helpers;
using Helpers;
using NLog;

namespace PostgreSQLBackup.Services;

/// <summary>
/// <see cref="IPostgresDumpToolsRepairer"/> implementation. Overwrites the bundled
/// pg_dump/pg_restore/psql with the versions of a locally installed PostgreSQL instance.
/// </summary>
public class PostgresDumpToolsRepairer : IPostgresDumpToolsRepairer
{
    /// <summary>
    /// Temporary copies sit next to their destination, so File.Replace and File.Move stay within
    /// one volume.
    /// </summary>
    private const string TemporarySuffix = ".tmp";
    private const int CopyBufferSize = 80 * 1024;

    private const string DllSearchPattern = "*.dll";

    /// <summary>
    /// IsExcludedDll matches these against each file name as case-insensitive prefixes.
    /// </summary>
    private static readonly string[] ExcludedDllPrefixes = { "icu", "wxbase", "wxmsw" };

    /// <summary>
    /// TranslateOverwriteFailure compares an IOException's HResult with these two values, and a
    /// match becomes the in-use exception.
    /// </summary>
    private const int HResultSharingViolation = unchecked((int)0x80070020);
    private const int HResultLockViolation    = unchecked((int)0x80070021);

    private readonly IPostgresInstallLocator _installLocator;
    private readonly IPostgresPaths _postgresPaths;
    private readonly ILogger _logger;

    public PostgresDumpToolsRepairer(
        IPostgresInstallLocator installLocator,
        IPostgresPaths postgresPaths,
        ILogger logger)
    {
        _installLocator = installLocator;
        _postgresPaths = postgresPaths;
        _logger = logger;
    }

    public async Task ReinstallDumpTools(Version targetServerVersion, CancellationToken cancellationToken)
    {
        // Checked before searching for installs, so an already cancelled request does no work.
        cancellationToken.ThrowIfCancellationRequested();

        // A null version is logged as "unknown" and later makes SelectSource fall back to the
        // newest install.
        _logger.Info("{message} {targetVersion}", "Reinstalling PostgreSQL dump tools for target server version", targetServerVersion ?? (object)"unknown");

        var candidates = _installLocator.FindInstalls();
        var selectedInstall = SelectSource(candidates, targetServerVersion);

        // Source validation and destination lookup come before any directory is created or file
        // written, so a bad source leaves the tools directory untouched.
        var sourceBinPath = ValidateSourceDirectory(selectedInstall.BinPath);
        var destinationDirectory = ResolveDestinationDirectory();

        _logger.Info("{message} {binPath} {version}", "Selected PostgreSQL install as dump tools source", sourceBinPath, selectedInstall.Version);

        var sourceFiles = BuildSourceFileSet(sourceBinPath);

        FileUtils.CreateDirectoryIfNotExists(destinationDirectory);

        await CopyAllAsync(sourceFiles, destinationDirectory, cancellationToken);
    }

    // Prefer the oldest install whose major version is not below the target server's
    // major version. Fail when none exists rather than copying incompatible binaries.
    private PostgresInstall SelectSource(IReadOnlyList<PostgresInstall> candidates, Version targetServerVersion)
    {
        if (candidates == null || candidates.Count == 0)
        {
            _logger.Error("{message}", "No local PostgreSQL installation was found");
            throw new PostgresLocalInstallNotFoundException("No local PostgreSQL installation was found.");
        }

        // Without a version there is nothing to match compatibility against; fall back to
        // the newest known install as a best-effort.
        if (targetServerVersion == null)
        {
            // Installs without a version are ignored here too. The newest is chosen by full
            // Version comparison, so 16.2 beats 16.1.
            var bestEffortInstall = candidates
                .Where(install => install.Version != null)
                .OrderByDescending(install => install.Version)
                .FirstOrDefault();

            if (bestEffortInstall == null)
            {
                _logger.Error("{message}", "No local PostgreSQL installation reports a version");
                throw new PostgresLocalInstallNotFoundException("No local PostgreSQL installation reports a version.");
            }

            _logger.Warn("{message} {selectedVersion}", "Target server version is unknown; selected the newest local PostgreSQL install as a best-effort fallback", bestEffortInstall.Version);
            return bestEffortInstall;
        }

        // Example: for target 15.4 with installs 14.9, 16.1 and 17.0, the filter keeps 16.1 and
        // 17.0 and the ordering picks 16.1. Only the major number is filtered on, while the
        // ordering compares full versions.
        var compatibleInstall = candidates
            .Where(install => install.Version != null && install.Version.Major >= targetServerVersion.Major)
            .OrderBy(install => install.Version)
            .FirstOrDefault();

        if (compatibleInstall == null)
        {
            _logger.Error("{message} {targetMajor}", "No compatible local PostgreSQL dump tools were found", targetServerVersion.Major);
            throw new PostgresCompatibleDumpToolsNotFoundException(
                $"No local PostgreSQL install has dump tools compatible with server major version {targetServerVersion.Major}.");
        }

        return compatibleInstall;
    }

    private string ValidateSourceDirectory(string binPath)
    {
        if (string.IsNullOrWhiteSpace(binPath))
            throw new PostgresDumpToolsCopyException("The selected PostgreSQL install has no bin directory.");

        // GetFullPath resolves a relative bin path against the process's current directory before
        // the existence check.
        var fullSourcePath = Path.GetFullPath(binPath);
        if (!Directory.Exists(fullSourcePath))
            throw new PostgresDumpToolsCopyException("The PostgreSQL bin directory '" + fullSourcePath + "' does not exist.");

        return fullSourcePath;
    }

    private string ResolveDestinationDirectory()
    {
        // The PostgreSQL tools are copied into the directory that currently holds the bundled
        // executables, determined from the resolved pg_dump path.
        var destinationDirectory = Path.GetDirectoryName(_postgresPaths.PgDumpPath);
        // Path.GetDirectoryName gives an empty string for a bare file name and null for a root
        // path, and both are rejected here.
        if (string.IsNullOrWhiteSpace(destinationDirectory))
            throw new PostgresDumpToolsCopyException("Could not resolve the PostgreSQL tools destination directory.");

        return Path.GetFullPath(destinationDirectory);
    }

    // Build the full source-file set up front so all per-file source validation happens
    // before any destination file is touched. Required executables come first, then every
    // DLL (excluded ICU/wxWidgets DLLs filtered out).
    private IReadOnlyList<string> BuildSourceFileSet(string sourceBinPath)
    {
        var sourceFiles = new List<string>();

        foreach (var executableName in GetExecutableNames())
        {
            var executablePath = Path.Combine(sourceBinPath, executableName);
            // A missing executable fails the whole repair before anything is copied.
            if (!File.Exists(executablePath))
                throw new PostgresDumpToolsCopyException("Required tool '" + executableName + "' was not found in '" + sourceBinPath + "'.");

            sourceFiles.Add(executablePath);
        }

        // Only the top level of the bin directory is searched, so DLLs in subfolders are not
        // copied.
        var dllPaths = Directory.GetFiles(sourceBinPath, DllSearchPattern).Where(dllPath => !IsExcludedDll(dllPath));
        sourceFiles.AddRange(dllPaths);

        return sourceFiles;
    }

    private static bool IsExcludedDll(string dllPath)
    {
        var fileName = Path.GetFileName(dllPath);
        return ExcludedDllPrefixes.Any(prefix => fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
    }

    private IEnumerable<string> GetExecutableNames()
    {
        // Names come from the bundled tool paths, so the source directory must hold executables
        // with exactly the same file names.
        yield return Path.GetFileName(_postgresPaths.PgDumpPath);
        yield return Path.GetFileName(_postgresPaths.PgRestorePath);
        yield return Path.GetFileName(_postgresPaths.PSQLPath);
    }

    private async Task CopyAllAsync(
        IReadOnlyList<string> sourceFiles,
        string destinationDirectory,
        CancellationToken cancellationToken)
    {
        // Holds only the temporary files whose copy finished; both the overwrite phase and the
        // cleanup walk this list.
        var copiedPairs = new List<(string TempPath, string DestinationPath)>();

        try
        {
            // Phase 1: write every file as a ".tmp" sibling. No bundled tool is touched here.
            foreach (var sourcePath in sourceFiles)
            {
                // Cancellation is checked between files, and CopyToAsync honours it within a file.
                // It propagates as OperationCanceledException, which the I/O filter below does not
                // catch, and the finally still cleans up.
                cancellationToken.ThrowIfCancellationRequested();

                var fileName = Path.GetFileName(sourcePath);
                var destinationFilePath = BuildValidatedDestinationPath(destinationDirectory, fileName);
                var tempFilePath = destinationFilePath + TemporarySuffix;

                try
                {
                    await CopyFileAsync(sourcePath, tempFilePath, cancellationToken);
                    copiedPairs.Add((tempFilePath, destinationFilePath));
                }
                catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
                {
                    _logger.Error(exception, "{message}", "Failed to copy PostgreSQL dump tools");
                    // Only I/O and access errors are rewrapped as copy exceptions; any other
                    // exception propagates unchanged.
                    throw new PostgresDumpToolsCopyException(exception.Message, exception);
                }
            }

            // Phase 2: overwrite all destinations, aborting on any locked file.
            OverwriteDestinations(copiedPairs);
        }
        finally
        {
            // After a successful Replace or Move the temporary path no longer exists, so this only
            // removes files left behind by a failure or cancellation.
            DeleteTemporaryFiles(copiedPairs);
        }
    }

    private string BuildValidatedDestinationPath(string destinationDirectory, string fileName)
    {
        // GetFullPath collapses segments such as "..", so a file name resolving outside
        // destinationDirectory fails the prefix check below.
        var destinationFilePath = Path.GetFullPath(Path.Combine(destinationDirectory, fileName));
        // The trailing separator stops a sibling such as C:\tools2\x.dll from passing the prefix
        // check for C:\tools.
        var safeDestinationDirectory = EnsureTrailingSeparator(destinationDirectory);

        if (!destinationFilePath.StartsWith(safeDestinationDirectory, StringComparison.OrdinalIgnoreCase))
            throw new PostgresDumpToolsCopyException("Refusing to write '" + destinationFilePath + "' outside the tools directory '" + destinationDirectory + "'.");

        return destinationFilePath;
    }

    private static string EnsureTrailingSeparator(string directory) =>
        directory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

    private void OverwriteDestinations(IReadOnlyList<(string TempPath, string DestinationPath)> copiedPairs)
    {
        // Locks are probed before the first replacement. A file that becomes locked after its
        // probe still fails inside the loop, and destinations replaced before it stay replaced.
        EnsureDestinationsAreNotLocked(copiedPairs);

        // File.Replace is called with a null backup name, so no copy of the replaced file is kept.
        foreach (var (tempFilePath, destinationFilePath) in copiedPairs)
        {
            try
            {
                // File.Move on .NET Standard 2.0 cannot overwrite, so an existing file is
                // swapped in place with File.Replace instead.
                if (File.Exists(destinationFilePath))
                    File.Replace(tempFilePath, destinationFilePath, null);
                else
                    File.Move(tempFilePath, destinationFilePath);
            }
            catch (IOException ioException)
            {
                // Converted so that a sharing or lock violation on one file surfaces as the in-use
                // exception and stops the remaining replacements.
                throw TranslateOverwriteFailure(ioException);
            }
        }
    }

    // Probe every destination before overwriting any of them, so locked files are caught
    // up front instead of after partial overwrites.
    private void EnsureDestinationsAreNotLocked(IReadOnlyList<(string TempPath, string DestinationPath)> copiedPairs)
    {
        foreach (var (_, destinationFilePath) in copiedPairs)
        {
            if (!File.Exists(destinationFilePath))
                continue;

            try
            {
                // Opening for write with FileMode.Open and FileShare.None fails while another
                // handle, such as a running tool, holds the file. It neither truncates nor changes
                // the file.
                using (new FileStream(destinationFilePath, FileMode.Open, FileAccess.Write, FileShare.None))
                {
                }
            }
            catch (IOException ioException)
            {
                throw TranslateOverwriteFailure(ioException);
            }
        }
    }

    // Map an overwrite IOException to a lock-specific exception when the failure is caused
    // by another process holding a destination file (sharing/lock violation), otherwise
    // to a generic copy error.
    private Exception TranslateOverwriteFailure(IOException ioException)
    {
        _logger.Error(ioException, "{message}", "Failed to overwrite PostgreSQL dump tools");

        // Any other IOException becomes a generic copy exception that keeps the original as its
        // inner exception.
        if (ioException.HResult == HResultSharingViolation || ioException.HResult == HResultLockViolation)
            return new PostgresDumpToolsInUseException(ioException.Message);

        return new PostgresDumpToolsCopyException(ioException.Message, ioException);
    }

    private static async Task CopyFileAsync(string sourcePath, string destinationPath, CancellationToken cancellationToken)
    {
        // FileMode.Create truncates a temporary file left from an earlier run, and useAsync
        // enables asynchronous I/O for CopyToAsync.
        using (var sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read, CopyBufferSize, useAsync: true))
        using (var destinationStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None, CopyBufferSize, useAsync: true))
        {
            await sourceStream.CopyToAsync(destinationStream, CopyBufferSize, cancellationToken);
        }
    }

    private void DeleteTemporaryFiles(IEnumerable<(string TempPath, string DestinationPath)> copiedPairs)
    {
        foreach (var (tempFilePath, _) in copiedPairs)
        {
            try
            {
                if (File.Exists(tempFilePath))
                    File.Delete(tempFilePath);
            }
            catch (Exception exception)
            {
                // Cleanup failures are only logged, so they never replace the exception that
                // triggered the finally block.
                _logger.Warn(exception, "{message} {path}", "Could not delete temporary dump-tool file", tempFilePath);
            }
        }
    }
}
