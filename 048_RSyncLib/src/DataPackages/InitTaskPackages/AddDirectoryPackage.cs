/*
 * Builds and parses the wire form of requests to create a directory under a parent, in several
 * protocol versions. Each version is a thin subclass that only picks its PackageTypes value.
 * UploadRequestPackage reads or writes the shared header, AddDirectoryPackage then appends the
 * parent id, and V4 and V5 append the file name after it, with V5 also adding an optional origin
 * string. Reading and writing must walk the fields in the same order, base class first, or every
 * later field is misread.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class AddDirectoryPackage : UploadDirectoryPackage
    {   
        /// <summary>
        /// The base constructors have already consumed the shared header, so the next Int64 in the
        /// package is the parent id.
        /// </summary>
        public AddDirectoryPackage(PackageTypes type, RawPackage package) : base(type, package)
        {
            _parentId = package.ReadInt64();
        }

        public AddDirectoryPackage(PackageTypes type, long parentId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType)
            : base(type, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType)
        {
            _parentId = parentId;            
        }

        /// <summary>
        /// Appends the parent id after all base fields, in the same place the raw-package
        /// constructor reads it.
        /// </summary>
        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteInt64(_parentId);
            return rp;
        }

        long _parentId;
        public long ParentId { get { return _parentId; } }
    }

    public class AddDirectoryPackageV2 : AddDirectoryPackage
    {
        public AddDirectoryPackageV2(RawPackage package) : base(PackageTypes.AddDirectoryPackageV2, package)
        {                       
        }

        /// <summary>
        /// V2 carries no encryption byte on the wire, so the encryption type is fixed at 0 here.
        /// </summary>
        public AddDirectoryPackageV2(long parentId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status)
            : base(PackageTypes.AddDirectoryPackageV2, parentId, fileName, lastLocalModificationDate, attributes, localPath, status, 0)
        {
        }
    }

    public class AddDirectoryPackageV3 : AddDirectoryPackage
    {
        public AddDirectoryPackageV3(RawPackage package) : base(PackageTypes.AddDirectoryPackageV3, package)
        {
        }

        public AddDirectoryPackageV3(long parentId, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType)
            : base(PackageTypes.AddDirectoryPackageV3, parentId, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType)
        {
        }
    }

    public class AddDirectoryPackageV4 : AddDirectoryPackage
    {
        // With file name argument
        public AddDirectoryPackageV4(RawPackage package) : base(PackageTypes.AddDirectoryPackageV4, package)
        {
            // For this Type of package it is needed to resend only filename instead of path
            FileName = package.ReadString();
        }

        /// <summary>
        /// Local path and status are passed as null. For V4 the header holds only date, attributes
        /// and the encryption byte, and the name is appended after the parent id instead.
        /// </summary>
        public AddDirectoryPackageV4(long parentId, string fileName, DateTime lastLocalModificationDate, byte attributes, byte encryptionType)
            : base(PackageTypes.AddDirectoryPackageV4, parentId, fileName, lastLocalModificationDate, attributes, null, null, encryptionType)
      {
      }

        internal override RawPackage GetRawPackage()
        {
            var p = base.GetRawPackage();

            // Overwrite default behavior
            p.WriteString(FileName);

            return p;
        }
    }

    public class AddDirectoryPackageV5 : AddDirectoryPackage
    {
        // With file name argument and origin
        public AddDirectoryPackageV5(RawPackage package) : base(PackageTypes.AddDirectoryPackageV5, package)
        {
            // For this Type of package it is needed to resend only filename instead of path
            FileName = package.ReadString();

            // GetRawPackage writes no Origin when it is null, so this read is wrapped. Any
            // exception from it leaves Origin null instead of failing the whole package.
            try
            {
                Origin = package.ReadString();
            }
            catch{
                Origin = null;
            }
        }

        public AddDirectoryPackageV5(long parentId, string fileName, DateTime lastLocalModificationDate, byte attributes, byte encryptionType, string origin)
            : base(PackageTypes.AddDirectoryPackageV5, parentId, fileName, lastLocalModificationDate, attributes, null, null, encryptionType)
        {
            Origin = origin;
        }

        internal override RawPackage GetRawPackage()
        {
            var p = base.GetRawPackage();

            // Overwrite default behavior
            p.WriteString(FileName);
            // A null origin is skipped, so the package then ends at the file name, and the reading
            // constructor falls back to null.
            if (Origin != null)
            {
                // So prevent null reference exception
                p.WriteString(Origin);
            }

            return p;
        }

        public string Origin { get; protected set; }
    }
}
