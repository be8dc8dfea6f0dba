/*
 * Completes connection requests coming from the API with data stored for an existing backup task.
 * For a database task it fills the server and authentication fields the request left empty. For a
 * file task it fills the address, authentication and protocol. In both cases the stored login and
 * password are filled in only when the request's target is the task's own target, so stored
 * credentials are never paired with another server or address.
 */
using System;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.FileBackup;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevelLogic.TasksHelpers;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.Models;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using ArgumentNullException = System.ArgumentNullException;
using Credentials = CoreStructure.FunctionalSubsystems.CredentialsStore.Credentials;

namespace HighLevel.TasksHelpers
{
    public class TaskMapper : ITaskMapper
    {
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly ICredentialsStore _credentialsStore;
        private readonly IMultiFileTaskRepository _multiFileTaskRepository;
        private readonly ILogger _logger;
        private readonly IMultiDbTaskReadonlyRepository _readonlyRepo;

        public TaskMapper(IDbOptionsProvider dbOptionsProvider, ICredentialsStore credentialsStore, ILogger logger,
            IMultiDbTaskReadonlyRepository readonlyRepo, IMultiFileTaskRepository multiFileTaskRepository)
        {
            _dbOptionsProvider = dbOptionsProvider;
            _credentialsStore = credentialsStore;
            _logger = logger;
            // Credentials are loaded once here. The database method relies on this load, while the
            // file method reloads before each lookup.
            credentialsStore.LoadAllCredentials();
            _readonlyRepo = readonlyRepo;
            _multiFileTaskRepository = multiFileTaskRepository;
        }

        public async Task<DatabaseListRequest> GetCredentialFromDbTaskId(Guid taskId,
            DatabaseListRequest databaseListRequest)
        {
            var options = _dbOptionsProvider.CreateOptions();
            var multiDbTask = await _readonlyRepo.GetTask(options, taskId);
            // A fresh request is built, so the caller's request is left unchanged.
            var newDbRequest = new DatabaseListRequest
            {
                Authentication = new AuthAPIModel(),
                Server = new ServerInfo()
            };
            // Stays true when the request names no server, because the server then comes wholly
            // from the task. It turns false when the request points elsewhere, and that withholds
            // the stored credentials below.
            var targetMatchesTask = true;
            if (databaseListRequest.Server != null)
                switch (databaseListRequest.Type)
                {
                    case DbmsType.SqlServer:
                        newDbRequest.Server.DbmsType = DbmsType.SqlServer;
                        // A blank name falls back to the task's server. Example: a blank name
                        // takes the task's server and matches. A name of some other server keeps
                        // that name and turns the match off. The comparison ignores case.
                        newDbRequest.Server.Name = string.IsNullOrWhiteSpace(databaseListRequest.Server.Name)
                            ? multiDbTask.ServerInfoSqlServer.Name
                            : databaseListRequest.Server.Name;
                        targetMatchesTask = string.Equals(newDbRequest.Server.Name,
                            multiDbTask.ServerInfoSqlServer?.Name, StringComparison.OrdinalIgnoreCase);
                        break;
                    case DbmsType.Postgres:
                        newDbRequest.Server.DbmsType = DbmsType.Postgres;
                        newDbRequest.Server.Address = string.IsNullOrWhiteSpace(databaseListRequest.Server.Address)
                            ? multiDbTask.ServerInfoPostgres.Address
                            : databaseListRequest.Server.Address;
                        // Port 0 counts as no port and takes the task's port. A match needs both
                        // the address, compared ignoring case, and the port to equal the task's.
                        newDbRequest.Server.Port = databaseListRequest.Server.Port == 0
                            ? multiDbTask.ServerInfoPostgres.Port
                            : databaseListRequest.Server.Port;
                        targetMatchesTask = string.Equals(newDbRequest.Server.Address,
                                                multiDbTask.ServerInfoPostgres?.Address, StringComparison.OrdinalIgnoreCase)
                                            && newDbRequest.Server.Port == multiDbTask.ServerInfoPostgres?.Port;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            else
                switch (databaseListRequest.Type)
                {
                    case DbmsType.SqlServer:
                        newDbRequest.Server.DbmsType = DbmsType.SqlServer;
                        newDbRequest.Server.Name = multiDbTask.ServerInfoSqlServer.Name;
                        break;
                    case DbmsType.Postgres:
                        newDbRequest.Server.DbmsType = DbmsType.Postgres;
                        newDbRequest.Server.Address = multiDbTask.ServerInfoPostgres.Address;
                        newDbRequest.Server.Port = multiDbTask.ServerInfoPostgres.Port;
                        // ForceSslConnection is copied from the task only here, when the request
                        // has no server at all.
                        newDbRequest.Server.ForceSslConnection =
                            multiDbTask.ServerInfoPostgres.ForceSslConnection;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

            Credentials multiDbTaskCredentials = null;
            // Any authentication other than WindowsNT needs the task's credentials id. A task
            // without one fails with ArgumentNullException, even if the request carries its own
            // login.
            if (multiDbTask.Authentication.Type != AuthenticationType.WindowsNT)
            {
                if (multiDbTask.CredentialsId.HasValue)
                    multiDbTaskCredentials = _credentialsStore.TryFindCredentials((int)multiDbTask.CredentialsId.Value);
                else
                {
                    throw new ArgumentNullException(nameof(multiDbTask.CredentialsId));
                }
            }
            else
            {
                // May be overwritten below by the request's type or the task's type.
                newDbRequest.Authentication.Type = AuthenticationType.WindowsNT;
            }

            var storedCredentials = targetMatchesTask ? multiDbTaskCredentials : null;

            if (databaseListRequest.Authentication != null)
            {
                // Login and password are each taken from the request when non-empty, else from the
                // stored credentials, which may be null. Example: a request with a login but an
                // empty password, on the task's own server, keeps its login and gets the stored
                // password.
                if (databaseListRequest.Authentication.Type != AuthenticationType.WindowsNT)
                {
                    newDbRequest.Authentication.Type = databaseListRequest.Authentication.Type;
                    newDbRequest.Authentication.Password = string.IsNullOrEmpty(databaseListRequest.Authentication.Password)
                        ? storedCredentials?.Password
                        : databaseListRequest.Authentication.Password;
                    newDbRequest.Authentication.Login = string.IsNullOrEmpty(databaseListRequest.Authentication.Login)
                        ? storedCredentials?.User
                        : databaseListRequest.Authentication.Login;
                }
                else
                {
                    newDbRequest.Authentication.Type = AuthenticationType.WindowsNT;
                }
            }
            else
            {
                // With no authentication in the request, the task's type is used. The stored login
                // and password are copied only when the target matched.
                newDbRequest.Authentication.Type = multiDbTask.Authentication.Type;
                if (storedCredentials != null)
                {
                    newDbRequest.Authentication.Login = storedCredentials.User;
                    newDbRequest.Authentication.Password = storedCredentials.Password;
                }
            }

            return newDbRequest;
        }

        public async Task<VerifyConnectionRequest> GetCredentialFromFileTaskId(Guid multiFileTaskId,
            VerifyConnectionRequest verifyRequest)
        {
            var newVerifyConnectionRequest = new VerifyConnectionRequest
            {
                Authentication = new NetworkAuthentication()
            };
            var options = _dbOptionsProvider.CreateOptions();
            var multiFileTask = await _multiFileTaskRepository.GetFileTaskWithRelatedDataByRemoteId(multiFileTaskId,
                options);
            _credentialsStore.LoadAllCredentials();
            // A null result passes the explicit cast. Credentials of another type would make the
            // cast fail.
            OrdinaryCredentials currentCredentials =
                multiFileTask.CredentialsId.HasValue
                    ? (OrdinaryCredentials)_credentialsStore.TryFindCredentials(multiFileTask.CredentialsId.Value)
                    : null;
            // An empty request address counts as the task's own address, since it is replaced by
            // that address further down. Otherwise the two addresses must be equal, ignoring case.
            var addressMatchesTask = string.IsNullOrEmpty(verifyRequest.Address)
                                     || string.Equals(verifyRequest.Address, multiFileTask.NetworkAddress,
                                         StringComparison.OrdinalIgnoreCase);
            var storedCredentials = addressMatchesTask ? currentCredentials : null;

            if (verifyRequest.Authentication != null)
            {
                // Only the Credentials type keeps a login and password; any other requested type
                // becomes None.
                if (verifyRequest.Authentication.Type == NetworkAuthenticationType.Credentials)
                {
                    newVerifyConnectionRequest.Authentication.Type = NetworkAuthenticationType.Credentials;

                    // An empty password or login falls back to the stored one when the address
                    // matched, and stays unset otherwise.
                    if (string.IsNullOrEmpty(verifyRequest.Authentication.Password))
                    {
                        if (storedCredentials != null)
                            newVerifyConnectionRequest.Authentication.Password = storedCredentials.Password;
                    }
                    else
                    {
                        newVerifyConnectionRequest.Authentication.Password = verifyRequest.Authentication.Password;
                    }

                    if (string.IsNullOrEmpty(verifyRequest.Authentication.Login))
                    {
                        if (storedCredentials != null)
                            newVerifyConnectionRequest.Authentication.Login = storedCredentials.User;
                    }
                    else
                    {
                        newVerifyConnectionRequest.Authentication.Login = verifyRequest.Authentication.Login;
                    }
                }
                else
                {
                    newVerifyConnectionRequest.Authentication.Type = NetworkAuthenticationType.None;
                }
            }
            else
            {
                // With no authentication in the request, the type depends on whether the task has
                // credentials at all. Login and password are filled only when the address matched,
                // so a different address yields Credentials with both left unset.
                if (currentCredentials != null)
                {
                    newVerifyConnectionRequest.Authentication.Type = NetworkAuthenticationType.Credentials;
                    if (storedCredentials != null)
                    {
                        newVerifyConnectionRequest.Authentication.Login = storedCredentials.User;
                        newVerifyConnectionRequest.Authentication.Password = storedCredentials.Password;
                    }
                }
                else
                {
                    newVerifyConnectionRequest.Authentication.Type = NetworkAuthenticationType.None;
                }
            }
            if (string.IsNullOrEmpty(verifyRequest.Address))
            {
                newVerifyConnectionRequest.Address = multiFileTask.NetworkAddress;
            }
            else
            {
                newVerifyConnectionRequest.Address = verifyRequest.Address;
            }

            // With no protocol in the request, it is inferred from the task's stored address, not
            // the request's. It defaults to SMB unless that address wraps as an FtpLocalPath.
            if(verifyRequest.Protocol == null)
            {
                newVerifyConnectionRequest.Protocol =ProtocolType.SMB;

                var sourceElement = IBardLocalPath.Wrap(multiFileTask.NetworkAddress, _logger);

                if (sourceElement is SmbLocalPath)
                {
                    newVerifyConnectionRequest.Protocol = ProtocolType.SMB;
                }
                if (sourceElement is FtpLocalPath)
                {
                    newVerifyConnectionRequest.Protocol = ProtocolType.FTP;
                }
            }
            else
            {
                newVerifyConnectionRequest.Protocol = verifyRequest.Protocol.Value;
            }

            return newVerifyConnectionRequest;
        }
    }
}
