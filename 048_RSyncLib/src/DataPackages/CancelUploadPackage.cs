/*
 * Signals that an upload is cancelled and carries no payload. Only the type header is sent, and
 * the reading constructor checks that header.
 */
namespace RSyncLib.DataPackages
{
	public class CancelUploadPackage : DataPackage
	{
        public CancelUploadPackage(RawPackage package) : base(PackageTypes.CancelUploadPackage)
        {
            ThrowIfPackageTypeDiffers(package);
        }

        public CancelUploadPackage() : base(PackageTypes.CancelUploadPackage)
        {
        }

        internal override RawPackage GetRawPackage() => new RawPackage((ushort)PackageType);
    }
}
