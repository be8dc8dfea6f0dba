/*
 * Answers the upload overwrite and rename questions from a private behaviour field, which is set
 * to query mode and not changed anywhere in the class.
 */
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

        /// <summary>
        /// Only this initializer assigns the field, so ShouldOverwrite takes the query branch.
        /// </summary>
        private Behaviour overWriteAction = Behaviour.OVERWRITE_QUERY;

        private bool _cancelled = false;
        private bool _shouldChangeName = false;

        public bool ShouldOverwrite(string fileName)
        {
            bool result = false;
            // Query mode returns false and clears the rename flag. The all and never branches
            // return true and false and leave the flag untouched.
            if (overWriteAction == Behaviour.OVERWRITE_QUERY)
            {
                _shouldChangeName = false;
            }
            else
            {
                if (overWriteAction == Behaviour.OVERWRITE_ALL)
                {
                    result = true;
                }
                else if (overWriteAction == Behaviour.OVERWRITE_NEVER)
                {
                    result = false;
                }
            }
            return result;
        }

        public bool ShouldChangeName => _shouldChangeName;

        public bool UserCancelled => _cancelled;
    }
}
