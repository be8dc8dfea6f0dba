using ApiControllers;
using SynchDb.Models;
using System;
using System.Collections.Generic;

namespace SynchDb.MultiDatabaseBackup.Impl
{
    /// <summary>
    /// Immutable snapshot of a create request; every field is set once in the constructor.
    /// </summary>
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

        public MultiDbTaskCRUDModel(AddMultiDbTaskAPIModel request, long filterId, IReadOnlyList<long> databaseBackupIds)
        {
            Name = request.Name;
            FilterId = filterId;
            // Throws when the request schedule has no ScheduleId, since Value is read from a
            // nullable.
            ScheduleId = request.Schedule.ScheduleId.Value;
            Encryption = request.Encryption;
            PackageCompression = request.PackagesCompression;
            MaxIncrementalBackups = request.MaxIncrementalBackups;
            // Database ids come from the caller, not from the request.
            DatabasebackupIds = databaseBackupIds;
            // Server, authentication and scope are copied into new objects; a null section in the
            // request throws here.
            Server = CreateFromAPIServer(request.Server);
            Authentication = CreateFromAPIAuth(request.Authentication);
            Scope = CreateFromAPIScope(request.Scope);

        }

        private Scope CreateFromAPIScope(ScopeAPIModel requestScope)
        {
            return new Scope()
            {
                Type = requestScope.Type,
                AutomaticallyAddNewDatabases = requestScope.AutomaticallyAddNewDatabases
            };
        }

        private Server CreateFromAPIServer(ServerAPIModel server)
        {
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
