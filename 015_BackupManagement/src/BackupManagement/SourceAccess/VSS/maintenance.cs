/*
 * Helpers for reading files through Volume Shadow Copy snapshots: deciding whether an existing
 * snapshot or shadow-copied file is recent enough to reuse, hashing streams, and mapping between
 * drive roots, volume GUID names and paths inside a snapshot. SCMActionHelper makes the reuse
 * decisions and relies on SCMPathsHelper to build the snapshot-side path of a file and to read
 * that copy's last write time through a raw handle. The path helpers keep no state; the only
 * shared state is the public, writable DefaultSnapshotContext that SetDefaultSnapshotContext
 * applies.
 */
using Alphaleonis.Win32.Vss;
using Helpers;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BackupManagement.SourceAccess.VSS
{
    static class SCMActionHelper
    {
        /// <summary>
        /// Largest gap, in minutes, between snapshot creation and transfer task creation for which
        /// CanUseSoOldSnapshot still allows reuse.
        /// </summary>
        private const int CanUseSnapshotIfNotOlderThanInMinutes = 10;
        public static VssSnapshotContext DefaultSnapshotContext = VssSnapshotContext.AppRollback;

        /// <summary>
        /// A snapshot taken 8 minutes before the task gives 8 &lt;= 10 and is reusable, while one
        /// taken 15 minutes before is not. A snapshot created after the task gives a negative
        /// difference, so it is also accepted.
        /// </summary>
        public static bool CanUseSoOldSnapshot(DateTime transferTaskCreation, DateTime snapshotCreation)
        {


            return (transferTaskCreation - snapshotCreation).TotalMinutes <= CanUseSnapshotIfNotOlderThanInMinutes;
        }

        /// <summary>
        /// The hash covers the stream from its current position to the end. Rewinding to the start
        /// afterwards lets the caller read the same stream again without reopening it.
        /// </summary>
        public static byte[] CalculateHashSumFromStream(FileStream stream)
        {
            MD5 md5Hasher = MD5.Create();
            byte[] result = md5Hasher.ComputeHash(stream);
            stream.Seek(0, SeekOrigin.Begin);
            return result;
        }

        /// <summary>
        /// The context is applied only on systems newer than Windows XP; on older ones the
        /// components keep whatever context they already had.
        /// </summary>
        public static void SetDefaultSnapshotContext(IVssBackupComponents components)
        {
            if (WindowsVersioning.IsSystemHigherThanWindowsXP())
            {
                components.SetContext(DefaultSnapshotContext);
            }
            
        }

        /// <summary>
        /// Treats a shadow copy as still current when the copy inside the snapshot and the live
        /// file have the same last write time to the second. The native handle is closed in the
        /// finally block even if reading either time throws.
        /// </summary>
        public static bool CanUseSoOldShadowCopy(string snapshotName, string filePath)
        {
            string shadowCopyFile = SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotName);
            var file = NativeMethods.CreateFile(shadowCopyFile, FileAccess.Read, FileShare.Read, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
            try
            {
                DateTime snapshotFile = SCMPathsHelper.GetLastModificationTime(file);
                DateTime sourceFile = File.GetLastWriteTime(filePath);
                return Extensions.AreDatesEqualIgnoringMiliseconds(snapshotFile, sourceFile);
            }
            finally
            {
                NativeMethods.CloseHandle(file);
            }
        }
    }
    static class SCMPathsHelper
    {
        private const string WorkingCopyNameFormat = "{0}-{1}.tmp";

        /// <summary>
        /// Drops the root, so "C:\data\a.txt" becomes "data\a.txt", ready to be appended to a
        /// snapshot path.
        /// </summary>
        public static string GetNotRootedPath(string filePath)
        {

            return filePath.Substring(Path.GetPathRoot(filePath).Length);
        }

        /// <summary>
        /// Existence is judged by opening the snapshot device object and testing whether the
        /// returned handle value is positive. The value is saved before the handle is closed, so
        /// the test does not depend on the handle staying open.
        /// </summary>
        public static bool SnapshotExists(VssSnapshotProperties snapshotId)
        {
            IntPtr file = NativeMethods.CreateFile(snapshotId.SnapshotDeviceObject, FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);

            long h = file.ToInt64();
            NativeMethods.CloseHandle(file);
            if (h > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A file "C:\data\a.txt" maps to "data\a.txt" under snapshotPath, keeping the file's
        /// relative layout inside the snapshot.
        /// </summary>
        public static string GetShadowCopyPathInSnapshot(string rootedFilePath, string snapshotPath)
        {
            string notRooted = GetNotRootedPath(rootedFilePath);
            return Path.Combine(snapshotPath, notRooted);
        }

        /// <summary>
        /// Asks Windows for the volume GUID path of a mount point, using a 100-character buffer.
        /// The Win32 call expects a root ending in a backslash, the form GetSlashTerminatedRoot
        /// produces.
        /// </summary>
        public static string GetVolumeUUIDFromRoot(string rootDir)
        {
            StringBuilder buffer = new StringBuilder(100);
            NativeMethods.GetVolumeNameForVolumeMountPoint(rootDir, buffer, 100);
            return buffer.ToString();
        }

        /// <summary>
        /// Scans every drive and compares each volume name exactly with volumeUUID; returns null
        /// when no drive matches.
        /// </summary>
        public static string GetRootDirFromVolumeUUID(string volumeUUID)
        {
            var drives = DriveInfo.GetDrives();
            foreach (DriveInfo drive in drives)
            {
                if (SCMPathsHelper.GetVolumeUUIDFromRoot(drive.RootDirectory.FullName).Equals(volumeUUID))
                {
                    return drive.RootDirectory.FullName;
                }
            }
            return null;
        }

        /// <summary>
        /// A bare drive such as "C:" becomes "C:\"; any other string, including one that already
        /// ends in a backslash, is returned unchanged.
        /// </summary>
        public static string GetSlashTerminatedRoot(string rootString)
        {
            if (rootString.EndsWith(":"))
            {
                return rootString + "\\";
            }
            else return rootString;
        }

        /// <summary>
        /// For a transfer group GUID and copy id 7, the result is "&lt;guid&gt;-7.tmp" inside
        /// workingCopyArea, so each copy of a group gets its own file name.
        /// </summary>
        public static string GetWorkingCopyFileName(string workingCopyArea, Guid transferGroupId, long copyId)
        {
            string workingCopyFileName = String.Format(WorkingCopyNameFormat, transferGroupId.ToString(), copyId);

            string workingCopyFile = Path.Combine(workingCopyArea, workingCopyFileName);

            return workingCopyFile;
        }

        /// <summary>
        /// The FILETIME halves are joined into one 64-bit count of 100-nanosecond intervals, which
        /// DateTime.FromFileTime converts to local time. DateTime.MinValue signals that the time
        /// could not be read.
        /// </summary>
        public static DateTime GetLastModificationTime(IntPtr fileHandle)
        {
            FILETIME creationTime = default(FILETIME);
            FILETIME lastAccessTime = default(FILETIME);
            FILETIME lastWriteTime = default(FILETIME);

            bool success = NativeMethods.GetFileTime(fileHandle, ref creationTime, ref lastAccessTime, ref lastWriteTime);
            if (success)
            {
                return DateTime.FromFileTime((((long)lastWriteTime.dwHighDateTime) << 32) | lastWriteTime.dwLowDateTime);
            }
            else
                return DateTime.MinValue;
        }
    }
}
