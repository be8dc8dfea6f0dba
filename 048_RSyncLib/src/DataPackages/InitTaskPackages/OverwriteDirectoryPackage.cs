/*
 * Builds and parses requests to overwrite an existing directory, identified by file id, in
 * versions V2 to V5. The shared header comes from UploadRequestPackage, then the file id, then a
 * one-way synchronization flag for V5 only. V4 and V5 carry no name, local path or status, so
 * FileName stays null for them.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class OverwriteDirectoryPackage : UploadDirectoryPackage
    {
        public OverwriteDirectoryPackage(PackageTypes type, RawPackage package) : base(type, package)
        {
            // The checks test the concrete PackageTypes value, so only V5 reads or writes the
            // flag; any other type leaves it out.
            _fileId = package.ReadInt64();
            if (type == PackageTypes.OverwriteDirectoryPackageV5)
            {
                IsOneWaySynchronization = package.ReadBool();
            }
        }

        public OverwriteDirectoryPackage(PackageTypes type, long fileId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType, bool? isOneWaySynchronization)
            : base(type, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType)
        {
            _fileId = fileId;
            // Non-V5 versions always end with IsOneWaySynchronization set to null, whatever was
            // passed.
            IsOneWaySynchronization = null;
            if (type == PackageTypes.OverwriteDirectoryPackageV5)
            {
                IsOneWaySynchronization = isOneWaySynchronization;
            }
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteInt64(_fileId);
            if (PackageType == PackageTypes.OverwriteDirectoryPackageV5)
            {
                // For V5 the public constructor takes a non-nullable bool and the reader always
                // reads one, so the flag has a value here.
                rp.WriteBool(IsOneWaySynchronization.Value);
            }
            return rp;
        }

        long _fileId;
        public long FileId { get { return _fileId; } }
        public bool? IsOneWaySynchronization { get; private set; }
    }

    public class OverwriteDirectoryPackageV2 : OverwriteDirectoryPackage
    {
        public OverwriteDirectoryPackageV2(RawPackage package) : base(PackageTypes.OverwriteDirectoryPackageV2, package)
        {
        }

        /// <summary>
        /// V2 has no encryption byte, so 0 is passed, and the one-way flag is null.
        /// </summary>
        public OverwriteDirectoryPackageV2(long fileId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status)
            : base(PackageTypes.OverwriteDirectoryPackageV2, fileId, fileName, lastLocalModificationDate, attributes, localPath, status, 0, null)
        {
        }
    }

    public class OverwriteDirectoryPackageV3 : OverwriteDirectoryPackage
    {
        public OverwriteDirectoryPackageV3(RawPackage package) : base(PackageTypes.OverwriteDirectoryPackageV3, package)
        {
        }

        public OverwriteDirectoryPackageV3(long fileId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType)
            : base(PackageTypes.OverwriteDirectoryPackageV3, fileId, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType, null)
        {
        }
    }

    public class OverwriteDirectoryPackageV4 : OverwriteDirectoryPackage
    {
        public OverwriteDirectoryPackageV4(RawPackage package) : base(PackageTypes.OverwriteDirectoryPackageV4, package)
        {
        }
        /// <summary>
        /// Passes null for name, path and status; the V4 header then holds only date, attributes
        /// and the encryption byte.
        /// </summary>
        public OverwriteDirectoryPackageV4(long fileId, DateTime lastLocalModificationDate, byte attributes, byte encryptionType)
            : base(PackageTypes.OverwriteDirectoryPackageV4, fileId, null, lastLocalModificationDate, attributes, null, null, encryptionType, null) { }
    }

    public class OverwriteDirectoryPackageV5 : OverwriteDirectoryPackage
    {
        public OverwriteDirectoryPackageV5(RawPackage package) : base(PackageTypes.OverwriteDirectoryPackageV5, package)
        {
        }
        public OverwriteDirectoryPackageV5(long fileId, DateTime lastLocalModificationDate, byte attributes, byte encryptionType, bool isOneWaySynchronization)
            : base(PackageTypes.OverwriteDirectoryPackageV5, fileId, null, lastLocalModificationDate, attributes, null, null, encryptionType, isOneWaySynchronization)
        {
        }
    }
}
