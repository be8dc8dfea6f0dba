/*
 * Keeps in-memory status lists for restore processes, one list per process guid, in a concurrent
 * dictionary. PrepareStatusEntry must run first for a guid: it creates one status per database,
 * starting at the download step. UpdateStatus finds a database's entry by name and copies the new
 * values into it with UpdateEntry. GetRestoreProcess wraps the current list with the guid, and
 * DeleteProcessStatus drops the whole entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices;
using RestoreServices.Enums;

namespace RestoreServices.RestoreState
{
    public class MemoryStatusHandler: IMemoryStatusHandler
    {
        /// <summary>
        /// Keyed by restore process guid; each list holds one status per database, in the order of
        /// the request list.
        /// </summary>
        private ConcurrentDictionary<Guid, List<RestoreDbStatus>> _restoreDbStatuses;

        public MemoryStatusHandler()
        {
            _restoreDbStatuses = new ConcurrentDictionary<Guid, List<RestoreDbStatus>>();
        }
        public async Task PrepareStatusEntry(List<DatabaseRestoreDefinition> restoreList, Guid guid)
        {
            // If the guid already exists, TryAdd keeps the old list and the loop below appends to
            // it.
            _restoreDbStatuses.TryAdd(guid, new List<RestoreDbStatus>());

            foreach (var restore in restoreList)
            {
                var restoreDbStatus = new RestoreDbStatus
                {
                    ActualStep = StepEnum.DownloadDump,
                    Name = restore.DbName
                };
                if (_restoreDbStatuses.ContainsKey(guid))
                {
                    _restoreDbStatuses[guid].Add(restoreDbStatus);
                }
            }
        }
        public async Task UpdateStatus(RestoreDbStatus restoreDbStatus, Guid restoreGuid)
        {
            if (_restoreDbStatuses.ContainsKey(restoreGuid))
            {
                // Matches by database name and takes the first entry with that name.
                var tmpRestoreDbStatus = _restoreDbStatuses[restoreGuid].FirstOrDefault(x => x.Name == restoreDbStatus.Name);
                tmpRestoreDbStatus.UpdateEntry(restoreDbStatus);
            }
        }
        public async Task DeleteProcessStatus(Guid restoreGuid)
        {
            if (_restoreDbStatuses.ContainsKey(restoreGuid))
            {
                _restoreDbStatuses.TryRemove(restoreGuid, out var _);
            }
        }

        public async Task<RestoreProcessStatus> GetRestoreProcess(Guid restoreGuid)
        {
            // An unknown guid yields a status with this empty list rather than null.
            var statusesList = new List<RestoreDbStatus>();

            if (_restoreDbStatuses.ContainsKey(restoreGuid))
            {
                _restoreDbStatuses.TryGetValue(restoreGuid, out statusesList);
            }

            var processStatus = new RestoreProcessStatus
            {
                Id = restoreGuid,
                RestoreDbs = statusesList
            };

            return processStatus;
        }
    }
}
