/*
 * Keeps per-drive answers about VSS support and NTFS volumes, and lets callers mark VSS as
 * unsupported.
 */
using GarraNia.Paths.LocalPaths;

namespace CoreStructure.FunctionalSubsystems
{
    public interface IFileSystemInfoCache
    {
        bool IsVssSupported(IDriveName lp);
        bool IsNTFSVolume(IDriveName lp);
        void SetVssNotSupported(IDriveName lp);
    }
}
