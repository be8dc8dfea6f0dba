/*
 * Runs two-way synchronization on a timer. The base scheduler first fires one local interval after
 * construction, then repeats at that interval, counting each rest from when the previous run
 * finished. Each Serve call asks the SynchronizationManager to synchronize all roots. A call
 * counter picks the mode: every n-th run forces a both-sides pass, and the other runs force only a
 * local one.
 */
using System;
using System.Threading;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using Helpers.Chron;
using NLog;
using Synchronization.Constants;
using ChronType = Helpers.Chron.ChronType;

namespace Synchronization.Chronic;

public class SynchronizationChronServant : ChronServant
{
    private readonly SynchronizationManager _synchronizationManager;
    /// <summary>
    /// The number of Serve calls in one both-sides cycle; it is fixed at construction, so later
    /// changes to the static intervals do not affect it.
    /// </summary>
    private readonly int _twoWayBothPhase;
    /// <summary>
    /// Counts Serve calls since construction; only its remainder modulo _twoWayBothPhase affects
    /// the mode.
    /// </summary>
    private long _internalClock;

    public SynchronizationChronServant(SynchronizationManager synchronizationManager, ILogger logger) : base(
        DateTime.UtcNow + TimeSpan.FromSeconds(SynchronizationConstants.TwoWayLocalSynchroIntervalSec),
        TimeSpan.FromSeconds(SynchronizationConstants.TwoWayLocalSynchroIntervalSec), ChronType.All,
        ServantRestDelayStrategy.SinceWorkFinished,
        "TwoWaySynchronizationChronMaster",
        logger)
    {
        _synchronizationManager = synchronizationManager;

        // With the defaults this is 30 / 5 = 6, so runs 0, 6, 12 and so on use ForceTwoWayBoth.
        // Integer division gives 0 when the both interval is below the local one, and then the
        // modulo in Serve throws DivideByZeroException.
        _twoWayBothPhase = SynchronizationConstants.TwoWayBothSynchroIntervalSec /
                           SynchronizationConstants.TwoWayLocalSynchroIntervalSec;
    }

    public override void Serve()
    {
        // The value is read before the increment, so the very first run counts as iteration 0 and
        // takes the both-sides branch.
        long iterationNumber = _internalClock;
        Interlocked.Increment(ref _internalClock);

        if (iterationNumber % _twoWayBothPhase == 0)
            _synchronizationManager.SynchronizeAllNow(SynchronizationType.TwoWay, SyncNowMode.ForceTwoWayBoth);
        else
            _synchronizationManager.SynchronizeAllNow(SynchronizationType.TwoWay, SyncNowMode.ForceTwoWayLocal);
    }
}
