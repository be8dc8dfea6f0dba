/*
 * Checks a compressed file against an expected hash string and returns true or false.
 */
namespace MSSqlServerBackup.Workflow.Steps;

public interface ICompressedZipArchiveValidator
{
    public bool ValidateFile(string compressedFilePath, string expectedHash);
}
