/*
 * Holds the settings of a multi-database backup task as the API receives them. It checks its
 * nested parts and turns the shared settings into one backup request per database name.
 */
using CoreStructure.ApiContracts.ApiRequests;
using ApiControllers.Requests;

namespace ApiControllers
{

    public class AddMultiDbTaskAPIModel
    {
        public string Name { get; set; }

        public ServerAPIModel Server { get; set; }

        public AuthAPIModel Authentication { get; set; }

        public ScopeAPIModel Scope { get; set; }

        public uint MaxIncrementalBackups { get; set; }

        public bool PackagesCompression { get; set; }

        public bool Encryption { get; set; }

        public ScheduleAPIModel Schedule { get; set; }


        /// <summary>
        /// Copies the shared login, password, flags, limit and server name into a request for one
        /// database. Scope is not carried over. A null Schedule gives a null ScheduleId, while a
        /// null Server or Authentication throws NullReferenceException.
        /// </summary>
        public DbBackupRequest CreateSingleDbBackupRequest(string databaseName)
        {
            return new DbBackupRequest()
            {
                DatabaseName = databaseName,
                DatabaseUserName = Authentication.Login,
                DatabaseUserPassword = Authentication.Password,
                Encryption = Encryption,
                MaxIncrementalBackups = MaxIncrementalBackups,
                PackagesCompression = PackagesCompression,
                ScheduleId = Schedule?.ScheduleId,
                ServerName = Server.Name,
            };
        }

        /// <summary>
        /// Schedule is optional here, but Server, Authentication and Scope must be set, or the call
        /// throws NullReferenceException.
        /// </summary>
        public virtual void Validate()
        {
            Server.Validate();
            Authentication.Validate(nameof(Authentication));
            Scope.Validate();
            Schedule?.Validate();
        }
    }
}
