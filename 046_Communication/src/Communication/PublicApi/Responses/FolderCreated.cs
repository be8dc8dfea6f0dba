/*
 * Reply of PublicApiClient.AddNewFolder, used there under the alias RemoteFile. JObject.ToObject
 * fills these properties using Json.NET's default name matching, which ignores case. So a JSON key
 * such as moddate binds to Moddate, while a key with other spelling leaves the property at its
 * default.
 */
using System;

namespace Communication.PublicApi.Responses
{
    public class FolderCreated
    {
        public long ParentId { get; set; }
        public long FileId { get; set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public bool IsFolder { get; set; }
        public long Size { get; set; }
        public bool Encrypted { get; set; }
        public bool Sync { get; set; }
        public bool TwoWaySync { get; set; }
        public bool Damaged { get; set; }
        public DateTime Moddate { get; set; }
        public DateTime Adddate { get; set; }
        public long Revision { get; set; }
        public long StorageId { get; set; }
        public string FileHash { get; set; }
        public long AccountId { get; set; }
        public string AccountHash { get; set; }
        public long DeletionState { get; set; }
        public string RecoveryState { get; set; }
    }
}
