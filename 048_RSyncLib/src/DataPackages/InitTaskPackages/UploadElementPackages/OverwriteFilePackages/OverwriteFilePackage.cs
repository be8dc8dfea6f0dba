/*
 * Base of the overwrite file packages. After the UploadFilePackage fields it writes the ID of the
 * file being overwritten as 64 bits, and the raw constructor reads it back at that point. The
 * versioning flag, comment and apply-comment flag are held here with defaults of false, empty and
 * false, but this class does not serialize them. V2, V3, V4, V6 and V7 pass those defaults.
 */
using System;



namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    public abstract class OverwriteFilePackage : UploadFilePackage
    {
        #region Fields

        private readonly long _fileId;
        /// <summary>
        /// Protected rather than readonly, so a subclass's raw constructor can assign these after
        /// this constructor has run, as V8 does.
        /// </summary>
        protected bool isVersioningSuppressed = false;
        protected bool isCommentToBeApplied = false;
        protected string comment = "";
        #endregion

        protected OverwriteFilePackage(PackageTypes type, RawPackage package):
            base(type, package)
        {
            _fileId = package.ReadInt64();
        }

        protected OverwriteFilePackage(PackageTypes type, long fileId, string fileName, long fileSize,
            DateTime lastLocalModificationDate, byte attributes, string contentType, string localPath, 
            string status, byte encryptionType, CompressionType compressionType,
            bool isVersioningSuppressed, string comment, bool isCommentToBeApplied) :
            base(type, fileName, fileSize, lastLocalModificationDate, attributes, contentType, localPath, 
                status, encryptionType, compressionType)
        {
            _fileId = fileId;
            this.isVersioningSuppressed = isVersioningSuppressed;
            this.comment = comment;
            this.isCommentToBeApplied = isCommentToBeApplied;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();
            // Appended after all UploadFilePackage fields, matching the point where the raw
            // constructor reads it.
            result.WriteInt64(_fileId);
            return result;            
        }

        #region Attributes

        public long FileId => _fileId;
        public bool IsVersioningSuppressed => isVersioningSuppressed;
        public string Comment => comment;
        public bool IsCommentToBeApplied => isCommentToBeApplied;

        #endregion
    }
}
