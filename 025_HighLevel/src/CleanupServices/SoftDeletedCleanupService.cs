/*
 * Hard-deletes soft-deleted rows from the local synchronization database on a timer. StartAsync
 * schedules DoWork to run at once and then every 12 hours. Each run parks the timer if the
 * logged-in user's token is cancelled, asks the public API for the retention in days (keeping 30
 * if that call fails), and collects rows from every soft-deletable set whose deletion date is at
 * or before the cutoff, then removes them in one save. Errors are logged and never leave the timer
 * callback, and Dispose releases the timer.
 */
using NLog;
using SynchDb;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Communication.PublicApi;
using Communication.PublicApi.Responses;
using Unity;
using Helpers;

namespace HighLevel.CleanupServices
{
    public interface ISoftDeletedCleanupService
    {
        Task StartAsync(CancellationToken cancellationToken);
    }

    public class SoftDeletedCleanupService : ISoftDeletedCleanupService, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IUnityContainer _unityContainer;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly PublicApiClient _publicApiClient;
        /// <summary>
        /// Null until StartAsync runs, which is why StopAsync and Dispose use null-conditional
        /// calls.
        /// </summary>
        private Timer _timer;
        private readonly TimeSpan _cleanupInterval = TimeSpan.FromHours(12);
        /// <summary>
        /// Retention used when the API call for the day count throws.
        /// </summary>
        private const int HARD_DELETE_DAYS = 30; // dni

        public SoftDeletedCleanupService(ILogger logger, IUnityContainer unityContainer,
            ILoggedUserContext loggedUserContext, PublicApiClient publicApiClient)
        {
            _logger = logger;
            _unityContainer = unityContainer;
            _loggedUserContext = loggedUserContext;
            _publicApiClient = publicApiClient;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // A zero due time fires the first run right away on a thread-pool thread, then repeats
            // every _cleanupInterval.
            _timer = new Timer(DoWork, null, TimeSpan.Zero, _cleanupInterval);
            return Task.CompletedTask;
        }

        private void DoWork(object state)
        {
            try
            {
                _logger.Info("{message}", "Soft deleted cleanup service - start routine");

                // Once the user's session token is cancelled, the timer is parked and this run
                // ends, so no later runs happen unless the timer is changed again.
                if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                {
                    _logger.Info("{message}", "Stopping cleaning service");
                    StopAsync();
                    return;
                }

                int hardDeleteDays = HARD_DELETE_DAYS;
                try
                {
                    // .Result blocks the timer thread until the API answers; a failure arrives as
                    // an exception that the catch below logs, leaving the default day count in
                    // place.
                    var hardDeleteDaysResponse = _publicApiClient.GetHardDeleteDays().Result;
                    hardDeleteDays = hardDeleteDaysResponse.HardDeleteDays;
                }
                catch (Exception apiEx)
                {
                    _logger.Error(apiEx, "{message}", "Error while getting hardDeleteDays");
                }

                // For example, with 30 days a run at time T removes rows whose DeletionDate is at
                // or before T minus 30 days.
                var cutoffDate = DateTime.UtcNow.AddDays(-hardDeleteDays);
                var allEntitiesToDelete = new List<SoftDeleteEntity>();

                // A context is resolved from the container on every run.
                var dbContext = _unityContainer.Resolve<SynchEntitiesDbContext>();
                var allSoftDeletableEntities = dbContext.GetAllSoftDeletableEntities();

                foreach (var softDeletableEntities in allSoftDeletableEntities)
                {
                    // A row must meet all three conditions, so a soft-deleted row without a
                    // DeletionDate is never hard-deleted.
                    var entitiesToDelete = softDeletableEntities.Value
                        .Where(e => e.IsDeleted &&
                                   e.DeletionDate.HasValue &&
                                   e.DeletionDate.Value <= cutoffDate)
                        .ToList();

                    if (!entitiesToDelete.Any())
                    {
                        continue;
                    }

                    // One log line for each entity set that has rows to remove, with its key,
                    // count and cutoff.
                    _logger.Info("{message}{entity}{count}{cutoffDate}", "Hard delete", softDeletableEntities.Key, entitiesToDelete.Count, cutoffDate);
                    allEntitiesToDelete.AddRange(entitiesToDelete);
                }

                if (!allEntitiesToDelete.Any())
                {
                    _logger.Info("{message}", "No entities to delete");
                    return;
                }

                // All collected rows are removed before a single SaveChanges, so their deletes go
                // out in one save.
                dbContext.RemoveRange(allEntitiesToDelete);
                dbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}", "Error while cleaning local database");
            }
        }

        /// <summary>
        /// Runs synchronously: Timeout.Infinite for both due time and period stops further
        /// callbacks but keeps the timer, which Dispose still releases.
        /// </summary>
        private void StopAsync()
        {
            _timer?.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
