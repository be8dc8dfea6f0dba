/*
 * Carries a file id plus an Int64 revision, placed after SingleFileOperationPackage's fields in
 * both directions.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class DeleteWithRevisionCheckPackage : SingleFileOperationPackage
    {
        private readonly long _revision;

        public DeleteWithRevisionCheckPackage(RawPackage package) : base(PackageTypes.DeleteWithRevisionCheckPackage, package) {
            // Read straight after the base constructor's fields; GetRawPackage writes Revision in
            // the same position.
            _revision = package.ReadInt64();
        }

        public DeleteWithRevisionCheckPackage(long fileId, long revision) : base(PackageTypes.DeleteWithRevisionCheckPackage, fileId) {
            _revision = revision;
        }

        public long Revision
        {
            get { return _revision; }
        }

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = base.GetRawPackage();
            rawPackage.WriteInt64(Revision);
            return rawPackage;
        }
    }
}
