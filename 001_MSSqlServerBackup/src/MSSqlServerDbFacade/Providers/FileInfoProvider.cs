/*
 * Wraps File.Exists and FileInfo.Length. GetFileSize throws FileNotFoundException for a missing
 * file, so call FileExists first.
 */
using System.IO;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Providers
{
    internal class FileInfoProvider : IFileInfoProvider
    {
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public long GetFileSize(string path)
        {
            return new FileInfo(path).Length;
        }
    }
}
