/*
 * Keeps in-memory lists of per-database restore status, keyed by restore id, so a caller can poll
 * a running restore. An entry is created before the run, updated in place from progress notices
 * and removed when the run ends. The async methods contain no awaits and complete synchronously.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices;
using NLog;
using RestoreServices.Enums;

namespace RestoreServices
{
    public class MemoryStatusHandler : IMemoryStatusHandler
    {
        private readonly ILogger _logger;
        private ConcurrentDictionary<Guid, List<RestoreDbStatus>> _restoreDbStatuses;

        public MemoryStatusHandler(ILogger logger)
        {
            _logger = logger;
            _restoreDbStatuses = new ConcurrentDictionary<Guid, List<RestoreDbStatus>>();
        }

        /// <summary>
        /// TryAdd leaves an existing list for the same id untouched, so a repeated call appends to
        /// it. Every database starts at the Start step.
        /// </summary>
        public async Task PrepareStatusEntry(List<DatabaseRestoreDefinition> restoreList, Guid guid)
        {
            _restoreDbStatuses.TryAdd(guid, new List<RestoreDbStatus>());
            foreach (var x in restoreList)
            {
                var restoreDbStatus = new RestoreDbStatus
                {
                    ActualStep = StepEnum.Start, Name = x.DbName
                };

                if (_restoreDbStatuses.ContainsKey(guid))
                    _restoreDbStatuses[guid].Add(restoreDbStatus);
            }
        }
        /// <summary>
        /// Merges the new values through UpdateEntry into the first status whose Name matches; an
        /// unknown restore id is ignored.
        /// </summary>
        public async Task UpdateStatus(RestoreDbStatus restoreDbStatus, Guid restoreGuid)
        {
            if (_restoreDbStatuses.ContainsKey(restoreGuid))
            {
                _restoreDbStatuses[restoreGuid].FirstOrDefault(x => x.Name == restoreDbStatus.Name)
                    .UpdateEntry(restoreDbStatus);
            }
        }

        public async Task DeleteProcessStatus(Guid restoreGuid)
        {
            if (_restoreDbStatuses.ContainsKey(restoreGuid))
                _restoreDbStatuses.TryRemove(restoreGuid, out var result);
        }

        /// <summary>
        /// When ContainsKey fails, result stays the empty list created above.
        /// </summary>
        public async Task<RestoreProcessStatus> GetRestoreProcess(Guid restoreGuid)
        {
            var result = new List<RestoreDbStatus>();
            if (_restoreDbStatuses.ContainsKey(restoreGuid))
                _restoreDbStatuses.TryGetValue(restoreGuid, out result);

            return new RestoreProcessStatus
            {
                Id = restoreGuid,
                RestoreDbs = result
            };
        }
    }
}
