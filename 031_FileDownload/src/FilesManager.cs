/*
 * Deletes a list of files, skipping null, empty and nonexistent paths.
 */
namespace FileDownload;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using CoreStructure.FileDownloader;

using NLog;

public class FilesManager : IFilesManager
{
    private readonly ILogger _logger;

    public FilesManager(ILogger logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Deletes in list order. The first deletion that throws is logged and rethrown, which ends the
    /// loop, so earlier files stay deleted and later ones are not attempted.
    /// </summary>
    public async Task DeleteFiles(List<string> filesPaths, CancellationToken cancellationToken)
    {
        _logger.Trace("{message}", "Start deleting files");

        foreach (string path in filesPaths)
        {
            if (string.IsNullOrEmpty(path))
            {
                continue;
            }

            if (!File.Exists(path))
            {
                continue;
            }

            try
            {
                File.Delete(path);

                _logger.Trace("{message}, {path}", "File Deleted", path);
            }
            catch (Exception ex)
            {
                _logger.Error("{message}, {error}", "Error while deleting file", ex);

                throw;
            }
        }
    }
}
