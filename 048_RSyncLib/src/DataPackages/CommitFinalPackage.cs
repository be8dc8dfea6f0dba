/*
 * Sends two revision numbers as Int64 values, the current revision first and the previous one
 * second. The reading constructor expects exactly this order.
 */
namespace RSyncLib.DataPackages
{
    public class CommitFinalPackage : DataPackage
    {
        private readonly long _prevParentRev;
        private readonly long _parentRev;

        public CommitFinalPackage(RawPackage package)
            : base(PackageTypes.CommitFinalPackage)
        {
            ThrowIfPackageTypeDiffers(package);
            // Swapping these two reads would exchange Rev and PrevRev on the receiving side,
            // because GetRawPackage writes _parentRev first.
            _parentRev = package.ReadInt64();
            _prevParentRev = package.ReadInt64();
        }

        public CommitFinalPackage(long prevParentRev, long parentRev)
            : base(PackageTypes.CommitFinalPackage)
        {
            _prevParentRev = prevParentRev;
            _parentRev = parentRev;
        }

        public long PrevRev => _prevParentRev;

        public long Rev => _parentRev;

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort) PackageTypes.CommitFinalPackage);
            rawPackage.WriteInt64(_parentRev);
            rawPackage.WriteInt64(_prevParentRev);
            return rawPackage;
        }
    }
}
