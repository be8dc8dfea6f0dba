/*
 * Persists the SHA-256 of the last run Fixer in fixer.state under the root folder so a repeat of
 * the same file can be detected across restarts. ComputeHash produces the value, ReadLastHash and
 * SaveHash load and store it, and both of those log I/O errors as warnings instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using NLog;

namespace UpdateDownloader
{
    /// <summary>
    /// Tracks the hash of the last executed Fixer (Update.exe).
    /// The Fixer only runs when its hash differs from the last executed one.
    /// Lives in the installation root (parent of the version folders).
    /// </summary>
    public class FixerState
    {
        private readonly string _statePath;
        private readonly ILogger _logger;

        public FixerState(string rootPath, ILogger logger)
        {
            _logger = logger;
            _statePath = Path.Combine(rootPath, "fixer.state");
        }

        /// <summary>
        /// Returns uppercase hex with the dashes removed, 64 characters for SHA-256; it throws if
        /// the file cannot be opened.
        /// </summary>
        public static string ComputeHash(string filePath)
        {
            using (var sha = SHA256.Create())
            using (var stream = File.OpenRead(filePath))
            {
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }

        public string ReadLastHash()
        {
            try
            {
                // Trim drops a trailing newline; a missing or unreadable file yields null, which
                // the caller never treats as a match, so the Fixer runs.
                return File.Exists(_statePath) ? File.ReadAllText(_statePath).Trim() : null;
            }
            catch (Exception ex)
            {
                _logger.Warn("{message} {exception}", "Could not read fixer state - treating as no previous run", ex);
                return null;
            }
        }

        public void SaveHash(string hash)
        {
            try
            {
                // The hash goes to a side file that is then swapped in, so the state file holds
                // either the old hash or the new one; File.Replace needs an existing target, hence
                // the Move branch.
                var tmpPath = _statePath + ".tmp";
                File.WriteAllText(tmpPath, hash);
                if (File.Exists(_statePath))
                    File.Replace(tmpPath, _statePath, null);
                else
                    File.Move(tmpPath, _statePath);
            }
            catch (Exception ex)
            {
                _logger.Warn("{message} {exception}", "Could not persist fixer state", ex);
            }
        }
    }
}
