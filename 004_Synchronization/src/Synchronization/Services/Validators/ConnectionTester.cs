/*
 * Checks that a path is reachable and returns true on success. Mounted paths are checked through
 * the supplied source connection, and other paths through a fresh connection from the access
 * manager. Every exception is logged and rethrown.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.SourceAccess.Exceptions;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Synchronization.Interfaces.Validators;
using System;
using System.IO;
using System.Net;


namespace Synchronization.Services.Validators
{
    /// <summary>
    /// Handles operations for testing connection to a specified path with or without credentials.
    /// </summary>
    public class ConnectionTester : IConnectionTester
    {
        private readonly ISourceAccessManager _accessManager;
        private readonly NLog.ILogger _logger;

        public ConnectionTester(ISourceAccessManager accessManager, NLog.ILogger logger)
        {
            _accessManager = accessManager ?? throw new ArgumentNullException(nameof(accessManager));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool TestConnection(IBardLocalPath path, Credentials credentials, ISourceConnection sourceConnection)
        {
            try
            {
                // Local and Mac mounted paths use sourceConnection, which must be non-null for
                // them, and ignore credentials.
                if (path is MountedLocalPath || path is MacMountedLocalPath)
                {
                    if (!sourceConnection.Exists(path)) throw new System.IO.FileNotFoundException(path.FullPath);
                    return true;
                }
                // The using block disposes the created connection once the checks finish.
                using (var connection = _accessManager.CreateConnection(path, credentials))
                {
                    // A missing path that also reports empty throws WebException; a missing path
                    // that is not empty throws SourceAccessException, so callers can tell the
                    // cases apart by type.
                    if (connection.GetStatus(path) == LocalElementStatus.NotExisting
                        && connection.IsEmpty(path))
                    {
                        throw new WebException();
                    }
                    if (connection.GetStatus(path) == LocalElementStatus.NotExisting)
                        throw new SourceAccessException(path);
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // throw; rethrows the same exception with its original stack trace.
                throw;
            }
        }
    }
}
