/*
 * Carries two byte arrays, a blob and a photo, each as a count followed by the bytes.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages {
    public class UploadThumbPackage : DataPackage {
        private byte[] _blob;
        private byte[] _photo;

        public UploadThumbPackage(RawPackage package)
            : base(PackageTypes.UploadThumbPackage) {

            // A mismatched type is also accepted when the received code equals
            // PackageTypesRollback.UploadThumbPackage; any other type rethrows the
            // WrongPackageTypeException. GetRawPackage writes with this object's PackageType,
            // given to the base as PackageTypes.UploadThumbPackage.
            try {
                ThrowIfPackageTypeDiffers(package);
            } catch (WrongPackageTypeException e) {
                if (e.ReceivedPackage.PackageType != (ushort)PackageTypesRollback.UploadThumbPackage)
                    throw;
            }

            _blob = package.ReadBytesArray();
            _photo = package.ReadBytesArray();
        }

        public UploadThumbPackage(byte[] blob, byte[] photo)
            : base(PackageTypes.UploadThumbPackage) {
            this._blob = blob;
            this._photo = photo;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = new RawPackage((ushort)PackageType);
            // A null blob or photo throws when WriteBytesArray reads its Length.
            rawPackage.WriteBytesArray(_blob);
            rawPackage.WriteBytesArray(_photo);

            return rawPackage;
        }

        public byte[] Blob { get { return _blob; } }
        public byte[] Photo { get { return _photo; } }
    }
}
