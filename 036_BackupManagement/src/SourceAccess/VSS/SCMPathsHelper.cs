/*
 * Path and volume utilities for VSS. It maps a live file path into a snapshot by stripping the
 * path's root, and translates between drive roots and volume GUID names. It also builds
 * working-copy file names and reads a last write time from a native file handle.
 * GetShadowCopyPathInSnapshot depends on GetNotRootedPath, and GetRootDirFromVolumeUUID calls
 * GetVolumeUUIDFromRoot once per drive.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using Alphaleonis.Win32.Vss;
using System.IO;
using System.Runtime.InteropServices;

namespace BackupManagement.SourceAccess.VSS
{
    internal static class SCMPathsHelper
    {
		const String WorkingCopyNameFormat = "{0}-{1}.tmp";

		public static String GetNotRootedPath(String filePath)
		{
			// Example: for "C:\data\a.txt" the root is "C:\", length 3, so the result is
			// "data\a.txt".
			return filePath.Substring(Path.GetPathRoot(filePath).Length);
		}

		public static Boolean SnapshotExists(VssSnapshotProperties snapshotId)
		{
			IntPtr handle = NativeMethods.CreateFile(snapshotId.SnapshotDeviceObject,
				FileAccess.Read,
				FileShare.ReadWrite,
				IntPtr.Zero,
				FileMode.Open,
				0,
				IntPtr.Zero);
			// The handle value is read before the handle is closed; only a positive value counts
			// as an existing snapshot device.
			long lHandle = handle.ToInt64();
			NativeMethods.CloseHandle(handle);
			if (lHandle > 0)
			{
				return true;
			}
			return false;
		}

		public static String GetShadowCopyPathInSnapshot(string rootedFilePath, string snapshotPath)
		{
			string justPathPart = GetNotRootedPath(rootedFilePath); // remove drive letter
			// Because the second part has no root, Path.Combine appends it, so snapshot path S and
			// "C:\data\a.txt" give S\data\a.txt.
			return Path.Combine(snapshotPath, justPathPart);
		}

		public static String GetVolumeUUIDFromRoot(string rootDir)
		{
			// Holds up to 100 characters; the native call's return value is not checked, and the
			// buffer is returned as written.
			StringBuilder guidBuffer = new StringBuilder(100);
			NativeMethods.GetVolumeNameForVolumeMountPoint(rootDir, guidBuffer, 100);
			return guidBuffer.ToString();
		}

		public static String GetRootDirFromVolumeUUID(string volumeUUID)
		{
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				// Every drive is queried in turn; the first whose volume name matches wins, and
				// null means no drive matched.
				if (GetVolumeUUIDFromRoot(drive.RootDirectory.FullName).Equals(volumeUUID))
				{
					return drive.RootDirectory.FullName;
				}
			}
			return null;
		}

		public static String GetSlashTerminatedRoot(String rootString)
		{
			// Example: "C:" becomes "C:\"; a root already ending in a slash is returned unchanged.
			if (rootString.EndsWith(":"))
			{
				return rootString + @"\"; // the VSS API will reject the root if it is just ":"
			}
			return rootString;
		}

		public static string GetWorkingCopyFileName(string workingCopyArea, Guid transferGroupId, long copyId)
		{
			// Example: group id G and copy id 42 give "G-42.tmp" inside the working-copy area.
			string fileName = String.Format(WorkingCopyNameFormat, transferGroupId.ToString(), copyId);
			return Path.Combine(workingCopyArea, fileName);
		}

		public static DateTime GetLastModificationTime(IntPtr fileHandle)
		{
			FILETIME lpCreationTime = new FILETIME();
			FILETIME lpLastAccessTime = new FILETIME();
			FILETIME lpLastWriteTime = new FILETIME();
			if (NativeMethods.GetFileTime(fileHandle, ref lpCreationTime, ref lpLastAccessTime, ref lpLastWriteTime))
			{
				// Joins the high and low 32-bit halves into the 64-bit FILETIME value, which
				// FromFileTime converts to local time.
				return DateTime.FromFileTime(((long)lpLastWriteTime.dwHighDateTime << 32) | lpLastWriteTime.dwLowDateTime);
			}
			else
			{
				// MinValue on failure, which the shadow-copy check compares like any other time.
				return DateTime.MinValue;
			}
		}
    }
}
