/*
 * Reports one error code per uploaded item, packing each code into a single byte of one array.
 */
using System.Linq;

namespace RSyncLib.DataPackages
{
    public class MultiUploadResults : DataPackage
    {
        private ErrorCodes[] _errorCodes;
        public MultiUploadResults(RawPackage package)
            : base(PackageTypes.MultiUploadResults)
        {
            ThrowIfPackageTypeDiffers(package);
            // Each received byte becomes one ErrorCodes value, so the array length equals the
            // number of results.
            _errorCodes = package.ReadBytesArray().Select(arg => (ErrorCodes)arg).ToArray();
        }

        public MultiUploadResults(ErrorCodes[] errorCodes)
            : base(PackageTypes.MultiUploadResults)
        {
            _errorCodes = errorCodes;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteBytesArray((_errorCodes ?? new ErrorCodes[0]).Select(code => (byte)code).ToArray());
            return package;
        }

        public ErrorCodes[] ErrorCodes => _errorCodes;
    }
}
