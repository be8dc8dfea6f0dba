
/*
 * Upload overwrite decision provider with fixed answers: ShouldOverwrite ignores the file name,
 * ShouldChangeName is set once, and UserCancelled is always false.
 */
namespace CoreStructure.TransferTasksManagement
{
    public class ConstOverwriteDecisionProvider : IUploadOverwriteDecisionProvider
    {
        private readonly bool _shouldOverwrite;

        public bool ShouldOverwrite(string fileName)
        {
            return _shouldOverwrite;
        }

        public bool ShouldChangeName { get; }

        public bool UserCancelled { get; } = false;

        public ConstOverwriteDecisionProvider(bool shouldChangeName, bool shouldOverwrite)
        {
            ShouldChangeName = shouldChangeName;
            _shouldOverwrite = shouldOverwrite;
        }
    }
}
