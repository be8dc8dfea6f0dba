/*
 * Decides whether an existing VSS snapshot can be reused for a transfer, and hashes file streams.
 * CanUseSoOldSnapshot checks the snapshot against a 10-minute window before the task was created.
 * CanUseSoOldShadowCopy opens the file's copy inside the snapshot and compares its last write time
 * with the live file's, ignoring milliseconds. SetDefaultSnapshotContext applies the AppRollback
 * context only on systems newer than XP.
 */
using System;
using System.IO;
using Alphaleonis.Win32.Vss;
using System.Security.Cryptography;
using Helpers;

namespace BackupManagement.SourceAccess.VSS
{
    internal static class SCMActionHelper
    {
		public static VssSnapshotContext DefaultSnapshotContext = VssSnapshotContext.AppRollback;
		const int CanUseSnapshotIfNotOlderThanInMinutes = 10;

		public static Boolean CanUseSoOldSnapshot(DateTime transferTaskCreation, DateTime snapshotCreation)
		{
			// Example: task created 12:15 and snapshot 12:05 gives 10 minutes, so it passes. A
			// snapshot newer than the task gives a negative difference, which also passes.
			return (transferTaskCreation - snapshotCreation).TotalMinutes <= CanUseSnapshotIfNotOlderThanInMinutes;
		}
		
        public static byte[] CalculateHashSumFromStream(FileStream stream)
        {
            var md5 = MD5.Create();
            var hash = md5.ComputeHash(stream);
            // Rewinds after hashing so the caller can read the same stream again from the start;
            // the stream must be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            return hash;
        }

		public static void SetDefaultSnapshotContext(IVssBackupComponents components)
		{
			if (WindowsVersioning.IsSystemHigherThanWindowsXP())
			{
				components.SetContext(DefaultSnapshotContext);
			}
		}

		public static bool CanUseSoOldShadowCopy(String snapshotName, String filePath)
		{
			// The handle is opened on the snapshot path built from the snapshot name, and the
			// finally block closes it whatever the comparison does.
			IntPtr shadowLastModificationHandleTime = NativeMethods.CreateFile(
				SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotName),
				FileAccess.Read,
				FileShare.Read,
				IntPtr.Zero,
				FileMode.Open,
				0,
				IntPtr.Zero);

			try
			{
				DateTime snapshotModificationTime =
					SCMPathsHelper.GetLastModificationTime(shadowLastModificationHandleTime);
				DateTime workingCopyLastModificationTime = File.GetLastWriteTime(filePath);
				// Equal times, apart from milliseconds, mean the live file has not been written
				// since the snapshot, so the shadow copy still matches it.
				return snapshotModificationTime.AreDatesEqualIgnoringMiliseconds(workingCopyLastModificationTime);

			}
			finally
			{
				NativeMethods.CloseHandle(shadowLastModificationHandleTime);
			}
			
		}


	}
}
