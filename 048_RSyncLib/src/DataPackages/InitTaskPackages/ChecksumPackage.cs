/*
 * A single-file request with no fields of its own; only its package type sets it apart from
 * SingleFileOperationPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages {

    public class ChecksumPackage : SingleFileOperationPackage {
        public ChecksumPackage(RawPackage package) : base(PackageTypes.ChecksumPackage, package) { }
        public ChecksumPackage(long fileId) : base(PackageTypes.ChecksumPackage, fileId) { }
    }
}
