using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System.ComponentModel.DataAnnotations;

#nullable disable

namespace SynchDb.Models
{
    /// <summary>
    /// Stores individual backup server information for SQL Server
    /// </summary>
    public class ServerInfoSqlServer
    {
        /// <summary>
        /// ID of backup server
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Name of backup server
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// SQL Server rows only carry a name. Address, Port and ForceSslConnection are left unset,
        /// and DbmsType is fixed to SqlServer.
        /// </summary>
        public ApiControllers.ServerInfo ToServerInfo() => new ApiControllers.ServerInfo
                                                               {
                                                                   Name = Name,
                                                                   DbmsType = DbmsType.SqlServer
                                                               };
    }
}
