/*
 * Plain holder describing one working copy: the source file path, the working copy path, the
 * shadow copy it came from, its hash and its creation time.
 */
using System;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// Class representing a description of a working copy.
    /// </summary>
    public class WorkingCopyDescription
    {
        private long _copyId;
        /// <summary>
        /// _shadowCopyPath backs the WorkingCopyPath property and _orginalFilePath backs
        /// OriginalFilePath.
        /// </summary>
        private String _orginalFilePath, _shadowCopyPath;
        private Guid _shadowCopyOfOrigin;
        /// <summary>
        /// HashSum returns and stores this array reference itself, so changing the array's bytes
        /// through either side changes the description.
        /// </summary>
        private Byte[] _shadowCopyHashSum;
        private DateTime _creationTime;

        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }

        public Byte[] HashSum
        {
            get { return _shadowCopyHashSum; }
            set { _shadowCopyHashSum = value; }
        }

        public Guid ShadowCopyOfOrigin
        {
            get { return _shadowCopyOfOrigin; }
            set { _shadowCopyOfOrigin = value; }
        }

        public long CopyId
        {
            get { return _copyId; }
            set { _copyId = value; }
        }

        public String OriginalFilePath
        {
            get { return _orginalFilePath; }
            set { _orginalFilePath = value; }
        }

        public String WorkingCopyPath
        {
            get { return _shadowCopyPath; }
            set { _shadowCopyPath = value; }
        }
    }
}
