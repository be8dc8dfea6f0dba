using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores individual backup server information for Postgres
    /// </summary>
    public class ServerInfoPostgres
    {
        /// <summary>
        /// ID of backup server
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Name of backup server
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// Port of backup server
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// Whether connection to backup server will require SSL, required for cloud servers
        /// </summary>
        public bool ForceSslConnection { get; set; }

        /// <summary>
        /// Builds the API contract with DbmsType fixed to Postgres. Name is left unset because this
        /// table has no name column.
        /// </summary>
        public ApiControllers.ServerInfo ToServerInfo() => new ApiControllers.ServerInfo 
                                                               {
                                                                   Address = Address,
                                                                   Port = Port,
                                                                   ForceSslConnection = ForceSslConnection,
                                                                   DbmsType = DbmsType.Postgres
                                                               };
    }
}
