using System;

namespace BackupManagement.SourceAccess.VSS.CopyDescriptors
{
    /// <summary>
    /// This class serves as transport-container for information about snapshots.
    /// </summary>
    public class ShadowCopyDoneByIBard
    {
        #region Properties

        private System.Guid _shadowCopyId;
        public System.Guid ShadowCopyId
        {
            get { return _shadowCopyId; }
            set { _shadowCopyId = value; }
        }

        #endregion
    }
}
