/*
 * Memoises file and directory existence checks per exact path string in thread-safe dictionaries.
 * A miss delegates to CaseSensitiveCheck, which shares one case-sensitivity cache across both
 * kinds of check. Results, including false, are kept for the cache's lifetime, so a path created
 * later still reads as missing.
 */
using System.Collections.Concurrent;
using Helpers;

namespace CoreStructure.ServiceModels.FileBackup
{
	public class PathExistenceCheckCache
	{
		private readonly ConcurrentDictionary<string, bool> _filesChecked = new ConcurrentDictionary<string, bool>();
		private readonly ConcurrentDictionary<string, bool> _foldersChecked = new ConcurrentDictionary<string, bool>();
		private readonly ConcurrentDictionary<string, bool> _caseSensitivityCache = new ConcurrentDictionary<string, bool>();
		public readonly bool enableBackupCaseSensitivity;

		public PathExistenceCheckCache(bool enableBackupCaseSensitivity = false)
		{
			this.enableBackupCaseSensitivity = enableBackupCaseSensitivity;
		}

		public bool FileExists(string filePath)
		{
			if (_filesChecked.TryGetValue(filePath, out var value))
			{
				return value;
			}

			var result = CaseSensitiveCheck.FileExistsCaseSensitive(filePath, _caseSensitivityCache);
			// Two threads missing the same path at once may both check it; the indexer keeps the
			// last result, and later calls hit the cache.
			_filesChecked[filePath] = result;
			return result;
		}

		public bool DirectoryExists(string directoryPath)
		{
			if (_foldersChecked.TryGetValue(directoryPath, out var value))
			{
				return value;
			}

			var result = CaseSensitiveCheck.DirectoryExistsCaseSensitive(directoryPath, _caseSensitivityCache);
			_foldersChecked[directoryPath] = result;
			return result;
		}
	}
}
