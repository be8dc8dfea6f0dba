/*
 * Serializes RestoreHistoryActivity through IgnorePropertiesContractResolver with no selectors.
 * The ignore set is therefore empty, and no property is dropped.
 */
using CoreStructure.Activities;
using CoreStructure.RestoreServices;

namespace ActivitiesImpl
{
    public class RestoreHistoryActivitySerializer : NewtonsoftActivitySerializer<RestoreHistoryActivity>, IActivitySerializer<RestoreHistoryActivity>
    {
        protected override Newtonsoft.Json.Serialization.IContractResolver GetContractResolver()
        {
            return IgnorePropertiesContractResolver<RestoreHistoryActivity>.Build(GetNamingStrategy());
        }
    }
}
