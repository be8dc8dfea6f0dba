/*
 * Immutable holder for an optional parent folder cloud id given at construction, which may be
 * null.
 */
using CoreStructure.MultiTaskTransferInformation;
using NLog;

namespace CoreStructure
{
    public class RootNodeExtraCreationParameters
    {
        public RootNodeExtraCreationParameters(long? parentFolderCloudId)
        {
            ParentFolderCloudId = parentFolderCloudId;
        }

        public long? ParentFolderCloudId { get; }
    }
}
