/*
 * Declares a yes-or-no connection test for a local path; both the credentials and the source
 * connection may be null.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using GarraNia.Paths;

namespace Synchronization.Interfaces.Validators;

public interface IConnectionTester
{
    bool TestConnection(IBardLocalPath path, Credentials? credentials, ISourceConnection? sourceConnection);
}
