/*
 * Builds and parses requests to add a file under a parent directory, in several protocol versions.
 * On the wire comes the UploadRequestPackage header first: name, path and status only for V2 and
 * V3, an encryption byte from V3, and a compression byte only for V6. Next come size and content
 * type from UploadFilePackage, then the parent id. Last comes a version-specific tail: the file
 * name for V4, V6, V7 and V8, then the index flag for V7 and V8, then an optional origin for V8.
 * Each raw-package constructor reads its tail in the same order its GetRawPackage writes it.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class AddFilePackage : UploadFilePackage
    {
        private long _parentId;
        /// <summary>
        /// Index is not read here. It stays false unless V7 or V8 read it from their tail.
        /// </summary>
        public AddFilePackage(PackageTypes type, RawPackage package) : base(type, package)
        {
            _parentId = package.ReadInt64();
        }

        /// <summary>
        /// This constructor keeps Index only in memory; V7 and V8 are the only versions that put it
        /// on the wire.
        /// </summary>
        public AddFilePackage(PackageTypes type, long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, string localPath, string status, byte encryptionType, CompressionType compressionType, Boolean index)
            : base(type, fileName, fileSize, lastLocalModificationDate, attributes, contentType, localPath, status, encryptionType, compressionType)
        {
            _parentId = parentId;
            Index = index;
        }

        /// <summary>
        /// The parent id follows size and content type, mirroring the read order above.
        /// </summary>
        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteInt64(_parentId);
            return rp;
        }

        public long ParentId { get { return _parentId; } }

        public bool Index { get; protected set; }
    }

    public class AddFilePackageV2 : AddFilePackage
    {
        public AddFilePackageV2(RawPackage package)
            : base(PackageTypes.AddFilePackageV2, package)
        {
        }

        /// <summary>
        /// V2 has neither encryption nor compression on the wire, so both are 0 and Index is false.
        /// </summary>
        public AddFilePackageV2(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, string localPath, string status)
            : base(PackageTypes.AddFilePackageV2, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, localPath, status, 0, 0, false)
        {
        }
    }

    public class AddFilePackageV3 : AddFilePackage
    {
        public AddFilePackageV3(RawPackage package)
            : base(PackageTypes.AddFilePackageV3, package)
        {
        }

        /// <summary>
        /// V3 adds the encryption byte to the header; compression stays 0 and Index false.
        /// </summary>
        public AddFilePackageV3(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, string localPath, string status, byte encryptionType)
            : base(PackageTypes.AddFilePackageV3, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, localPath, status, encryptionType, 0, false)
        {
        }
    }

    public class AddFilePackageV4 : AddFilePackage
    {
        /// <summary>
        /// Delegates to the protected constructor, so a derived class can reuse this layout under
        /// another PackageTypes value.
        /// </summary>
        public AddFilePackageV4(RawPackage package) : this(PackageTypes.AddFilePackageV4, package)
        {
        }

        /// <summary>
        /// Local path and status are null; from V4 on, the name travels after the parent id instead
        /// of in the header.
        /// </summary>
        public AddFilePackageV4(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType)
            : this(PackageTypes.AddFilePackageV4, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType)
        {
        }

        protected AddFilePackageV4(PackageTypes packageType, RawPackage package) : base(packageType, package)
        {
            // The header carried no name for this type, so FileName is filled from the tail after
            // the parent id.
            FileName = package.ReadString();
        }

        protected AddFilePackageV4(PackageTypes packageType, long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType)
            : base(packageType, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, null, null, encryptionType, 0, false)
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

    public class AddFilePackageV6 : AddFilePackage
    {
        public AddFilePackageV6(RawPackage package) : this(PackageTypes.AddFilePackageV6, package)
        {
        }

        /// <summary>
        /// V6 is the only add-file version whose compression type goes on the wire, as a byte right
        /// after the encryption byte in the header.
        /// </summary>
        public AddFilePackageV6(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType)
            : this(PackageTypes.AddFilePackageV6, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType, compressionType)
        {
        }

        protected AddFilePackageV6(PackageTypes packageType, RawPackage package)
            : base(packageType, package)
        {
            // As in V4, the name is read from the tail, after the compression byte in the header
            // and the parent id.
            FileName = package.ReadString();
        }

        protected AddFilePackageV6(PackageTypes packageType, long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType)
            : base(packageType, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, null, null, encryptionType, compressionType, false)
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

    public class AddFilePackageV7 : AddFilePackage
    {
        public AddFilePackageV7(RawPackage package) : this(PackageTypes.AddFilePackageV7, package)
        {
        }

        public AddFilePackageV7(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType, Boolean index)
            : this(PackageTypes.AddFilePackageV7, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType, compressionType, index)
        {
        }

        protected AddFilePackageV7(PackageTypes packageType, RawPackage package)
            : base(packageType, package)
        {
            FileName = package.ReadString();
            // The index flag follows the name; GetRawPackage writes them in the same order.
            Index = package.ReadBool();
        }

        protected AddFilePackageV7(PackageTypes packageType, long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType, Boolean index)
            : base(packageType, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, null, null, encryptionType, compressionType, index)
        {
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteString(FileName);
            rp.WriteBool(Index);
            return rp;
        }
    }

    public class AddFilePackageV8 : AddFilePackage
    {
        public AddFilePackageV8(RawPackage package) : this(PackageTypes.AddFilePackageV8, package)
        {
        }

        public AddFilePackageV8(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType, Boolean index, string origin)
            : this(PackageTypes.AddFilePackageV8, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType, compressionType, index, origin)
        {
        }

        protected AddFilePackageV8(PackageTypes packageType, RawPackage package)
            : base(packageType, package)
        {
            FileName = package.ReadString();
            Index = package.ReadBool();
            // Origin is omitted on write when null, so any exception while reading it leaves
            // Origin null instead of failing the package.
            try
            {
                Origin = package.ReadString();
            }
            catch
            {
                Origin = null;
            }
        }

        protected AddFilePackageV8(PackageTypes packageType, long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, byte encryptionType, CompressionType compressionType, Boolean index, string origin)
            : base(packageType, parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, null, null, encryptionType, compressionType, index)
        {
            Origin = origin;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteString(FileName);
            rp.WriteBool(Index);
            // With a null origin the package ends at the index flag, and the reader's catch
            // restores null.
            if (Origin != null)
            {
                rp.WriteString(Origin); 
            }
            return rp;
        }

        public string Origin { get; protected set; }
    }
}
