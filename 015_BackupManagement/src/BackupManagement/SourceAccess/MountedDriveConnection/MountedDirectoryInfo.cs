/*
 * Describes a directory on a mounted drive. The snapshot fields come from MountedFileInfo, while
 * emptiness and child listings go to the owning MountedDriveConnection for the stored path on each
 * call.
 */
using System;
using System.IO;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.MountedDriveConnection
{
	[Serializable]
	class MountedDirectoryInfo : MountedFileInfo, IFSDirectoryInfo
	{
		public MountedDirectoryInfo(IBardLocalPath localPath, LocalElementStatus status, FileSystemInfo info, MountedDriveConnection connection):
			base(localPath, status, info, connection)
		{
		}

		/// <summary>
		/// This is evaluated on every read and is never cached, so it can change between two reads.
		/// </summary>
		public bool IsEmpty => _connection.IsEmpty(_localPath);

		/// <summary>
		/// Re-reads status first and keeps the previous details when the item has become
		/// NotExisting.
		/// </summary>
		public override void Refresh()
		{
			_status = _connection.GetStatus(_localPath);
			if (_status != LocalElementStatus.NotExisting)
			{
				// When the status is file or directory, the details are re-read from the _fullPath
				// captured at the earlier initialisation, not from a fresh path.
				var fileInfo = new FileInfo(_fullPath);
				InitFromRaw(fileInfo, _status);
			}
		}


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
