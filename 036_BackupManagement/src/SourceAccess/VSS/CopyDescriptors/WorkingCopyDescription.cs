/*
 * Plain mutable holder for one working copy: numeric id, original and working-copy file paths, the
 * GUID of the snapshot it came from, a hash sum and a creation time, with no validation or logic.
 */
using System;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// This class serves as transport-container for information about working copies.
    /// </summary>
    public class WorkingCopyDescription
    {
        #region Properties

        private long _copyId;

        private string _orginalFilePath;

        /// <summary>
        /// Backs WorkingCopyPath.
        /// </summary>
        private string _shadowCopyPath;

        private Guid _shadowCopyOfOrigin;

        /// <summary>
        /// Backs HashSum; the getter and setter pass the array reference through, so every holder
        /// shares and can change the same bytes.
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

        public string OriginalFilePath
        {
            get { return _orginalFilePath; }
            set { _orginalFilePath = value; }
        }

        public string WorkingCopyPath
        {
            get { return _shadowCopyPath; }
            set { _shadowCopyPath = value; }
        }

        #endregion
    }
}
