/*
 * Immutable record of one FTP listing entry: name, directory flag, timestamp and length are set
 * only by the constructor, since every setter is private.
 */
using System;

namespace BackupManagement.SourceAccess.FTPConnection
{
    [Serializable]
    class FTPRawInfo
    {
        #region Properties

        public string Name { get; private set; }
        public Boolean IsDirectory { get; private set; }
        public DateTime Timestamp { get; private set; }
        public long Length { get; private set; }

        #endregion

        #region Constructor

        public FTPRawInfo(string name, bool isDirectory, DateTime timestamp, long length)
        {
            Name = name;
            IsDirectory = isDirectory;
            Timestamp = timestamp;
            Length = length;
        }

        #endregion
    }
}
