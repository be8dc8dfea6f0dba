/*
 * Version 7 overwrite package appends a 12-byte encryption nonce after the file ID and lets the
 * caller pick compression. The nonce is checked and copied on construction, read as exactly 12
 * bytes from the wire, and copied again on each Nonce read, so the internal array is never handed
 * out.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    public class OverwriteFilePackageV7 : OverwriteFilePackage
    {
        private readonly byte[] _nonce;
        public OverwriteFilePackageV7(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV7, package)
        {
            _nonce = package.ReadBytes(12);
        }

        public OverwriteFilePackageV7(long fileId, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, CompressionType compression, byte[] nonce) :
            base(PackageTypes.OverwriteFilePackageV7, fileId, null, fileSize, lastLocalModificationDate,
                attributes, contentType, null, null, encryptionType, compression, false, "", false)
        {
            // For packages built from fields, this check keeps _nonce at exactly 12 bytes, which
            // both GetRawPackage and the Nonce getter rely on.
            if (nonce == null || nonce.Length != 12)
            {
                throw new ArgumentException("Nonce must be exactly 12 bytes long", nameof(nonce));
            }

            _nonce = new byte[12];
            Array.Copy(nonce, _nonce, 12);
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();
            result.WriteBytes(_nonce);
            return result;
        }

        /// <summary>
        /// Gets the encryption nonce.
        /// </summary>
        /// <value>12 bytes nonce.</value>
        public byte[] Nonce
        {
            get
            {
                byte[] result = new byte[12];
                Array.Copy(_nonce, result, 12);
                return result;
            }
        }
    }
}
