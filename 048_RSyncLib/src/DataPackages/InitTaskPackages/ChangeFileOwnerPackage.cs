/*
 * Carries a request to change a file's owner: the single-file base data, then the new owner's name
 * as a string. The name is read and written in that order.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class ChangeFileOwnerPackage : SingleFileOperationPackage
    {
        public string OwnerName { get; private set; }

        public ChangeFileOwnerPackage(long fileId, string newFileOwner)
            : base(PackageTypes.ChangeFileOwnerPackage, fileId)
        {
            OwnerName = newFileOwner;
        }

        public ChangeFileOwnerPackage(RawPackage package)
            : base(PackageTypes.ChangeFileOwnerPackage, package)
        {
            ThrowIfPackageTypeDiffers(package );
            // The owner name is the last field and follows whatever the base constructor has
            // already read.
            OwnerName = package.ReadString();
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteString(OwnerName);
            return rp;
        }
    }
}
