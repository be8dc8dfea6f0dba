/*
 * Acknowledges success with a header-only package. PackageOrientedStream reuses one shared
 * instance of it for every ok reply.
 */
namespace RSyncLib.DataPackages
{
    public class OperationSuccessfulPackage : DataPackage
    {
        public OperationSuccessfulPackage(RawPackage package)
            : base(PackageTypes.OperationSuccessfulPackage)
        {            
            ThrowIfPackageTypeDiffers(package);
        }

        public OperationSuccessfulPackage()
            : base(PackageTypes.OperationSuccessfulPackage)
        {
        }

        internal override RawPackage GetRawPackage() => new RawPackage((ushort)PackageType);
    }
}
