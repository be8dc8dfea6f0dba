/*
 * Base class for the repositories and services in this database layer. It holds the lock manager,
 * the logger and a retriever that turns optional access options into an Entity Framework context,
 * which subclasses open inside their table locks.
 */
using CoreStructure;
using NLog;
using SynchDb.DomainReposities.Locking;
using System.Linq.Expressions;
using SynchDb.Helpers;
using SynchDb.Models;

namespace SynchDb.DomainReposities
{
    public class DomainRepositoryBase
    {
        protected readonly IDbAccessLockManager _lockManager;
        private readonly IContextFromOptionsRetriever _contextFromOptionsRetriever;
        protected readonly ILogger _logger;

        public DomainRepositoryBase(IDbAccessLockManager lockManager, ILogger logger, IContextFromOptionsRetriever contextRetriever)
        {
            _lockManager = lockManager;
            _logger = logger;
            _contextFromOptionsRetriever = contextRetriever;
        }

        /// <summary>
        /// Callers may pass null. Which context null options yield is decided by the retriever.
        /// </summary>
        protected SynchEntitiesDbContext GetContext(IDbAccessOptions options = null)
        {
            return _contextFromOptionsRetriever.GetContext(options);
        }

    }
}
