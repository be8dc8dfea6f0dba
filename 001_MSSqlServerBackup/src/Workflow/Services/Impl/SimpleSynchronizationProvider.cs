/*
 * Limits how many callers can run a section at once, using a SemaphoreSlim sized by the
 * constructor argument. Callers must pair each Acquire with one Release. The type parameter is not
 * used in the shown members.
 */
using System.Threading;
using System.Threading.Tasks;
using Helpers.Logging;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SimpleSynchronizationProvider<T> : ISynchronizationProvider<T>
{
    private readonly SemaphoreSlim _semaphore;

    public SimpleSynchronizationProvider(int maxParallelExecutions = 1)
    {
        // Zero is allowed and only logged. It produces a semaphore with no slots, so each Acquire
        // waits until some Release or its timeout.
        if (maxParallelExecutions == 0)
        {
            IbardLogManager.ApplicationWideLogger.Warn("{message}", "No executions provided");
        }

        if (maxParallelExecutions < 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(maxParallelExecutions), maxParallelExecutions, "Can not set negative value");
        }

        _semaphore = new SemaphoreSlim(maxParallelExecutions);
    }

    /// <summary>
    /// Waits for a slot and throws TimeoutException if the timeout elapses first; without a timeout the wait has no time limit.
    /// </summary>
    public async Task Acquire(System.TimeSpan? timeout = null)
    {
        if (!await _semaphore.WaitAsync(timeout ?? Timeout.InfiniteTimeSpan))
        {
            throw new System.TimeoutException("Could not acquire an execution slot within the given timeout");
        }
    }

    public Task Release()
    {
        // The semaphore has no upper bound beyond int.MaxValue. A Release without a matching
        // Acquire therefore adds a slot above maxParallelExecutions.
        _semaphore.Release();

        return Task.CompletedTask;
    }
}
