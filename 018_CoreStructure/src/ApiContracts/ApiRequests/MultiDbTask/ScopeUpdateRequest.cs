/*
 * Adds a nullable flag to ScopeAPIModel. Under the ShouldSerialize convention the flag is read in
 * but never written out.
 */
using ApiControllers;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class ScopeUpdateRequest : ScopeAPIModel
    {
        public bool? DeleteMissingDatabasesFromTask { get; set; }

        public bool ShouldSerializeDeleteMissingDatabasesFromTask()
        {
            return false;
        }
    }
}
