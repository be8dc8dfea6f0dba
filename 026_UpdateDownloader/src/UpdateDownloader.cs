/*
 * Downloads an offered update into the installation root and prepares it. A zip is extracted over
 * the root and recorded as NewVersionInfo in version.config; an installer runs only after
 * Authenticode and pin checks and a FixerState hash comparison. DownloadAndPrepareUpdate drives
 * these steps under a static lock, raising UpdateDownloading before the transfer and
 * UpdateDownloaded at the end. A later SwitchOnNewVersion points the Windows service at the new
 * version folder through sc.exe, then records the version in the registry and in the config.
 */
using Ionic.Zip;
using System.Net;
using System.Net.Http;
using Versions;
using System;
using System.Threading;

using UpdateDownloader.RegistryManagement;
using System.Linq;
using System.IO;
using ProcessStarter;
using NLog;
using UpdateDownloader.Verification;
using CancellationTokenHelper;
using System.IO.Compression;

namespace UpdateDownloader
{
    public class UpdateDownloader
    {
        /// <summary>
        /// The lock is static, so calls from any instance, such as the hourly loop and an on-demand
        /// check, run one at a time.
        /// </summary>
        private static readonly object LockObj = new object();

        private string RootPath { get; }
        private readonly string _windowsServiceName;

        // Cap on how long the Fixer gets to finish before the agent finishes its own shutdown.
        private const int InstallerWaitTimeoutMs = 600_000;

        private readonly IRegistryUpdater _registryUpdater;
        private readonly ILogger _logger;
        /// <summary>
        /// DownloadFile is synchronous, so the lock stays held for the whole transfer.
        /// </summary>
        private readonly WebClient _webClient;
        private readonly ProcessManager _processManager;
        private readonly IInstallerVerifier _installerVerifier;
        private readonly FixerState _fixerState;

        public event EventHandler<EventArgument> UpdateDownloaded;
        public event EventHandler UpdateDownloading;

        /// <summary>
        /// RootPath is derived the same way as in UpdateChecker, so both classes resolve the same
        /// folder when run from the same binaries.
        /// </summary>
        public UpdateDownloader(IRegistryUpdater registryUpdater, string windowsServiceName, ILogger logger, string expectedInstallerThumbprint = null)
        {
            _windowsServiceName = windowsServiceName;
            _webClient = new WebClient();
            RootPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\"));
            _registryUpdater = registryUpdater;
            _processManager = new ProcessManager(logger);
            // A blank or missing thumbprint falls back to the built-in pin, so the verifier is
            // always given a value.
            var thumbprint = string.IsNullOrWhiteSpace(expectedInstallerThumbprint)
                ? "9476686976D80B28054077B68F510537F6267797"
                : expectedInstallerThumbprint;
            _installerVerifier = new AuthenticodeVerifier(thumbprint, logger);
            _fixerState = new FixerState(RootPath, logger);
            _logger = logger;
        }

        private string GetFileName(bool isInstallerRequired)
        {
            return isInstallerRequired ? "Update.exe" : "Update.zip";
        }

        public void DownloadAndPrepareUpdate(CheckUpdateResponse checkUpdate, CancellationToken token, bool autoUpdate = true)
        {
            lock (LockObj)
            {
                // Old version folders are removed first, even if the update is later cancelled or
                // fails.
                CleanUpOldVersions();

                // Each checkpoint sits between steps; throwing here skips the rest, including the
                // UpdateDownloaded event, and releases the lock.
                token.ThrowIfCancellationRequested();

                DownloadUpdate(checkUpdate);

                token.ThrowIfCancellationRequested();
                
                // Stays 0 for zip updates; ExecuteInstallerIfVerified also returns 0 whenever it
                // gets no real exit code.
                int installerExitCode = 0;
                if (!checkUpdate.Update.IsInstaller)
                {
                    ExtractAndMoveFiles(checkUpdate);
                }
                else
                {
                    installerExitCode = ExecuteInstallerIfVerified(checkUpdate);
                }

                token.ThrowIfCancellationRequested();

                // downloadedNow is always true here, including when ShouldSkipDownload skipped the
                // transfer.
                OnUpdateDownloaded(checkUpdate.Update.IsInstaller, checkUpdate.Update.Deferred, true, checkUpdate.IsSupported, installerExitCode, token);
            }
        }

        /// <summary>
        /// The Fixer only runs when (1) it carries a valid Authenticode signature from the pinned certificate AND
        /// (2) its hash differs from the last executed one. Otherwise the file is not executed.
        /// </summary>
        private int ExecuteInstallerIfVerified(CheckUpdateResponse checkUpdate)
        {
            // RootPath keeps the trailing separator from ..\..\, so this Combine and the plain
            // concatenation in DownloadUpdate name the same file.
            var installerPath = Path.Combine(RootPath, GetFileName(true));

            if (!File.Exists(installerPath))
            {
                _logger.Error("{message} {path}", "Installer file not found - aborting execution", installerPath);
                return 0;
            }

            // Verification comes before hashing, so a file that fails it is deleted and never
            // recorded in FixerState.
            if (!_installerVerifier.IsTrustedAndPinned(installerPath))
            {
                _logger.Error("{message} {version} {path}", "Installer signature verification FAILED - not executing", checkUpdate.Update.Version, installerPath);
                TryDeleteFile(installerPath);
                return 0;
            }

            _logger.Info("{message} {version} {path}", "Installer signature verified - executing and waiting", checkUpdate.Update.Version, installerPath);

            // If the hash cannot be computed, it is null: the same-hash test is skipped and
            // nothing is saved, so the installer runs on every pass.
            var installerHash = TryComputeHash(installerPath);
            // Run the Fixer only once per distinct hash (persistent between agent restarts).
            if (installerHash != null &&
                string.Equals(installerHash, _fixerState.ReadLastHash(), StringComparison.OrdinalIgnoreCase))
            {
                _logger.Info("{message} {version}", "Fixer unchanged (same hash) - skipping execution", checkUpdate.Update.Version);
                TryDeleteFile(installerPath);
                return 0;
            }
            try
            {
                // Waits up to InstallerWaitTimeoutMs, which is 600,000 ms or 10 minutes; an empty
                // result is handled below as a timeout.
                var exitCode = _processManager.StartProcessAndWait(installerPath, InstallerWaitTimeoutMs);
                if (exitCode.HasValue)
                {
                    _logger.Info("{message} {version} {exitCode}", "Installer finished", checkUpdate.Update.Version, exitCode.Value);
                    // The hash is saved whatever the exit code, so a Fixer that exited with an
                    // error is not run again until its content changes.
                    if (installerHash != null)
                        _fixerState.SaveHash(installerHash);

                    TryDeleteFile(installerPath);
                    return exitCode.Value;
                }

                // Timeout exceeded (very long install) - leave the installer in place.
                _logger.Warn("{message} {path}", "Installer still running after timeout - leaving file in place", installerPath);
                // No hash is saved on timeout, so the same file counts as new and runs again on
                // the next pass.
                return 0;
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {path} {exception}", "Error while running installer", installerPath, ex);
                // Every path that gets no exit code returns 0, so a subscriber sees the same value
                // as for a clean exit.
                return 0;
            }
        }

        private string TryComputeHash(string path)
        {
            try { return FixerState.ComputeHash(path); }
            catch (Exception ex)
            {
                _logger.Error("{message} {path} {exception}", "Could not compute Fixer hash", path, ex);
                return null;
            }
        }

        private void TryDeleteFile(string path)
        {
            try { File.Delete(path); }
            catch (Exception ex) { _logger.Warn("{message} {path} {exception}", "Could not delete unverified installer", path, ex); }
        }

        /// <summary>
        /// VersionFinder picks the old folders relative to the current ApplicationVersion; a folder
        /// that cannot be deleted is logged and left for a later pass.
        /// </summary>
        private void CleanUpOldVersions()
        {
            var versionConfig = GetVersionConfig();

            var oldVersionPaths = VersionFinder.FindOldVersionPathsInFolder(RootPath, versionConfig.ApplicationVersion);
            foreach (var path in oldVersionPaths)
            {
                _logger.Info("{message} {version}", "Found old version files. Trying to remove", path);
                try
                {
                    Directory.Delete(path, true);
                }
                catch (Exception ex)
                {
                    _logger.Error("{message} {version} {exception}", "Error while trying to remove old version files", path, ex);
                }
            }
        }

        private VersionConfig GetVersionConfig() => VersionConfig.GetConfig(RootPath);

        private void DownloadUpdate(CheckUpdateResponse checkUpdate)
        {
            // The config is reread from disk rather than cached, so it reflects whatever
            // SaveNewVersionInConfig or a version switch last wrote.
            var config = GetVersionConfig();
            if (ShouldSkipDownload(checkUpdate, config)) return;

            _logger.Info("{message} {version}", "Trying to download new version", checkUpdate.Update.Version);

            try
            {
                var fileName = GetFileName(checkUpdate.Update.IsInstaller);
                //Delete file with the same name if it exists
                if (checkUpdate.Update.IsInstaller)
                    File.Delete(Path.Combine(RootPath, fileName));
                
                OnUpdateDownloading();
                // Only the first URL is used; an empty list throws, and that error is logged and
                // rethrown out of DownloadAndPrepareUpdate, leaving the lock.
                _webClient.DownloadFile(checkUpdate.Update.Files.First(), RootPath + fileName);
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {version} {exception}", "Error while trying to download new version", checkUpdate.Update.Version, ex);
                throw;
            }
        }

        /// <summary>
        /// True when version.config already stages the offered version: a staged 2.1.0 with an
        /// offer of 2.1.0 skips, while an offer of 2.2.0 downloads. In this class only the zip path
        /// writes that entry, so installers are not skipped this way.
        /// </summary>
        private static bool ShouldSkipDownload(CheckUpdateResponse checkUpdate, VersionConfig config)
            => config.NewVersionInfo != null &&
               config.NewVersionInfo.NewVersionNumber == checkUpdate.Update.Version;

        private void ExtractAndMoveFiles(CheckUpdateResponse checkUpdate)
        {
            var config = GetVersionConfig();
            // This is the same test as in DownloadUpdate, so a skipped download also skips
            // extraction.
            if (ShouldSkipDownload(checkUpdate, config)) return;

            _logger.Info("{message} {version}", "Trying to extract new version", checkUpdate.Update.Version);
            var zipFilePath = Path.Combine(RootPath, GetFileName(false));

            try
            {
                // The zip is deleted and the version recorded only after extraction succeeds; a
                // failure is logged and not rethrown, so UpdateDownloaded is still raised.
                ExtractZip(zipFilePath);
                File.Delete(zipFilePath);
                SaveNewVersionInConfig(checkUpdate);
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {version} {exception}", "Error while trying to extract new version", checkUpdate.Update.Version, ex);
            }
        }

        private void ExtractZip(string zipFilePath)
        {
            try
            {
                // Any exception, including a rejected entry path, triggers the DotNetZip retry
                // over whatever the first attempt already wrote; an exception from the fallback
                // propagates to the caller.
                ExtractWithSystemCompression(zipFilePath);
            }
            catch (Exception ex)
            {
                _logger.Warn("{message} {exception}", "System.IO.Compression extraction failed, falling back to DotNetZip", ex);
                ExtractWithDotNetZip(zipFilePath);
            }
        }

        /// <summary>
        /// Extracts the zip manually into the root folder, overwriting existing files.
        /// </summary>
        private void ExtractWithSystemCompression(string zipFilePath)
        {
            using (var archive = System.IO.Compression.ZipFile.OpenRead(zipFilePath))
            {
                foreach (var file in archive.Entries)
                {
                    // Entries are checked one at a time, so entries before a rejected one are
                    // already on disk.
                    var outputPath = Path.GetFullPath(Path.Combine(RootPath, file.FullName));
                    EnsureInsideRoot(outputPath, file.FullName);
                    // Directory entries have an empty Name and a FullName ending in a slash.
                    if (file.Name == string.Empty) //Directory
                    {
                        Directory.CreateDirectory(outputPath);
                        continue;
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(outputPath)); //Create directory if not exist
                    file.ExtractToFile(outputPath, overwrite: true);
                }
            }
        }

        private void ExtractWithDotNetZip(string zipFilePath)
        {
            using (Ionic.Zip.ZipFile archive = Ionic.Zip.ZipFile.Read(zipFilePath))
            {
                foreach (ZipEntry file in archive)
                {
                    // Each entry is checked before Extract writes it under RootPath using the
                    // entry's own name.
                    EnsureInsideRoot(Path.GetFullPath(Path.Combine(RootPath, file.FileName)), file.FileName);
                    file.Extract(RootPath, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Accepts a path inside the root or the root itself, ignoring case. With root C:\App\,
        /// entry v2/a.dll resolves to C:\App\v2\a.dll and passes, while ../x.dll resolves to
        /// C:\x.dll and throws InvalidDataException.
        /// </summary>
        private void EnsureInsideRoot(string fullPath, string entryName)
        {
            var root = Path.GetFullPath(RootPath);
            // The trailing separator stops a sibling such as C:\App2 from matching the prefix
            // C:\App.
            var rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            var rootWithoutSeparator = rootWithSeparator.TrimEnd(Path.DirectorySeparatorChar);

            if (!fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(fullPath.TrimEnd(Path.DirectorySeparatorChar), rootWithoutSeparator, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException($"Archive entry '{entryName}' points outside the installation folder");
            }
        }

        private void SaveNewVersionInConfig(CheckUpdateResponse checkUpdate)
        {
            var config = GetVersionConfig();

            // Creates the section on first staging and otherwise overwrites both fields.
            if (config.NewVersionInfo == null)
                config.NewVersionInfo = new NewVersionInfo();

            config.NewVersionInfo.NewVersionNumber = checkUpdate.Update.Version;
            config.NewVersionInfo.IsInstallerRequired = checkUpdate.Update.IsInstaller;

            var configPath = $"{RootPath}version.config";
            _logger.Info("{message} {newVersion} {configPath}", "Switching NewVersionInfo in config", config.NewVersionInfo.NewVersionNumber, configPath);
            config.Save(configPath);
        }

        /// <summary>
        /// Raised inside the lock, so handlers run while any other DownloadAndPrepareUpdate call
        /// waits.
        /// </summary>
        protected virtual void OnUpdateDownloaded(bool isInstaller, bool deferred, bool downloadedNow, bool isSupported, int installerExitCode, CancellationToken token) => UpdateDownloaded?.Invoke(this, new EventArgument(isInstaller, deferred, downloadedNow, isSupported, installerExitCode, token));

        public void SwitchOnNewVersion(string newVersion)
        {
            // The service is repointed before the registry and config change, so
            // ApplicationVersion moves only after sc.exe has been started.
            ChangeServiceLocation(newVersion);
            UpdateVersion(newVersion);
        }

        private void ChangeServiceLocation(string newVersion)
        {
            var serviceExePath = Path.Combine(RootPath, newVersion, "Agent", "IBARDService.exe");
            _logger.Info("{message} {path} {version}", "Switching service version folder", serviceExePath, newVersion);

            // A double quote in the path or the service name would end the quoted binPath early,
            // so either one skips the service change; SwitchOnNewVersion still updates the
            // registry and the config.
            if (serviceExePath.Contains("\"") || (_windowsServiceName ?? string.Empty).Contains("\""))
            {
                _logger.Error("{message} {path}", "Invalid characters in service name or path - not switching service location", serviceExePath);
                return;
            }

            // sc.exe needs the space after binPath=; service Agent and version 2.1.0 under
            // C:\Root\ give: Config Agent binPath= "C:\Root\2.1.0\Agent\<service exe>".
            var arguments = "Config " + _windowsServiceName + " binPath= \"" + serviceExePath + "\"";
            _processManager.StartProcess("sc.exe", arguments);
        }

        private void UpdateVersion(string newVersion)
        {
            // The registry is updated first, then ApplicationVersion in version.config, which
            // makes the new folder current for later checks and cleanup.
            _registryUpdater.UpdateVersion(newVersion);
            UpdateConfigVersion(newVersion);
        }

        private void UpdateConfigVersion(string newVersion)
        {
            var config = GetVersionConfig();
            config.ApplicationVersion = newVersion;

            var configPath = $"{RootPath}version.config";
            _logger.Info("{message} {newVersion} {configPath}", "Updating ApplicationVersion in config", newVersion, configPath);
            config.Save(configPath);
        }

        /// <summary>
        /// Raised with null event args just before the transfer starts.
        /// </summary>
        protected virtual void OnUpdateDownloading() => UpdateDownloading?.Invoke(this, null);
    }
}
