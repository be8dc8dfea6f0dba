/*
 * Decides whether an upload may overwrite an existing remote file, based on a behaviour that
 * starts as OVERWRITE_QUERY. In that mode ShouldOverwrite clears the rename flag and returns
 * false. Only OVERWRITE_ALL would make it return true.
 */
using System;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.Utils
{
    public class UploadOverwriteDecisionProvider : IUploadOverwriteDecisionProvider
    {
        enum Behaviour
        {
            OVERWRITE_NEVER,
            OVERWRITE_ALL,
            OVERWRITE_QUERY
        }

        private Behaviour overWriteAction = Behaviour.OVERWRITE_QUERY;

        private bool _cancelled;

        private bool _shouldChangeName;

        public bool ShouldOverwrite(String fileName)
        {
            // Starts at false, so OVERWRITE_QUERY and OVERWRITE_NEVER both return false, and only
            // OVERWRITE_ALL changes it.
            bool ifOWrite = false;
            if (overWriteAction == Behaviour.OVERWRITE_QUERY) 
            { 
                _shouldChangeName = false;
            }
            if (overWriteAction == Behaviour.OVERWRITE_ALL) 
            {
                ifOWrite = true; 
            } else if (overWriteAction == Behaviour.OVERWRITE_NEVER) 
            {
                ifOWrite = false; 
            }
            return ifOWrite;
        }

        public bool ShouldChangeName
        {
            get { return _shouldChangeName; }
        }

        public bool UserCancelled
        {
            get { return _cancelled; }
        }
    }
}
