/*
 * Shared header for add and overwrite upload requests of files and directories. Its layout depends
 * on the concrete PackageTypes value. V2 and V3 types carry the name, modification date,
 * attributes, an optional local path behind a presence flag, and the status; later types carry
 * only date and attributes. An encryption byte follows for all but the V2 types, and a compression
 * byte only for the V6 file types. Subclasses call this constructor first so the header is
 * consumed before their own fields, and their GetRawPackage appends to the package returned here.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class UploadRequestPackage : DataPackage
    {
        /// <summary>
        /// Values for the encryption byte. V2 packages carry no such byte and are treated as
        /// NonEncrypted.
        /// </summary>
        protected const byte NonEncrypted = 0;
        protected const byte Encrypted = 1;

        private string _fileName;
        public string FileName { get { return _fileName; } protected set { _fileName = value; } }

        private DateTime _lastLocalModificationDate;
        public DateTime LastLocalModificationDate { get { return _lastLocalModificationDate; } }

        private byte _attributes;
        public byte Attributes { get { return _attributes; } }

        private string _localPath;
        public string LocalPath { get { return _localPath; } }

        private string _status;
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status { get { return _status; } }

        private byte _encryptionType;
        public byte EncryptionType { get { return _encryptionType; } }

        private CompressionType _compressionType;

        public UploadRequestPackage(PackageTypes type, RawPackage package) : base(type)
        {
            ThrowIfPackageTypeDiffers(package);

            // For example, AddFilePackageV3 takes this branch and reads the name here.
            // AddFilePackageV4 skips it and leaves FileName null for its own constructor to fill
            // from the tail.
            if (type == PackageTypes.AddDirectoryPackageV2 || type == PackageTypes.AddFilePackageV2 || type == PackageTypes.OverwriteFilePackageV2 || type == PackageTypes.AddDirectoryPackageV3 || type == PackageTypes.AddFilePackageV3 || type == PackageTypes.OverwriteFilePackageV3 || type == PackageTypes.OverwriteDirectoryPackageV2 || type == PackageTypes.OverwriteDirectoryPackageV3)
            {
                _fileName = package.ReadString();
                _lastLocalModificationDate = DateTime.FromBinary(package.ReadInt64());
                _attributes = package.ReadByte();
                // A false flag means no path was sent, and LocalPath stays null.
                if (package.ReadBool()) _localPath = package.ReadString();
                _status = package.ReadString();
            }
            else
            {
                _fileName = null;
                // The date travels as the Int64 from DateTime.ToBinary, and FromBinary restores it
                // with its Kind.
                _lastLocalModificationDate = DateTime.FromBinary(package.ReadInt64());
                _attributes = package.ReadByte();
                _localPath = null;
                _status = null;
            }

            // For Type V2 set to default value
            if (type == PackageTypes.AddDirectoryPackageV2 || type == PackageTypes.AddFilePackageV2 || type == PackageTypes.OverwriteFilePackageV2 || type == PackageTypes.OverwriteDirectoryPackageV2)
            {
                _encryptionType = NonEncrypted;
            }
            else
            {
                _encryptionType = package.ReadByte();
            }

            // For V6 file types
            if (type == PackageTypes.AddFilePackageV6 || type == PackageTypes.OverwriteFilePackageV6)
            {
                // The byte is cast straight to CompressionType without a range check.
                _compressionType = (CompressionType)package.ReadByte();
            }
            else
            {
                // Every type other than the two V6 file types has no compression byte and defaults
                // to Uncompressed.
                _compressionType = CompressionType.Uncompressed;
            }

            if (!CheckPassedData()) throw new ArgumentException("Part of recieved data is not valid");            
        }

        public UploadRequestPackage(PackageTypes type, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType, CompressionType compressionType)
            : base(type)
        {
            _fileName = fileName;
            _lastLocalModificationDate = lastLocalModificationDate;
            _attributes = attributes;
            _localPath = localPath;
            _status = status;
            _encryptionType = encryptionType;
            _compressionType = compressionType;

            if (!CheckPassedData()) throw new ArgumentException("Arguments not valid");            
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage rp = new RawPackage((ushort)PackageType);
                        
            // Only for V2 and V3 versions
            if (PackageType == PackageTypes.AddDirectoryPackageV2 || PackageType == PackageTypes.AddFilePackageV2 || PackageType == PackageTypes.OverwriteFilePackageV2 || PackageType == PackageTypes.AddDirectoryPackageV3 || PackageType == PackageTypes.AddFilePackageV3 || PackageType == PackageTypes.OverwriteFilePackageV3 || PackageType == PackageTypes.OverwriteDirectoryPackageV2 || PackageType == PackageTypes.OverwriteDirectoryPackageV3)
            {
                rp.WriteString(_fileName);
                rp.WriteInt64(_lastLocalModificationDate.ToBinary());
                rp.WriteByte(_attributes);
                // A presence flag goes before the path so the reader knows whether a string
                // follows; a null path costs only the false flag.
                if (_localPath != null)
                {
                    rp.WriteBool(true);
                    rp.WriteString(_localPath);
                }
                else
                {
                    rp.WriteBool(false);
                }
                rp.WriteString(_status);
            }
            else
            {
                rp.WriteInt64(_lastLocalModificationDate.ToBinary());
                rp.WriteByte(_attributes);
            }

            // Newer than V2 version are encryption aware
            if (PackageType != PackageTypes.AddDirectoryPackageV2 && PackageType != PackageTypes.AddFilePackageV2 && PackageType != PackageTypes.OverwriteFilePackageV2 && PackageType != PackageTypes.OverwriteDirectoryPackageV2)
            {
                // Written for V3 and later, matching the reader, which skips the byte only for the
                // four V2 types.
                rp.WriteByte(_encryptionType);
            }

            // V6 file versions are compression aware
            if (PackageType == PackageTypes.AddFilePackageV6 || PackageType == PackageTypes.OverwriteFilePackageV6)
            {
                // Only the V6 file types write this byte, so compression given to any other type
                // is not sent.
                rp.WriteByte((byte)_compressionType);
            }
            return rp;
        }

        /// <summary>
        /// Returns true in every case, so the calls in both constructors never throw.
        /// </summary>
        private bool CheckPassedData()
        {
            return true;
        }
    }
}
