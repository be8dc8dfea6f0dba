/*
 * Shape of the basic-listing reply that PublicApiClient.GetBasicFileListing maps with
 * JObject.ToObject; GetFileEncryption and GetFileName read the encrypted and name keys from the
 * same reply.
 */
using System;
namespace Communication.PublicApi
{
    public class BasicListing
    {
        public long FileId { get; set; }
        public string Name { get; set; }
        public string ContentType { get; set; }
        public bool Folder { get; set; }
        public long Size { get; set; }
        public bool Encrypted { get; set; }
        public bool Damaged { get; set; }
        public DateTime ModificationDate { get; set; }
        public DateTime CreationDate { get; set; }
        public int RevisionId { get; set; }
    }
}
