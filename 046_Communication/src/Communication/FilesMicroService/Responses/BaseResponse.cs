/*
 * Models for JSON replies of the storage API, read by Newtonsoft.Json, where JsonProperty maps
 * each wire name onto a C# member. BaseResponse and DirectoryResponse describe a nested folder
 * tree, and ElementResponse describes a single element with its children. The remaining classes
 * carry revision, special-folder, app-data and sharing replies. Members without JsonProperty are
 * matched by their own names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Communication.FilesMicroService.Responses
{
    public class BaseResponse
    {
        [JsonProperty(PropertyName = "elementId")]
        public long ElementId { get; set; }

        [JsonProperty(PropertyName = "elementParentId")]
        public long? ElementParentId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        
        /// <summary>
        /// The damaged flag is read from isDamaged here, while ElementResponse reads it from
        /// damaged.
        /// </summary>
        [JsonProperty(PropertyName = "isDamaged")]
        public bool IsDamaged { get; set; }
        
        [JsonProperty(PropertyName = "revision")]
        public long Revision { get; set; }
    }

    public class DirectoryResponse : BaseResponse
    {
        [JsonProperty(PropertyName = "files")]
        public List<BaseResponse> Files = new List<BaseResponse>();

        /// <summary>
        /// DirectoryResponse nests itself, so a reply can describe a tree of any depth. Files at
        /// each level are plain BaseResponse entries.
        /// </summary>
        [JsonProperty(PropertyName = "subdirectories")]
        public List<DirectoryResponse> SubDirectories = new List<DirectoryResponse>();
    }

    public class ElementResponse
    {
        /// <summary>
        /// The wire name fileId fills ElementId for folders as well as files.
        /// </summary>
        [JsonProperty(PropertyName = "fileId")]
        public long ElementId { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "contentType")]
        public string ContentType { get; set; }
        [JsonProperty(PropertyName = "folder")]
        public bool IsFolder { get; set; }
        [JsonProperty(PropertyName = "size")]
        public long Size { get; set; }
        [JsonProperty(PropertyName = "encrypted")]
        public bool Encrypted { get; set; }
        [JsonProperty(PropertyName = "damaged")]
        public bool Damaged { get; set; }
        [JsonProperty(PropertyName = "modificationDate")]
        public DateTime? ModDate { get; set; }
        [JsonProperty(PropertyName = "creationDate")]
        public DateTime? AddDate { get; set; }
        [JsonProperty(PropertyName = "revision")]
        public long Revision { get; set; }

        /// <summary>
        /// NotExist has no wire-name attribute. RemoteServiceClient sets it true through the
        /// constructor when a lookup returns 404.
        /// </summary>
        public bool NotExist { get; set; }
        [JsonProperty(PropertyName = "children")]
        public List<ElementResponse> Children = new List<ElementResponse>();

        /// <summary>
        /// The only constructor takes a parameter, so Newtonsoft.Json calls it during
        /// deserialization. It binds notExist by name and passes false when the reply has no such
        /// key.
        /// </summary>
        public ElementResponse(bool notExist)
        {
            NotExist = notExist;
        }
    }

    public class FileRevisionResponse
    {
        /// <summary>
        /// Both values are nullable, so a missing fileId or revision deserializes to null rather
        /// than 0.
        /// </summary>
        [JsonProperty(PropertyName = "fileId")]
        public long? FileId { get; set; }

        [JsonProperty(PropertyName = "revision")]
        public long? Revision {get;set;}
    }

    public class FilesRevisionsResponse
    {
        [JsonProperty(PropertyName = "fileRevisions")]
        public List<FileRevisionResponse> FilesRevisions = new List<FileRevisionResponse>();
    }

    public class SpecialFoldersResponse
    {
        [JsonProperty(PropertyName = "specialFolders")]
        public SpecialFolders SpecialFolders { get; set;}
    }
    public class SpecialFolders
    {
        /// <summary>
        /// These ids are non-nullable, so a key missing from the reply deserializes to 0.
        /// </summary>
        [JsonProperty(PropertyName = "root")]
        public long RootDirectoryId { get; set; }
        
        [JsonProperty(PropertyName = "mobile")]
        public long MobileDirectoryId { get; set; }
        
        [JsonProperty(PropertyName = "sync")]
        public long SyncDirectoryId { get; set; }
        
        [JsonProperty(PropertyName = "home")]
        public long HomeDirectoryId { get; set; }

        [JsonProperty(PropertyName = "appData")]
        public long AppDataDirectoryId { get; set; }
    }

    public class AppDataResponse
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }
    }

    /// <summary>
    /// ShareResponse has no JsonProperty attributes, so UrlHash and SharingLink bind by their
    /// property names.
    /// </summary>
    internal class ShareResponse
    {
        public string UrlHash { get; set; }
        public string SharingLink { get; set; }
    }

    public class InternalShareResponse
    {
        [JsonProperty(PropertyName = "users")]
        public InternalShare[] InternalShare { get; set; }
    }
    
    public class InternalShare
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        
        [JsonProperty(PropertyName = "hash")]
        public string Hash { get; set; }
        
        [JsonProperty(PropertyName = "writePrivilege")]
        public bool WritePrivilege { get; set; }
    }

    public class ShareOutsideResponse
    {
        [JsonProperty(PropertyName = "expirationDate")]
        public DateTime ExpirationDate { get; set; }
        
        [JsonProperty(PropertyName = "shareDate")]
        public DateTime ShareDate { get; set; }
        
        [JsonProperty(PropertyName = "urlHash")]
        public string UrlHash { get; set; }
        
        [JsonProperty(PropertyName = "sharingLink")]
        public string SharingLink { get; set; }

        [JsonProperty(PropertyName = "hasPassword")]
        public bool HasPassword { get; set; }
    }
}
