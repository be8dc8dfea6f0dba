/*
 * One segment of the path returned by PublicApiClient.GetFilePath, with the file id kept as a
 * string.
 */
using Newtonsoft.Json;

namespace Communication.PublicApi.Responses
{
    public class PathResponse
    {
        [JsonProperty(PropertyName = "fileId")]
        public string FileId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
