/*
 * Adds file size and content type to the upload header, appended after the UploadRequestPackage
 * fields in both read and write. Both constructors reject a negative size with ArgumentException;
 * for example, fileSize -1 fails CheckPassedData, while 0 passes.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class UploadFilePackage : UploadRequestPackage
    {
        private long _fileSize;
        public long FileSize { get { return _fileSize; } }

        private string _contentType;
        public string ContentType { get { return _contentType; } }

        public UploadFilePackage(PackageTypes type, RawPackage package) : base(type, package)
        {
            _fileSize = package.ReadInt64();
            _contentType = package.ReadString();
            // The base header is consumed first, so size and content type are read from right
            // after it.
            if (!CheckPassedData()) throw new ArgumentException("Part of recieved data is not valid");            
        }

        public UploadFilePackage(PackageTypes type, string fileName, long fileSize, DateTime lastLocalModificationDate, byte attributes, string contentType, string localPath, string status, byte encryptionType, CompressionType compressionType)
            : base(type, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType, compressionType)
        {
            _fileSize = fileSize;
            _contentType = contentType;
            if (!CheckPassedData()) throw new ArgumentException();
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = base.GetRawPackage();
            rp.WriteInt64(_fileSize);
            rp.WriteString(_contentType);
            return rp;
        }

        /// <summary>
        /// Only the size is checked; the content type is not validated at all.
        /// </summary>
        private bool CheckPassedData()
        {
            bool passed = true;
            if (_fileSize < 0) passed = false;
            return passed;
        }
    }
}
