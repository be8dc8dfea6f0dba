/*
 * Runs an operation that produces backup information in a temporary directory. If access is denied
 * and the directory is one of the known system temp folders, the service switches the temp
 * directory setting to a new path and retries once. The operation receives the path to use and a
 * flag that is false on the first attempt and true on the retry.
 */
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.MultiDatabaseBackup.Models;
using NLog;
using System;
using System.IO;
using System.Threading.Tasks;
using Helpers;

namespace MSSqlServerBackup.Services
{
    public class TempDirService : ITempDirService
    {
        /// <summary>
        /// These paths are compared case-insensitively against the full form of the failing path,
        /// after trailing backslashes are trimmed from it.
        /// </summary>
        private static readonly string[] SystemRestrictedTempPaths = new[]
        {
            "C:\\Windows\\TEMP",
            "C:\\Windows\\TMP",
            "C:\\Windows\\SystemTemp"
        };

        private readonly ITempDirPathSetting _tempDirPathSetting;
        private readonly ILogger _logger;
        private readonly object _tempDirPathLock = new object();

        public TempDirService(ITempDirPathSetting tempDirPathSetting, ILogger logger)
        {
            _tempDirPathSetting = tempDirPathSetting;
            _logger = logger;
        }

        /// <summary>
        /// Выполняет операцию с проверкой временной директории и восстановлением при ошибках доступа.
        /// </summary>
        /// <param name="operation">Операция для выполнения (резервное копирование или восстановление).</param>
        /// <param name="tempPath">Путь к временной директории.</param>
        /// <returns>Результат выполнения операции.</returns>
        public async Task<BackupInformationData> ExecuteWithTempDirCheck(
            Func<string, bool, Task<BackupInformationData>> operation,
            string tempPath)
        {
            try
            {
                return await operation(tempPath, false);
            }
            catch (UnauthorizedAccessException)
            {
                _logger.Warn("{message}{tempPath}", "No access to temporary directory", tempPath);

                // Access errors on any other path are rethrown untouched. For example,
                // C:\windows\temp\ normalizes and trims to match the first entry, while D:\Temp
                // matches none and is rethrown.
                if (!Array.Exists(SystemRestrictedTempPaths, path =>
                    string.Equals(
                        Path.GetFullPath(path),
                        Path.GetFullPath(tempPath).TrimEnd('\\'),
                        StringComparison.OrdinalIgnoreCase)))
                {
                    throw;
                }

                try
                {
                    string newPath = TempPathHelper.GetTempPath();

                    // The instance lock serializes the setting change; the retry below is awaited
                    // outside it, since C# does not allow await inside a lock block.
                    lock (_tempDirPathLock)
                    {
                        _tempDirPathSetting.ChangeTempDirPath(newPath);
                    }

                    _logger.Info("{message}{newPath}", "Temporary directory path changed", newPath);

                    // Only one retry is made; a second UnauthorizedAccessException or any other
                    // failure is logged and propagated.
                    return await operation(newPath, true);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "{message}", "Failed to change temporary directory path and retry operation");
                    throw;
                }
            }
        }
    }
}
