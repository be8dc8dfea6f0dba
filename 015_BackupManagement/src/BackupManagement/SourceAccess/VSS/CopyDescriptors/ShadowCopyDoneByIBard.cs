using System;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// Class representing shadow copies (done by Ibard) on the disk Ibard uses as a data source.
    /// This class allows the database and the shadow copies to
    /// be consistent (no shadow copies that would not be in the database or vice versa - 
    /// shadow copies are paired with database entries).
    /// </summary>
    public class ShadowCopyDoneByIBard
    {
        /// <summary>
        /// Holds only the snapshot Guid; pairing with database entries is kept by the code that
        /// fills it.
        /// </summary>
        private Guid _shadowCopyId;

        public Guid ShadowCopyId
        {
            get { return _shadowCopyId; }
            set { _shadowCopyId = value; }
        }
    }
}
