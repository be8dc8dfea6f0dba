/*
 * Moves filters from the old per-root-node and per-server filter records into new file and
 * database backup filters. MigrateFileFilters groups root nodes by their nonzero old filter id and
 * creates one new file filter per group. It links that filter to every node in the group, both
 * locally and in the backend, then writes 0 as each node's old filter. MigrateDbFilters links one
 * new database filter to all multi-database tasks of each server. Both methods log any failure
 * outside the per-node backend call and rethrow it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using Communication.BackupTasks;
using NLog;
using SynchDb.Models;
using SynchDb.DomainReposities.Filters;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.DatabaseBackup;
using VersionMigration.Interfaces;
using ApiControllers;
using Unity;

namespace VersionMigration
{
    internal class FilterMigrator : IFilterMigrator
    {
        private readonly ILogger _logger;
        private readonly IBackupTasksClient _backupTasksClient;
        private readonly IFiltersRepository _filtersRepository;
        private readonly IRootNodesRepository _rootNodesRepository;
        private readonly IMultiDbTaskRepository _multiDbTaskRepository;
        private readonly IMultiDbTaskReadonlyRepository _multiDbTaskReadOnlyRepository;
        /// <summary>
        /// Comes from the registration named "NewEachTimeNoTransaction". Each method calls
        /// CreateOptions once and passes the result to all of its repository calls.
        /// </summary>
        private readonly IDbOptionsProvider _dbOptionsProviderOneContextOneTransaction;
        private readonly IDatabaseBackupRepository _databaseBackupRepository;

        public FilterMigrator(ILogger logger, IFiltersRepository filtersRepository,
            IRootNodesRepository rootNodesRepository,
            IMultiDbTaskRepository multiDbTaskRepository,
            IMultiDbTaskReadonlyRepository multiDbTaskReadOnlyRepository,
            IDatabaseBackupRepository databaseBackupRepository,
            IBackupTasksClient backupTasksClient,
            [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProviderOneContextOneTransaction)
        {
            _logger = logger;
            _filtersRepository = filtersRepository;
            _rootNodesRepository = rootNodesRepository;
            _backupTasksClient = backupTasksClient;
            _multiDbTaskRepository = multiDbTaskRepository;
            _databaseBackupRepository = databaseBackupRepository;
            _multiDbTaskReadOnlyRepository = multiDbTaskReadOnlyRepository;
            _dbOptionsProviderOneContextOneTransaction = dbOptionsProviderOneContextOneTransaction;
        }

        public async Task MigrateFileFilters()
        {
            try
            {
                //Stage 1. Files
                var dbOptions = _dbOptionsProviderOneContextOneTransaction.CreateOptions();
                // Nodes whose IdFilter is 0 have no old filter and are left out here, so the
                // grouping below never produces the key 0.
                var rootNodes = _rootNodesRepository.GetRootNodeDbEntities(dbOptions).Where(x => x.IdFilter != 0).ToList();

                // Each key is an old filter id and its value is every root node that used it, so
                // one new filter is created per old filter rather than per node.
                var rootNodesWithCommonFilter = GroupRootNodesWithCommonFilter(rootNodes);

                foreach (var oldFiterRootNodesPair in rootNodesWithCommonFilter)
                {
                    var oldFilter = _filtersRepository.GetOldFilter(oldFiterRootNodesPair.Key);

                    // Old filters with FilterType 0 are skipped; their nodes keep their old filter
                    // value and get no new filter.
                    if (oldFiterRootNodesPair.Key == 0 ||
                       oldFilter.FilterType == 0)
                        continue;

                    var fileBackupFilter = new FileFilterApiModel
                    {
                        Mask = oldFilter.ExtensionFilter,
                        SkipHiddenFiles = oldFilter.HiddenDeny,
                        SkipSystemFiles = oldFilter.SystemDeny,
                        SkipTempFiles = oldFilter.IetempDeny,
                    };

                    // FilterType 1 becomes Include and 2 becomes Exclude; any other nonzero value
                    // leaves Type at its default.
                    switch (oldFilter.FilterType)
                    {
                        case 1:
                            fileBackupFilter.Type = BackupFilterType.Include;
                            break;
                        case 2:
                            fileBackupFilter.Type = BackupFilterType.Exclude;
                            break;
                        default:
                            break;
                    }

                    // Added once per group, so all nodes in the loop below share this filter id.
                    long? filterId = _filtersRepository.AddFileBackupFilter(fileBackupFilter);

                    foreach (var insideRootNode in oldFiterRootNodesPair.Value)
                    {
                        // Loaded again by id through the same options; SetFilter and the backend
                        // call take this object, not the grouped entity.
                        var rootNode = _rootNodesRepository.GetRootNode(insideRootNode.Id, dbOptions);

                        _rootNodesRepository.SetFilter(rootNode, filterId);

                        // A backend failure is logged and swallowed, so the local link and the old
                        // filter reset still happen and the loop goes on to the next node.
                        try
                        {
                            await SetFileFilterInBackend(rootNode, filterId, fileBackupFilter);
                        }
                        catch (Exception ex)
                        {
                            _logger.Error("{message} {exception}", "Error in backend communication during filter migration", ex);
                        }

                        // Writes 0 as the node's old filter, which is the value the query at the
                        // start of this method leaves out.
                        _filtersRepository.UpdateOldRootNodesFilter(rootNode.Id, 0, dbOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {exception}", "Failed to migrate files filters", ex);
                throw;
            }
        }

        public void MigrateDbFilters()
        {
            try
            {
                // Each old-structure server carries an UpdateFilterId naming its old filter, and
                // all multi-database tasks of that server receive one new database filter. Unlike
                // the file pass, nothing is sent to the backend.
                var dbOptions = _dbOptionsProviderOneContextOneTransaction.CreateOptions();              
                var usedServers = _databaseBackupRepository.GetUsedServersFromOldStructure(dbOptions);

                foreach (var server in usedServers)
                {
                    var tasks = _multiDbTaskReadOnlyRepository.GetMultiDbTasksByServerName(server.Server);
                    var oldFilter = _filtersRepository.GetOldFilter(server.UpdateFilterId);

                    // Servers whose old filter has SqlserverFilterType 0 get no new filter, and
                    // their tasks stay unchanged.
                    if (oldFilter.SqlserverFilterType == 0)
                        continue;

                    var databaseBackupFilter = new DatabaseFilterApiModel
                    {
                        Mask = oldFilter.SqlserverExtensionFilter
                    };

                    // Same mapping as for files: 1 is Include, 2 is Exclude, and any other value
                    // keeps the default Type.
                    switch (oldFilter.SqlserverFilterType)
                    {
                        case 1:
                            databaseBackupFilter.Type = BackupFilterType.Include;
                            break;
                        case 2:
                            databaseBackupFilter.Type = BackupFilterType.Exclude;
                            break;
                        default:
                            break;
                    }

                    var filterId = _filtersRepository.AddDatabaseBackupFilter(databaseBackupFilter);

                    foreach (var task in tasks)
                    {
                        _multiDbTaskRepository.SetFilter(task.Id, filterId);
                    }
                }

            }
            catch (Exception ex)
            {
                _logger.Error("{message} {exception}", "Failed to migrate db filters", ex);
                throw;
            }
        }

        /// <summary>
        /// Sends the filter only when the node has a RemoteId and the repository returned a filter
        /// id. The remote id is sent in its string form.
        /// </summary>
        private async Task SetFileFilterInBackend(BaseStructures.ISynchronizationRoot rootNode, long? filterId, FileFilterApiModel fileBackupFilter)
        {
            if (rootNode.RemoteId != null && filterId != null)
                await _backupTasksClient.SetFileFilter(fileBackupFilter, rootNode.RemoteId.Value.ToString());
        }

        /// <summary>
        /// Buckets root nodes by IdFilter in first-seen order. Each pass takes the first remaining
        /// node, collects all remaining nodes with the same IdFilter, and then repeats on what is
        /// left. Example: IdFilter values 5, 7, 5 give {5: [first, third], 7: [second]} after two
        /// passes. An empty list returns an empty dictionary. Every node with a given IdFilter
        /// leaves in one pass, so Add never sees a key twice.
        /// </summary>
        private static Dictionary<long, List<RootNode>> GroupRootNodesWithCommonFilter(List<RootNode> rootNodes)
        {
            var rootNodesWithCommonFilter = new Dictionary<long, List<RootNode>>();

            // A copy, so removing matched nodes does not change the list that the foreach is
            // iterating.
            var nodesToCheck = rootNodes.ToList();

            while (nodesToCheck.Count > 0)
            {
                var rootNodesWithSameFilter = new List<RootNode>();

                foreach (var rootNode in rootNodes)
                {
                    if (rootNodesWithSameFilter.Count == 0)
                    {
                        rootNodesWithSameFilter.Add(rootNode);
                        nodesToCheck.Remove(rootNode);

                        continue;
                    }

                    if (rootNodesWithSameFilter.First().IdFilter == rootNode.IdFilter)
                    {
                        rootNodesWithSameFilter.Add(rootNode);
                        nodesToCheck.Remove(rootNode);
                    }
                }

                rootNodesWithCommonFilter.Add(rootNodesWithSameFilter.First().IdFilter, rootNodesWithSameFilter);

                // The next pass iterates only the nodes not yet grouped.
                rootNodes = nodesToCheck.ToList();
            }

            return rootNodesWithCommonFilter;
        }
    }
}
