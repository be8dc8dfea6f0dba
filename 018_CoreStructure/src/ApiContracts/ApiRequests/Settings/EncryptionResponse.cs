/*
 * Encryption settings in two shapes. EncryptorConfig holds the key and initialization vector as
 * byte arrays, which Json.NET writes as base64 strings. EncryptorConfigResponse holds them as int
 * arrays, written as arrays of numbers. Both leave out null members when serialized.
 */
using Newtonsoft.Json;

namespace CoreStructure.ApiContracts.ApiRequests.Settings
{    
    public class EncryptionResponse
    {
        public EncryptorConfig Encryptor { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class EncryptorConfig
    {
        public string Path { get; set; }

        public byte[] Key { get; set; }

        public byte[] InitializationVector { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class EncryptorConfigResponse
    {
        public string Path { get; set; }

        public int[] Key { get; set; }

        public int[] InitializationVector { get; set; }
    }
}
