/*
 * Carries a comment to attach to a version: a version id, then the comment string. It builds its
 * raw package directly from DataPackage, not through a single-file base. The reading constructor
 * checks the package type, then reads the two fields in write order.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.VersionControlPackages
{
    public class SetVersionCommentPackage : DataPackage
    {
        private readonly long _versionId;
        private readonly string _comment;

        public SetVersionCommentPackage(RawPackage package) : base(PackageTypes.SetVersionCommentPackage)
        {
            ThrowIfPackageTypeDiffers(package);

            // Both fields are readonly and set once, here or in the other constructor.
            _versionId = package.ReadInt64();
            _comment = package.ReadString();
        }

        public SetVersionCommentPackage(long versionId, string comment) : base(PackageTypes.SetVersionCommentPackage)
        {
            _versionId = versionId;
            _comment = comment;
        }

        internal override RawPackage GetRawPackage()
        {
            var p = new RawPackage((ushort)PackageType);

            p.WriteInt64(_versionId);
            p.WriteString(_comment);

            return p;
        }

        public long VersionId { get { return _versionId; } }

        public string Comment { get { return _comment; } }
    }
}
