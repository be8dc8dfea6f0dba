/*
 * Finds local PostgreSQL server installs on Windows and the pg_dump version of each. FindInstalls
 * reads the registry first, through the 64-bit and then the 32-bit view, and scans Program Files
 * roots only when the registry gives nothing. Every candidate bin directory goes through
 * TryCreateInstall. The path must be rooted, free of '..' segments and existing, and must hold
 * pg_dump.exe. Its version comes from running pg_dump --version, falling back to a registry value
 * or the directory name. Candidates without a readable version are dropped, read and scan failures
 * are logged as warnings, and results are merged by bin path, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CoreStructure.PostgreSQLBackup.Helpers;
using Microsoft.Win32;
using NLog;

namespace PostgreSQLBackup.Helpers
{
    /// <summary>
    /// Windows discovery of PostgreSQL server installs via the Windows registry location
    /// (SOFTWARE\PostgreSQL\Installations) and an auxiliary Program Files filesystem scan,
    /// both probing the runtime-resolved pg_dump.exe version rather than (only) trusting
    /// the install directory name.
    /// </summary>
    public class WindowsPostgresInstallLocator : IPostgresInstallLocator
    {
        private const string InstallationsSubKey = @"SOFTWARE\PostgreSQL\Installations";
        private const string BaseDirectoryValueName = "Base Directory";
        private const string VersionValueName = "Version";
        private const string PostgresRootDirectoryPattern = "PostgreSQL*";
        private const string BinDirectoryName = "bin";
        private const string PgDumpExecutableName = "pg_dump.exe";
        private const string VersionArgument = "--version";
        /// <summary>
        /// Takes the first run of dot-separated digits, so "pg_dump (PostgreSQL) 16.2" yields
        /// "16.2" and a directory named "16" yields "16".
        /// </summary>
        private const string VersionNumberPattern = @"\d+(\.\d+)*";
        // pg_dump --version must exit promptly; bounded so a hung process can never stall
        // install discovery on a host with a broken PostgreSQL copy.
        private const int VersionProbeTimeoutMs = 5000;

        private readonly ILogger _logger;

        public WindowsPostgresInstallLocator(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Registry results win outright: one registry install is enough to skip the Program Files
        /// scan, and an empty list comes back when both sources find nothing.
        /// </summary>
        public IReadOnlyList<PostgresInstall> FindInstalls()
        {
            var fromRegistry = FindInstallsFromRegistry();
            if (fromRegistry.Count > 0)
            {
                return fromRegistry;
            }
            return FindInstallsFromProgramFiles();
        }

        private List<PostgresInstall> FindInstallsFromRegistry()
        {
            // Keyed by bin path so an install seen through both registry views collapses to one entry.
            var installsByBinPath = new Dictionary<string, PostgresInstall>(StringComparer.OrdinalIgnoreCase);
            // Both views write into one dictionary, so when both list the same bin path the 32-bit
            // view's entry replaces the 64-bit one.
            CollectRegistryInstalls(RegistryView.Registry64, installsByBinPath);
            CollectRegistryInstalls(RegistryView.Registry32, installsByBinPath);
            return new List<PostgresInstall>(installsByBinPath.Values);
        }

        /// <summary>
        /// The catch covers the whole view: a failure part-way leaves installs already added in
        /// place, skips the rest of this view, and lets the caller go on to the other view.
        /// </summary>
        private void CollectRegistryInstalls(RegistryView view, IDictionary<string, PostgresInstall> installsByBinPath)
        {
            try
            {
                using (var localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (var installationsKey = localMachineKey.OpenSubKey(InstallationsSubKey))
                {
                    if (installationsKey == null)
                    {
                        return;
                    }
                    // Each subkey name is treated as one install id; its values, not its name,
                    // supply the directory and version.
                    foreach (var installId in installationsKey.GetSubKeyNames())
                    {
                        AddRegistryInstall(installationsKey, installId, installsByBinPath);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Warn("{message} {view} {error}", "Failed reading PostgreSQL registry installations", view, ex.Message);
            }
        }

        private void AddRegistryInstall(RegistryKey installationsKey, string installId, IDictionary<string, PostgresInstall> installsByBinPath)
        {
            using (var installKey = installationsKey.OpenSubKey(installId))
            {
                if (installKey == null)
                {
                    return;
                }
                // The as cast gives null for a value of any non-string registry type, which then
                // counts as missing.
                var baseDirectory = installKey.GetValue(BaseDirectoryValueName) as string;
                if (string.IsNullOrWhiteSpace(baseDirectory))
                {
                    return;
                }
                // E.g. a Base Directory of C:\Program Files\PostgreSQL\16 gives C:\Program
                // Files\PostgreSQL\16\bin.
                var binPath = Path.Combine(baseDirectory, BinDirectoryName);
                var registryVersion = installKey.GetValue(VersionValueName) as string;

                // Never outranks the runtime probe inside TryCreateInstall; it is only the
                // fallback when pg_dump.exe is present but its version can't be read off it.
                var install = TryCreateInstall(binPath, registryVersion);
                if (install != null)
                {
                    installsByBinPath[install.BinPath] = install;
                }
            }
        }

        /// <summary>
        /// Used only when the registry yields no installs.
        /// </summary>
        private List<PostgresInstall> FindInstallsFromProgramFiles()
        {
            // Keyed by bin path: the x64/x86 Program Files variants of the same root
            // would otherwise yield two equal entries.
            var installsByBinPath = new Dictionary<string, PostgresInstall>(StringComparer.OrdinalIgnoreCase);
            ScanProgramFilesRoot(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), installsByBinPath);
            ScanProgramFilesRoot(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), installsByBinPath);
            return new List<PostgresInstall>(installsByBinPath.Values);
        }

        private void ScanProgramFilesRoot(string programFilesRoot, IDictionary<string, PostgresInstall> installsByBinPath)
        {
            // GetFolderPath returns an empty string for a folder the system doesn't define, so
            // that case returns here instead of reaching GetDirectories.
            if (string.IsNullOrWhiteSpace(programFilesRoot) || !Directory.Exists(programFilesRoot))
            {
                return;
            }
            // One try wraps the whole loop, so an error in any PostgreSQL* root, including its
            // subdirectory scan, ends the scan of the remaining roots under this Program Files
            // folder; installs found so far stay.
            try
            {
                foreach (var postgresRoot in Directory.GetDirectories(programFilesRoot, PostgresRootDirectoryPattern))
                {
                    // Some installs ship bin straight under the PostgreSQL* root (no version
                    // subdirectory); probe that the same as versioned roots.
                    AddFilesystemInstall(postgresRoot, installsByBinPath);
                    ScanVersionSubdirectories(postgresRoot, installsByBinPath);
                }
            }
            catch (Exception ex)
            {
                _logger.Warn("{message} {root} {error}", "Failed scanning Program Files for PostgreSQL installs", programFilesRoot, ex.Message);
            }
        }

        /// <summary>
        /// Looks one level deep only: C:\Program Files\PostgreSQL\16 is probed as C:\Program
        /// Files\PostgreSQL\16\bin, and deeper folders are not visited.
        /// </summary>
        private void ScanVersionSubdirectories(string postgresRoot, IDictionary<string, PostgresInstall> installsByBinPath)
        {
            foreach (var subDirectory in Directory.GetDirectories(postgresRoot))
            {
                AddFilesystemInstall(subDirectory, installsByBinPath);
            }
        }

        private void AddFilesystemInstall(string installDirectory, IDictionary<string, PostgresInstall> installsByBinPath)
        {
            var binPath = Path.Combine(installDirectory, BinDirectoryName);
            // Directory name is only the fallback hint when pg_dump can't report a version.
            var directoryNameVersion = new DirectoryInfo(installDirectory).Name;
            var install = TryCreateInstall(binPath, directoryNameVersion);
            if (install != null)
            {
                installsByBinPath[install.BinPath] = install;
            }
        }

        /// <summary>
        /// Checks run cheapest first: path rules, then pg_dump.exe existence, and only then the
        /// process probe; any failed step returns null and the caller adds nothing.
        /// </summary>
        private PostgresInstall TryCreateInstall(string binPath, string versionHint)
        {
            if (!IsValidBinPath(binPath))
            {
                return null;
            }
            var pgDumpPath = Path.Combine(binPath, PgDumpExecutableName);
            if (!File.Exists(pgDumpPath))
            {
                return null;
            }
            var version = ResolveVersion(pgDumpPath, versionHint);
            if (version == null)
            {
                _logger.Warn("{message} {path}", "Skipping PostgreSQL install with unreadable version", binPath);
                return null;
            }
            return new PostgresInstall { BinPath = binPath, Version = version };
        }

        /// <summary>
        /// A null or blank path, a relative path such as bin, a path with a .. segment, or a
        /// missing directory each returns false.
        /// </summary>
        internal bool IsValidBinPath(string binPath)
        {
            if (string.IsNullOrWhiteSpace(binPath))
            {
                return false;
            }
            if (!Path.IsPathRooted(binPath))
            {
                return false;
            }
            if (HasTraversalSegment(binPath))
            {
                return false;
            }
            return Directory.Exists(binPath);
        }

        // Rejects ".." as a complete path segment only — names like "a..b"
        // legitimately contain ".." inside a segment and must not be rejected.
        internal bool HasTraversalSegment(string path)
        {
            // E.g. C:\pg\..\bin splits into C:, pg, .., bin and returns true, while C:\a..b\bin
            // keeps a..b whole and returns false.
            return path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Any(segment => segment == "..");
        }

        /// <summary>
        /// The probed version always wins; the hint is parsed only when the probe returns null,
        /// through timeout, exception or unparsable output.
        /// </summary>
        private System.Version ResolveVersion(string pgDumpPath, string versionHint)
        {
            var probedVersion = TryReadVersionFromBinary(pgDumpPath);
            if (probedVersion != null)
            {
                return probedVersion;
            }
            return TryParseVersion(versionHint);
        }

        private System.Version TryReadVersionFromBinary(string pgDumpPath)
        {
            try
            {
                using (var process = new Process())
                {
                    // Lines arrive on the output-reading thread through the handler below and are
                    // read back only after the process has exited.
                    var standardOutputBuilder = new StringBuilder();
                    process.StartInfo.FileName = pgDumpPath;
                    process.StartInfo.Arguments = VersionArgument;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // UseShellExecute stays false: redirected-output reads (BeginOutputReadLine)
                    // require it, and the CreateNoWindow/WindowStyle values above would be silently
                    // ignored under a UseShellExecute = true shell execute.
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.OutputDataReceived += (sender, eventArgs) =>
                    {
                        // Data is null on the end-of-stream notification, which carries no line.
                        if (eventArgs.Data != null)
                        {
                            standardOutputBuilder.AppendLine(eventArgs.Data);
                        }
                    };
                    process.Start();
                    // Asynchronous reading must start after Start and before the wait, so the
                    // output pipe is drained while pg_dump runs.
                    process.BeginOutputReadLine();
                    // False after 5000 ms means pg_dump is still running; the process is killed
                    // and the hint path is used.
                    if (!process.WaitForExit(VersionProbeTimeoutMs))
                    {
                        KillTimedOutProcess(process, pgDumpPath);
                        return null;
                    }
                    // The parameterless wait after a successful timed wait also waits for the
                    // redirected output to be fully delivered, so the builder holds every line
                    // before parsing.
                    process.WaitForExit();
                    return TryParseVersion(standardOutputBuilder.ToString());
                }
            }
            catch (Exception ex)
            {
                // Probe failure is non-fatal: the install is still usable through the
                // registry/directory-name version, just without the probed cross-check.
                _logger.Warn("{message} {path} {error}", "Failed probing pg_dump version, falling back to directory name", pgDumpPath, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A failed Kill, e.g. because the process already exited, is logged, and the method still
        /// waits, without a limit, for the process to end.
        /// </summary>
        private void KillTimedOutProcess(Process process, string pgDumpPath)
        {
            try
            {
                process.Kill();
            }
            catch (Exception killEx)
            {
                _logger.Warn("{message} {path} {error}", "Failed killing timed-out pg_dump version probe", pgDumpPath, killEx.Message);
            }
            process.WaitForExit();
        }

        /// <summary>
        /// Returns null instead of throwing for blank text, text without digits, or a number
        /// System.Version rejects.
        /// </summary>
        private System.Version TryParseVersion(string versionText)
        {
            if (string.IsNullOrWhiteSpace(versionText))
            {
                return null;
            }
            var match = Regex.Match(versionText, VersionNumberPattern);
            if (!match.Success)
            {
                return null;
            }
            // "16" has no minor component; System.Version requires at least major.minor.
            var versionString = match.Value.Contains(".") ? match.Value : match.Value + ".0";
            // System.Version rejects more than four components or a component above int.MaxValue,
            // e.g. "1.2.3.4.5" or "3000000000.1"; both end as null here.
            try
            {
                return new System.Version(versionString);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
