/*
 * Exposes one FTP directory entry. Its metadata is set once by the base constructor, but emptiness
 * and child listings are asked of the shared connection for the stored path on every access, so
 * they reflect the source at call time.
 */
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;
using System;
using BackupManagement.SourceAccess.Abstract;

namespace BackupManagement.SourceAccess.FTPConnection
{
	[Serializable]
	class FTPDirectoryInfo : FTPFSInfo, IFSDirectoryInfo
	{

		public FTPDirectoryInfo(IBardLocalPath localPath, FTPRawInfo rawInfo, DateTime lastWriteTime, ISourceConnection connection):
			base(localPath, rawInfo, lastWriteTime, connection)
		{
		}

		public bool IsEmpty => _connection.IsEmpty(_localPath);

		public IFSDirectoryInfo[] GetDirectories()
		{
			return _connection.GetDirectories(_localPath);
		}

		public IFSInfo[] GetFiles()
		{
			return _connection.GetFiles(_localPath);
		}
	}
}
