/*
 * Builds the common file-system info for an FTP entry from a raw listing record plus a separately
 * supplied write time. The values are copied into base-class fields once, and Refresh is empty, so
 * the object never changes after construction.
 */
using System;
using BackupManagement.SourceAccess.Abstract;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.FTPConnection
{
	[Serializable]
	class FTPFSInfo : AbstractFileInfo
	{
		protected ISourceConnection _connection;

		public FTPFSInfo(IBardLocalPath localPath, FTPRawInfo rawInfo, DateTime lastWriteTime, ISourceConnection connection)
		{
			_connection = connection;

			// _localPath has to be assigned before InitFromFTPRaw, because that method reads its
			// FullPath.
			_localPath = localPath;
			InitFromFTPRaw(rawInfo, lastWriteTime);
		}

		protected void InitFromFTPRaw(FTPRawInfo info, DateTime lastWriteTime)
		{
			_name = info.Name;
			_fullPath = _localPath.FullPath;
			_status = info.IsDirectory ? LocalElementStatus.LocalDirectory : LocalElementStatus.LocalFile;
			_lastWriteTime = lastWriteTime;
			// The raw record gives no access or creation time, so both are set to
			// DateTime.MinValue; the write time comes from the lastWriteTime argument.
			_lastAccessTime = DateTime.MinValue;
			_creationTime = DateTime.MinValue;
			_attrs = info.IsDirectory ? System.IO.FileAttributes.Directory : System.IO.FileAttributes.Normal;
			_length = info.Length;
		}

		public override void Refresh()
		{
		}
	}
}
