/*
 * Request body that lists file ids with their known revisions. Newtonsoft.Json serializes it under
 * the fileRevisions, fileId and revision names, and RemoteServiceClient.CheckRevisions posts it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Communication.FilesMicroService.Requests
{
    public class FileRevisionRequest
    {
        [JsonProperty(PropertyName ="fileId")]
        public long FileId { get; set; }

        [JsonProperty(PropertyName = "revision")]
        public long Revision {get;set;}
    }

    public class FilesRevisionsRequest
    {
        [JsonProperty(PropertyName = "fileRevisions")]
        public List<FileRevisionRequest> FilesRevisions = new List<FileRevisionRequest>(); 
    }
}
