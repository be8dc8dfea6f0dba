using System;
using System.Collections.Concurrent;
using System.IO;
using CoreStructure.FunctionalSubsystems;
using GarraNia.Paths.LocalPaths;

namespace BackupManagement.SourceAccess
{
    /// <summary>
    /// Remembers per drive whether its volume is NTFS and whether shadow copies failed on it; a
    /// drive supports VSS while it is NTFS and has not been marked unsupported.
    /// </summary>
    public class FileSystemInfoCache : IFileSystemInfoCache
    {
        private readonly ConcurrentDictionary<string, bool> _ntfsVolumes = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, bool> _vssNotSupported = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public bool IsVssSupported(IDriveName lp)
        {
            return IsNTFSVolume(lp) && !_vssNotSupported.ContainsKey(lp.GetDriveName());
        }

        public bool IsNTFSVolume(IDriveName lp)
        {
            return _ntfsVolumes.GetOrAdd(lp.GetDriveName(), drive =>
            {
                try
                {
                    return string.Equals(new DriveInfo(drive).DriveFormat, "NTFS", StringComparison.OrdinalIgnoreCase);
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        public void SetVssNotSupported(IDriveName lp)
        {
            _vssNotSupported[lp.GetDriveName()] = true;
        }
    }
}
