/*
 * Carries a single bool, FeatureValue, as one byte after a type check on receipt.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public class ChangeRemoteLogoutFeaturePackage : DataPackage
    {
        private bool _featureValue;
        public bool FeatureValue { get { return _featureValue; } }

        public ChangeRemoteLogoutFeaturePackage(RawPackage package)
            : base(PackageTypes.ChangeRemoteLogoutFeaturePackage)
        {
            ThrowIfPackageTypeDiffers(package);
            // ReadBool first checks that one byte is left; BinaryReader.ReadBoolean treats any
            // nonzero byte as true.
            _featureValue = package.ReadBool();
        }

        public ChangeRemoteLogoutFeaturePackage(bool featureValue)
            : base(PackageTypes.ChangeRemoteLogoutFeaturePackage)
        {
            _featureValue = featureValue;
        }

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort)PackageType);
            // BinaryWriter writes true as 1 and false as 0.
            rawPackage.WriteBool(_featureValue);
            return rawPackage;
        }
    }
}
