/*
 * Announces a batch of uploads by carrying a single 32-bit upload count after the type header. The
 * count is sent as given, including zero or negative values, and read back the same way.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages
{
    public class MultiUploadPackage : DataPackage
    {
        private int _uploadCount;

        public MultiUploadPackage(RawPackage package) :
            base(PackageTypes.MultiUploadPackage)
        {
            ThrowIfPackageTypeDiffers(package);

            _uploadCount = package.ReadInt32();
        }

        public MultiUploadPackage(int uploadCount):
            base(PackageTypes.MultiUploadPackage)
        {
            _uploadCount = uploadCount;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)this.PackageType);
            result.WriteInt32(this.UploadCount);
            return result;
        }

        #region Attributes

        public int UploadCount => _uploadCount;

        #endregion

    }
}
