/*
 * Defines NumberOfBackups, the only retention kind for multi-database task requests.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public enum RetentionType
    {
        NumberOfBackups,
    }
}
