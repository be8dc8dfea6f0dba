/*
 * Declares filter storage. It adds database and file backup filters, each returning a long id,
 * reads filters back by id, and attaches a filter to an old root node.
 */
using ApiControllers;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using SynchDb.Models;

namespace SynchDb.DomainReposities.Filters
{
    public interface IFiltersRepository
    {
        long AddDatabaseBackupFilter(DatabaseFilterApiModel filter, IDbAccessOptions dbOptions = null);
        long AddFileBackupFilter(FileFilterApiModel filter, IDbAccessOptions dbOptions = null);
        Filter GetOldFilter(long filterId, IDbAccessOptions dbOptions = null);
        FileBackupFilter GetFileBackupFilter(long? filterId, IDbAccessOptions dbOptions = null);
        void UpdateOldRootNodesFilter(long rootNodeId, long filterId, IDbAccessOptions context = null);
    }
}
