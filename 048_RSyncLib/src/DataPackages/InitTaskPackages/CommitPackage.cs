using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    /// <summary>
    /// Commits an uploaded file revision. After the single-file fields come the revision, an
    /// optional size, the modification time and the MD5 bytes.
    /// </summary>
    public class CommitPackage : SingleFileOperationPackage
    {
        #region Properties

        /// <summary>
        /// Gets or sets the commit package type.
        /// </summary>
        /// <value>The commit package type.</value>
        protected int commitPackageType;

        /// <summary>
        /// Gets or sets the file size.
        /// </summary>
        public long? FileSize { get; protected set; }

        /// <summary>
        /// Gets or sets the time with which commited file will be setted
        /// </summary>
        /// <value>The last local modification date.</value>
        public DateTime LastLocalModificationDate { get; private set; }

        /// <summary>
        /// Gets or sets the revision.
        /// </summary>
        /// <value>The revision.</value>
        public long Revision { get; private set; }

        /// <summary>
        /// Gets or sets the MD5 checksum.
        /// </summary>
        /// <value>The MD5.</value>
        public byte[] MD5 { get; private set; } 
        #endregion

        #region Constructors

        /// <summary>
        /// A received package defaults to layout 1, which has no file size.
        /// </summary>
        public CommitPackage(RawPackage package) : this(package, 1)
        {
        }

        public CommitPackage(RawPackage package, int intPackageType)
            : this(PackageTypes.CommitPackage, package, intPackageType)
        {
        }

        protected CommitPackage(long fileId, long revision, DateTime lastLocalModificationDate, byte[] md5)
            : this(PackageTypes.CommitPackage, fileId, revision, lastLocalModificationDate, md5)
        {
        }

        protected CommitPackage(PackageTypes packageType, RawPackage package, int intPackageType)
            : base(packageType, package)
        {
            commitPackageType = intPackageType;
            // The file id is already consumed by the base constructor, so only the commit fields
            // are left to read.
            ReadParametersFromPackage(package);
        }

        protected CommitPackage(PackageTypes packageType, long fileId, long revision, DateTime lastLocalModificationDate, byte[] md5)
            : base(packageType, fileId)
        {
            // Packages built locally always use layout 1, so the inline size is never written for
            // them.
            commitPackageType = 1;
            Revision = revision;
            LastLocalModificationDate = lastLocalModificationDate;
            MD5 = md5;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the package transportable throw the network
        /// </summary>
        /// <returns>Raw package which can be send to netstream.</returns>
        internal override RawPackage GetRawPackage()
        {
            return WriteParametersToPackage();
        }

        protected void ReadParametersFromPackage(RawPackage package)
        {
            //Data extraction from RawPackage which is common for all version of this package type
            Revision = package.ReadInt64();

            if (commitPackageType == 2)
            {
                FileSize = package.ReadInt64();
            }

            // The time is stored as DateTime.ToBinary, which keeps its Kind, and is restored with
            // FromBinary.
            LastLocalModificationDate = DateTime.FromBinary(package.ReadInt64());
            MD5 = package.ReadBytesArray();
        }

        protected RawPackage WriteParametersToPackage()
        {
            RawPackage rp = base.GetRawPackage();

            rp.WriteInt64(Revision);

            if (commitPackageType == 2)
            {
                // Layout 2 needs a size, so writing fails rather than sending an incomplete
                // package.
                if (!FileSize.HasValue) throw new System.IO.InvalidDataException("FileSize cannot be null");
                rp.WriteInt64(FileSize.Value);
            }

            rp.WriteInt64(LastLocalModificationDate.ToBinary());
            rp.WriteBytesArray(MD5);

            return rp;
        }
        #endregion
    }

    /// <summary>
    /// V2 places the file size at the end of the package instead of inline after the revision.
    /// </summary>
    public class CommitPackageV2 : CommitPackage
    {
        public CommitPackageV2(RawPackage package)
            : base(PackageTypes.CommitPackageV2, package, 1)
        {
            // Read after all the base commit fields, because the base uses layout 1 here.
            FileSize = package.ReadInt64();
        }
        
        public CommitPackageV2(long fileId, long fileSize, long revision, DateTime lastLocalModificationDate, byte[] md5)
            : base(PackageTypes.CommitPackageV2, fileId, revision, lastLocalModificationDate, md5)
        {
            FileSize = fileSize;
        }

        internal override RawPackage GetRawPackage()
        {
            // The check runs before serializing so that no partial package is produced.
            if (!FileSize.HasValue) throw new System.IO.InvalidDataException("FileSize cannot be null");
            RawPackage rp = base.GetRawPackage();
            rp.WriteInt64(FileSize.Value);
            return rp;
        }
    }
}
