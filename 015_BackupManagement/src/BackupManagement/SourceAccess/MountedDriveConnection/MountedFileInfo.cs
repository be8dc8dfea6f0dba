/*
 * Holds a snapshot of a mounted-drive item built from a FileSystemInfo through InitFromRaw.
 * Refresh asks the connection for the current status and, unless the item is gone, re-reads its
 * details through a new FileInfo on the stored full path.
 */
using System;
using System.IO;
using BackupManagement.SourceAccess.Abstract;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.MountedDriveConnection
{
	[Serializable]
	class MountedFileInfo : AbstractFileInfo
	{
		protected MountedDriveConnection _connection;

		public MountedFileInfo(IBardLocalPath localPath, LocalElementStatus status, FileSystemInfo info, MountedDriveConnection connection)
		{
			_connection = connection;
			_localPath = localPath;
			InitFromRaw(info, status);
		}

		public override void Refresh()
		{
			_status = _connection.GetStatus(_localPath);
			// A NotExisting status keeps the previous details, so only _status shows that the item
			// has disappeared.
			if (_status != LocalElementStatus.NotExisting)
			{
				var fileInfo = new FileInfo(_fullPath);
				InitFromRaw(fileInfo, _status);
			}
		}
	}
}
