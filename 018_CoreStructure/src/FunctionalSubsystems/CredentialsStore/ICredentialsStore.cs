/*
 * Keeps credentials under int indexes. SaveCredential without an index returns an int, and the
 * overload that takes an index writes to that index. TryFindCredentials, DeleteCredentials and
 * LoadAllCredentials work on the stored set.
 */
using System.Collections.Generic;

namespace CoreStructure.FunctionalSubsystems.CredentialsStore
{
    public interface ICredentialsStore
    {
        int SaveCredential(Credentials credentials);
        ICollection<Credentials> GetAllCredentials();
        Credentials TryFindCredentials(int idx);
        void SaveCredential(Credentials credentials, int idx);
        void DeleteCredentials(int idx);
        void LoadAllCredentials();
    }
}
