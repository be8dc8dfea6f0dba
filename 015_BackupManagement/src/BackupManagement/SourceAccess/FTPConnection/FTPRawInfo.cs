/*
 * Holds one FTP listing entry: its name, directory flag, timestamp and size. Only the constructor
 * sets the properties, and the type is serializable alongside the info objects built from it.
 */
using System;

namespace BackupManagement.SourceAccess.FTPConnection
{
	[Serializable]
	class FTPRawInfo
	{
		public string Name { get; private set; }
		public bool IsDirectory { get; private set; }
		public DateTime Timestamp { get; private set; }
		public long Length { get; private set; }

		public FTPRawInfo(string name, bool isDirectory, DateTime timestamp, long length)
		{
			Name = name;
			IsDirectory = isDirectory;
			Timestamp = timestamp;
			Length = length;
		}
	}
}
