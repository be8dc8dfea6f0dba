/*
 * Picks the source connection by the runtime type of the path: network share first, then FTP, and
 * anything else as a mounted drive. The network queue is built once in the constructor and shared
 * by all share connections. FTP and mounted-drive connections are created new on each call. The
 * shadow copy manager is set after construction, through its own method.
 */
using BackupManagement.SourceAccess.FTPConnection;
using BackupManagement.SourceAccess.VSS;
using BackupManagement.SourceAccess.WindowsNetworkConnection;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.WindowsServices;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Helpers;
using NLog;

namespace BackupManagement.SourceAccess
{
    /// <summary>
    /// Opens the source connection that fits the path: a network share goes through the shared
    /// Windows network queue, an FTP path through an FTP connection, and a local or mounted drive
    /// through a mounted-drive connection that reads with shadow copies when the manager has one.
    /// </summary>
    public class SourceAccessManager : ISourceAccessManager
    {
        private readonly ILoggedUserContext _userContext;
        private readonly IFileSystemInfoCache _fileSystemInfoCache;
        private readonly IWindowsTokensService _windowsTokensService;
        private readonly WindowsNetworkQueue _networkQueue;
        private readonly ILogger _logger;
        /// <summary>
        /// Not readonly because InitializeShadowCopyManager fills it after construction. Until
        /// then, mounted-drive connections receive null.
        /// </summary>
        private ShadowCopyManager _shadowCopyManager;

        public SourceAccessManager(ILoggedUserContext userContext, ICredentialsStore credentialsStore, ProfileConfiguration configuration,
            IFileSystemInfoCache fileSystemInfoCache, IWindowsTokensService windowsTokensService, ILogger logger)
        {
            _userContext = userContext;
            _fileSystemInfoCache = fileSystemInfoCache;
            _windowsTokensService = windowsTokensService;
            _logger = logger;
            // The queue receives the credentials store and configuration, which this class does
            // not keep itself.
            _networkQueue = new WindowsNetworkQueue(userContext, credentialsStore, configuration, logger);
        }

        public ISourceConnection CreateConnection(IBardLocalPath sourceElement, PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // Forwards with no custom credentials (null).
            return CreateConnection(sourceElement, null, pathExistenceCheckCache);
        }

        public ISourceConnection CreateConnection(IBardLocalPath sourceElement, Credentials customCredentials,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // The type tests run in order. A path that is neither a share nor FTP, a null path
            // included, falls through to a mounted-drive connection.
            if (sourceElement is SmbLocalPath networkPath)
                return _networkQueue.CreateConnection(networkPath, customCredentials);
            // The FTP connection takes its port from the path itself and does not receive the path
            // existence cache.
            if (sourceElement is FtpLocalPath ftpPath)
                return new FTPSourceConnection(_userContext, ftpPath, customCredentials, ftpPath.Port, _logger);
            // The manager is read at call time, so connections made before
            // InitializeShadowCopyManager keep null.
            return new MountedDriveConnection.MountedDriveConnection(_shadowCopyManager, _fileSystemInfoCache, _logger,
                _windowsTokensService, pathExistenceCheckCache);
        }

        public void InitializeShadowCopyManager(IShadowCopyManager manager)
        {
            // The as cast turns any other IShadowCopyManager implementation, or null, into null
            // without throwing. That null is then passed on to each new mounted-drive connection.
            _shadowCopyManager = manager as ShadowCopyManager;
        }
    }
}
