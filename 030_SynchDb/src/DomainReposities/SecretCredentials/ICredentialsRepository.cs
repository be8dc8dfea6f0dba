using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using System.Collections.Generic;

namespace SynchDb.DomainReposities.SecretCredentials
{
    /// <summary>
    /// A public interface of a repository for CredentialsData objects.
    /// </summary>
    public interface ICredentialsRepository
    {
        /// <summary>
        /// Gets all known credentials objects.
        /// </summary>
        /// <param name="dbOptions">Options of database access.</param>
        /// <returns>Returns all CredentialsData objects in a database.</returns>
        ICollection<CredentialsData> GetAllCredentials(IDbAccessOptions dbOptions);

        /// <summary>
        /// Inserts an instance of CredentialsData to a database and returns
        /// it back with a new database id set.
        /// </summary>
        /// <param name="dbOptions">Options of database access.</param>
        /// <param name="data">Credentials data.</param>
        /// <returns>Inserted data.</returns>
        CredentialsData InsertCredentials(IDbAccessOptions dbOptions, CredentialsData data);

        /// <summary>
        /// Updates an instance of CredentialsData to a database.
        /// </summary>
        /// <param name="dbOptions">Options of database access.</param>
        /// <param name="data">Credentials data.</param>

        void UpdateCredentials(IDbAccessOptions dbOptions, CredentialsData data);

        /// <summary>
        /// Deletes on instance of CredentialsData from a database.
        /// </summary>
        /// <param name="dbOptions">Options of database access.</param>
        /// <param name="credentialsData">Credentials data to delete.</param>
        void DeleteCredentials(IDbAccessOptions dbOptions, CredentialsData credentialsData);
    }
}
