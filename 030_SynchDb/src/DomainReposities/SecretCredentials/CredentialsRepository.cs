/*
 * Reads and writes stored credential strings, each row holding an Id and the credential text
 * mapped to and from CredentialsData. Every method holds a lock on the Credentials table for its
 * whole body, gets a context from GetContext(dbOptions), and saves before the lock is released.
 * Update and delete look the row up by Id and return silently when it is absent.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using NLog;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;

namespace SynchDb.DomainReposities.SecretCredentials
{
    /// <summary>
    ///     Repository implementation for Credential storage
    /// </summary>
    class CredentialsRepository : DomainRepositoryBase, ICredentialsRepository
    {
        /// <summary>
        /// The constructor is internal, so instances are created only from within this assembly.
        /// </summary>
        internal CredentialsRepository(IDbAccessLockManager lm, ILogger loger, IContextFromOptionsRetriever contextRetriever) : base(lm, loger, contextRetriever)
        { }

        /// <inheritdoc />
        public ICollection<CredentialsData> GetAllCredentials(IDbAccessOptions dbOptions)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.Credentials)))
            {
                var context = GetContext(dbOptions);

                // The projection runs inside the query, so only the Id and credential text of each
                // row are read into CredentialsData.
                return context.Credentials.Select(c => new CredentialsData(c.Id, c.Credentials1)).ToList();
            }
        }

        /// <inheritdoc />
        public CredentialsData InsertCredentials(IDbAccessOptions dbOptions, CredentialsData data)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Credentials)))
            {
                var context = GetContext(dbOptions);

                Credentials cred = new Credentials { Credentials1 = data.Credentials };
                context.Credentials.Add(cred);
                // The database assigns cred.Id during SaveChanges. It is copied back onto the
                // caller's object, and that same instance is returned.
                context.SaveChanges();
                data.Id = cred.Id;

                return data;
            }
        }

        /// <inheritdoc />
        public void UpdateCredentials(IDbAccessOptions dbOptions, CredentialsData data)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Credentials)))
            {
                var context = GetContext(dbOptions);

                var toUpdate = context.Credentials.FirstOrDefault(x => x.Id == data.Id);
                if (toUpdate == null) return;
                toUpdate.Credentials1 = data.Credentials;
                context.SaveChanges();
            }
        }

        /// <inheritdoc />
        public void DeleteCredentials(IDbAccessOptions dbOptions, CredentialsData credentialsData)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.Credentials)))
            {
                // Only the Id of credentialsData is used to find the row; its credential text is
                // ignored.
                var context = GetContext(dbOptions); var creds = context.Credentials.FirstOrDefault(c => c.Id == credentialsData.Id);
                if (creds == null) return;
                context.Credentials.Remove(creds);
                context.SaveChanges();
            }
        }
    }
}
