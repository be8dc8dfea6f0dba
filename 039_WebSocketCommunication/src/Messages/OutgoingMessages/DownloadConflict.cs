/*
 * Payload for a download that hit a conflict: the download Guid, its path and its remaining file
 * ids, plus a nested ConflictedNode giving the clashing node's ids, name, path and its own
 * remaining file ids.
 */
using System;
using System.Collections.Generic;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class DownloadConflict:IContentMessage
    {
        public string Path { get; set; }

        public IList<long> RemainingNodesFileIds { get; set; }

        public ConflictedNode ConflictedNode { get; set; }

        public Guid DownloadGuid { get; set; }
    }

    public class ConflictedNode
    {
        public long ConflictedNodeId { get; set; }
        public long ConflictedFileId { get; set; }

        public string FileName { get; set; }
        
        public string Path { get; set; }

        public IList<long> RemainingFilesIds { get; set; }
    }
}
