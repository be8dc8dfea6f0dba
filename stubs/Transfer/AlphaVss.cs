// Stand-in for AlphaVSS (Alphaleonis.Win32.Vss), which no package registry serves. Volume Shadow
// Copy is a Windows service that these machines lack: VssFactoryProvider.Default.GetVssFactory reports an
// unsupported operating system, so ShadowCopyManager runs with IsVssSupported false and source
// connections read files directly. Only the members that the program calls are declared.
using System;
using System.Collections.Generic;

namespace Alphaleonis.Win32.Vss
{
    public enum VssSnapshotContext { Backup, AppRollback }

    public enum VssBackupType { Full }

    public enum VssError { Success, InsufficientStorage }

    public class VssSnapshotProperties
    {
        public Guid SnapshotId { get; set; }
        public string SnapshotDeviceObject { get; set; }
        public string OriginalVolumeName { get; set; }
    }

    public interface IVssBackupComponents : IDisposable
    {
        void InitializeForBackup(string bcDocumentXml);
        IEnumerable<VssSnapshotProperties> QuerySnapshots();
        void DeleteSnapshot(Guid snapshotId, bool forceDelete);
        void SetContext(VssSnapshotContext context);
        void SetBackupState(bool selectComponents, bool backupBootableSystemState, VssBackupType backupType, bool partialFileSupport);
        void GatherWriterMetadata();
        Guid StartSnapshotSet();
        Guid AddToSnapshotSet(string volumeName);
        void PrepareForBackup();
        void DoSnapshotSet();
        VssSnapshotProperties GetSnapshotProperties(Guid snapshotId);
        void AbortBackup();
    }

    public interface IVssFactory
    {
        IVssBackupComponents CreateVssBackupComponents();
    }

    public class VssFactoryProvider
    {
        public static VssFactoryProvider Default { get; } = new VssFactoryProvider();

        /// <summary>
        /// Throws on every call, even on Windows, unlike AlphaVSS, which returns a factory matching
        /// the running Windows version and throws only where that version is unsupported.
        /// </summary>
        public IVssFactory GetVssFactory()
        {
            throw new UnsupportedOperatingSystemException("Volume Shadow Copy is not available on this system.");
        }
    }

    public class VssException : Exception
    {
        public VssException() { }
        public VssException(string message) : base(message) { }
    }

    public class UnsupportedOperatingSystemException : VssException
    {
        public UnsupportedOperatingSystemException(string message) : base(message) { }
    }

    public class VssUnexpectedErrorException : VssException
    {
        public VssUnexpectedErrorException(string message) : base(message) { }
    }

    public class VssUnexpectedProviderErrorException : VssException { }
    public class VssBadStateException : VssException { }
    public class VssObjectNotFoundException : VssException { }
    public class VssSnapshotSetInProgressException : VssException { }
    public class VssMaximumNumberOfSnapshotsReachedException : VssException { }
    public class VssMaximumNumberOfVolumesReachedException : VssException { }
}
