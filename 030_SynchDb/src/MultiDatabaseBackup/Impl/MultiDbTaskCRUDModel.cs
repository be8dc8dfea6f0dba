/*
 * Builds a read-only snapshot of a multi-database backup task from an API add request, a filter id
 * and a list of backup task ids. The constructor copies the scalar settings directly and turns the
 * request's server and scope into the local Server and Scope types through private helpers. From
 * authentication it keeps only the type.
 */
using ApiControllers;
using SynchDb.Models;
using System;
using System.Collections.Generic;

namespace SynchDb.MultiDatabaseBackup.Impl
{
    public class MultiDbTaskCRUDModel
    {
        public readonly long ScheduleId;
        public readonly long FilterId;
        public readonly string Name;
        public readonly bool Encryption;
        public readonly bool PackageCompression;
        public readonly uint MaxIncrementalBackups;
        public readonly IReadOnlyList<long> DatabasebackupIds;
        public readonly Server Server;
        public readonly Auth Authentication;
        public readonly Scope Scope;

        public MultiDbTaskCRUDModel(ServiceAddModel request, long filterId, IReadOnlyList<long> databaseBackupIds)
        {
            Name = request.Name;
            FilterId = filterId;
            ScheduleId = request.ScheduleId;
            Encryption = request.Encrypted;
            PackageCompression = request.PackagesCompression;
            DatabasebackupIds = databaseBackupIds;
            Server = CreateFromAPIServer(request.Server);
            // Only the authentication type is carried over; the request's login and password are
            // not copied into this model.
            Authentication = new Auth { Type = request.AuthenticationType };
            Scope = CreateFromAPIScope(request.Scope);

        }

        private Scope CreateFromAPIScope(ScopeAPIModel requestScope)
        {
            return new Scope()
            {
                Type = requestScope.Type,
                AutomaticallyAddNewDatabases = requestScope.AutomaticallyAddNewDatabases == true
            };
        }

        private Server CreateFromAPIServer(ServerInfo server)
        {
            // Only the server name is copied from the API server info.
            return new Server()
            {
                Name = server.Name                
            };
        }

        private Auth CreateFromAPIAuth(ApiControllers.Requests.AuthAPIModel auth)
        {
            return new Auth()
            {
                Login = auth.Login,
                Password = auth.Password,
                Type = auth.Type
            };
        }
    }
}
