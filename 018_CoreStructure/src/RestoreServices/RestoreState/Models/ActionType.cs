/*
 * Names an action kind and the parameters it operates on; null parameter properties are omitted
 * from JSON.
 */
using CoreStructure.RestoreServices.RestoreState.Enums;
using Newtonsoft.Json;

namespace CoreStructure.RestoreServices.RestoreState.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ActionType
    {
        public ActionTypeEnum Name { get; set; }
        public ActionParams Params { get; set; }

    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ActionParams
    {
        public string DatabaseName { get; set; }
        public string RootFileItemName { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// FileId is a non-nullable long, so it is always serialised, as zero when unset.
        /// </summary>
        public long FileId { get; set; }

    }
}
