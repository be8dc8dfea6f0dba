/*
 * Opens connections to local source paths, with or without custom credentials, and can take a
 * shared path existence check cache. It also receives a shadow copy manager through
 * InitializeShadowCopyManager.
 */
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.ServiceModels.FileBackup;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems
{
    public interface ISourceAccessManager
    {
        ISourceConnection CreateConnection(IBardLocalPath sourceElement,
            PathExistenceCheckCache pathExistenceCheckCache = null);

        ISourceConnection CreateConnection(IBardLocalPath sourceElement, Credentials customCredentials,
            PathExistenceCheckCache pathExistenceCheckCache = null);

        void InitializeShadowCopyManager(IShadowCopyManager manager);
    }
}
