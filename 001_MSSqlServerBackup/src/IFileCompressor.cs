using System.Threading;
using System.Threading.Tasks;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup;

public interface IFileCompressor
{
    /// <summary>
    /// Compresses dump file
    /// </summary>
    /// <param name="fileToCompressPath"> path to file that will be compressed</param>
    /// <param name="outputFilePath"> output path of the compressed file</param>
    /// <param name="fileNameInArchive"> how file will look in in archive</param>
    /// <param name="cancellationToken">Cancellation token</param>
    /// <param name="compressFile">Option to set the compression level of the created archive</param>
    /// <returns>Path to compressed file</returns>
    Task<string> Compress(string fileToCompressPath, string outputFilePath, string fileNameInArchive, CancellationToken cancellationToken, bool compressFile = true);
}
