/*
 * Root of the SSN packages. The raw constructor checks the package type and then reads the SSN
 * GUID. GetRawPackage starts a new RawPackage with the type code and GUID, which the subclasses
 * here extend by calling base first.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public abstract class GuidSSNPackage : DataPackage
    {
        public Guid SsnGuid { get; private set; }

        public GuidSSNPackage(PackageTypes packageType, RawPackage package) : base(packageType)
        {
            ThrowIfPackageTypeDiffers(package);

            SsnGuid = new Guid(package.ReadBytesArray());
        }

        public GuidSSNPackage(PackageTypes packageType, Guid ssnGuid) : base(packageType)
        {
            SsnGuid = ssnGuid;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((UInt16)PackageType);

            package.WriteBytesArray(this.SsnGuid.ToByteArray());

            return package;
        }
    }
}
