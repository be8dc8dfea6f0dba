/*
 * Internal form of a multi-database task request, copied from the API model with the schedule id
 * supplied separately.
 */
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace CoreStructure.ServiceModels.MultiDbBackup
{
    public class AddMultiDbTaskModel
    {
        public string Name { get; set; }
        public ServerInfo Server { get; set; }
        public AuthAPIModel Authentication { get; set; }
        public ScopeAPIModel Scope { get; set; }
        /// <summary>
        /// Always true with no setter, so compression cannot be turned off through this model.
        /// </summary>
        public bool PackagesCompression { get => true; }
        public bool Encrypted { get; set; }
        public int BackupsNb { get; set; }
        public long ScheduleId { get; set; }
        public RetentionApiModel Retention { get; set; }
        public string Description { get; set; }

        public AddMultiDbTaskModel(AddMultiDbTaskAPIModel model, long id)
        {
            Name = model.Name;
            Server = model.Server;
            Authentication = model.Authentication;
            Scope = model.Scope;
            Encrypted = model.Encrypted;
            BackupsNb = model.BackupsNb;
            // Taken from the id argument rather than from the API model.
            ScheduleId = id;
            Retention = model.Retention;
            Description = model.Description;
        }

    }
}
