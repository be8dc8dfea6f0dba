/*
 * Requests moving one file under a new parent. After the base file fields it carries the new
 * parent id as an Int64 and an override flag as one byte.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages
{

    public class MoveFilePackage : SingleFileOperationPackage
    {
        private long _newParentId;
        private bool _override;

        public MoveFilePackage(RawPackage package) : base(PackageTypes.MoveFilePackage, package) {
            // The order matters: parent id first, then the flag, the same order GetRawPackage
            // appends them.
            _newParentId = package.ReadInt64();
            _override = package.ReadBool();
        }

        public MoveFilePackage(long fileId, long newParentId, bool useOverride) : base(PackageTypes.MoveFilePackage, fileId) {
            _newParentId = newParentId;
            _override = useOverride;
        }

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = base.GetRawPackage();
            rawPackage.WriteInt64(_newParentId);
            rawPackage.WriteBool(_override);
            return rawPackage;
        }

        public long NewParentId { get { return _newParentId; } }

        public bool Override 
        {
            get{ return _override; }
        }

    }
}
