/*
 * Base of all typed packages. Each one carries its PackageTypes tag, turns itself into a
 * RawPackage for sending, and checks an incoming RawPackage's tag before decoding it.
 */
using System;
using System.Diagnostics.Contracts;
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages
{
    [Serializable]
    public abstract class DataPackage
    {
        PackageTypes _packageType;

        public PackageTypes PackageType
        {
            get { return _packageType; }
            protected set { _packageType = value; }
        }

        public DataPackage(PackageTypes packageType)
        {
            _packageType = packageType;
        }

        internal abstract RawPackage GetRawPackage();

        protected void ThrowIfPackageTypeDiffers(RawPackage package)
        {
            if ((ushort)PackageType != package.PackageType)
            {
                // When a peer's error reply arrives where another type was expected, it is decoded
                // and thrown as ErrorPackageRecievedException rather than reported as a plain type
                // mismatch.
                if (package.PackageType == (ushort)PackageTypes.ErrorPackage)
                {
                    throw new ErrorPackageRecievedException(new ErrorInfoPackage(package));
                }
                else
                {
                    throw new WrongPackageTypeException(package, PackageType);
                }
            }
        }
    }
}
