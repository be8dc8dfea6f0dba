using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Helpers
{
	public static class CaseSensitiveCheck
	{
		/// <summary>
		/// Checks if file exists, considering the case sensitivity of the file system.
		/// On case-sensitive file systems (like Linux, VirtualBox shared folders), 
		/// verifies the exact case of the filename matches.
		/// On case-insensitive file systems (like Windows), performs standard existence check.
		/// </summary>
		/// <param name="filePath">The full path to the file to check</param>
		/// <param name="caseSensitivityCache">Optional dictionary for caching case sensitivity results</param>
		/// <returns>True if file exists with exact case match, false otherwise</returns>
		public static bool FileExistsCaseSensitive(string filePath, ConcurrentDictionary<string, bool> caseSensitivityCache = null)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentException();

			var directoryPath = Path.GetDirectoryName(filePath);
			var fileName = Path.GetFileName(filePath);

			// A missing parent directory means the file cannot exist, so the case check is
			// skipped.
			if (!Directory.Exists(directoryPath))
				return false;

			// Check if the file system is case-sensitive
			if (!IsCaseSensitiveDirectory(directoryPath, caseSensitivityCache))
			{
				// For case-insensitive file systems, use standard File.Exists
				return File.Exists(filePath);
			}

			// For case-sensitive file systems, we need exact case matching
			// Enumerate files and check for exact case match
			return Directory.EnumerateFiles(directoryPath)
				.Any(f => string.Equals(Path.GetFileName(f), fileName, StringComparison.Ordinal));
		}

		/// <summary>
		/// Checks if a directory exists, considering the case sensitivity of the file system.
		/// </summary>
		/// <param name="directoryPath">The full path to the directory to check</param>
		/// <param name="caseSensitivityCache">Optional dictionary for caching case sensitivity results</param>
		/// <returns>True if directory exists with exact case match, false otherwise</returns>
		public static bool DirectoryExistsCaseSensitive(string directoryPath, ConcurrentDictionary<string, bool> caseSensitivityCache = null)
		{
			if (string.IsNullOrEmpty(directoryPath))
				throw new ArgumentException();

			var targetDirectoryName = Path.GetFileName(directoryPath);
			var parentDirectory = Path.GetDirectoryName(directoryPath);

			// Check if the file system is case-sensitive
			if (parentDirectory == null || !IsCaseSensitiveDirectory(parentDirectory, caseSensitivityCache))
				return Directory.Exists(directoryPath);

			// For case-sensitive file systems, check exact case match
			if (!Directory.Exists(parentDirectory))
				return false;

			return Directory.EnumerateDirectories(parentDirectory)
				.Any(d => string.Equals(Path.GetFileName(d), targetDirectoryName, StringComparison.Ordinal));
		}

		/// <summary>
		/// Determines if a directory is on a case-sensitive file system.
		/// Results are cached to avoid repeated system calls.
		/// </summary>
		/// <param name="directoryPath">The path to check</param>
		/// <param name="caseSensitivityCache">Optional cache to store results</param>
		/// <returns>True if the file system is case-sensitive</returns>
		public static bool IsCaseSensitiveDirectory(string directoryPath, ConcurrentDictionary<string, bool> caseSensitivityCache = null)
		{
			// Missing or empty paths report case-insensitive and are not cached.
			if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
				return false;

			// Normalize the path for consistent cache lookups
			var normalizedPath = Path.GetFullPath(directoryPath).TrimEnd('\\', '/');
			
			// Check cache first
			if (caseSensitivityCache != null && caseSensitivityCache.TryGetValue(normalizedPath, out bool cachedResult))
			{
				return cachedResult;
			}

			try
			{
				// On non-Windows systems, assume case-sensitive for safety
				if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return true;

				bool isCaseSensitive = GetDirectoryCaseSensitivityFsutil(normalizedPath);

				// Cache the result
				caseSensitivityCache?.TryAdd(normalizedPath, isCaseSensitive);
				return isCaseSensitive;
			}
			catch
			{
				// If we can't determine case sensitivity, assume case-sensitive for safety
				return true;
			}
		}

		/// <summary>
		/// Uses fsutil to determine case sensitivity of a directory.
		/// Works for all filesystems including VirtualBox shared folders.
		/// </summary>
		private static bool GetDirectoryCaseSensitivityFsutil(string normalizedPath)
		{
			// Default to case-sensitive for safety if detection fails
			bool isCaseSensitive = true;

			// Runs an external process on every uncached call, which is slow compared with the
			// file checks.
			string response = CmdHelper.RunProces("fsutil", $"file queryCaseSensitiveInfo \"{normalizedPath}\"");

			// Only the English phrases are recognised; any other output keeps the case-sensitive
			// default.
			if (!string.IsNullOrEmpty(response))
			{
				var lowerResponse = response.ToLowerInvariant();
				
				// English
				if (lowerResponse.Contains("is enabled"))
				{
					isCaseSensitive = true;
				}
				else if (lowerResponse.Contains("is disabled"))
				{
					isCaseSensitive = false;
				}
			}

			return isCaseSensitive;
		}
	}
}
