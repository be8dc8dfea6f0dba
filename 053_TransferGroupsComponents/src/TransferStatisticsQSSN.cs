using System;
using Helpers.Chron;
using NLog;

namespace TransferGroupsComponents
{

    // CLASS
    // Periodically checks whether the Quantitative Statistics of System Needs are correct.
    // Takes inside as a reference the statistics of a TransferTaskManager instance and checks
    // the Quantitative Statistics of Transfer Groups pool.
    internal class TransferStatisticsQSSN : ChronServant
    {
        
        // INSTANCE FIELD
        private readonly TransferTaskManagerStatistics _statistics;

        /// <summary>
        /// Passed to the base constructor as a TimeSpan of seconds.
        /// </summary>
        const int RetryTimeoutInSeconds = 60;
        /// <summary>
        /// Counted in ticks, not seconds, unlike RetryTimeoutInSeconds.
        /// </summary>
        const int IdleStateNextQSSNInterval = 15;
        const int ActiveStateNextQSSNInterval = 1; 

        private long _internalTimer;            // this paramaters counts server tick numbers to then calculate the next check
        private long _nextQSSN;                 // it is used instead of DateTime objects to make logic float in checck depending on machine performance

        // CONSTRUCTOR
        public TransferStatisticsQSSN(TransferTaskManagerStatistics statistics, ILogger logger) 
            : base(DateTime.UtcNow, TimeSpan.FromSeconds(RetryTimeoutInSeconds), ChronType.All,restStrategy :ServantRestDelayStrategy.SinceWorkBegin, name: "QSSNWorker",logger: logger)
        {
            _statistics = statistics;
        }

        // INSTANCE METHOD - WORK
        public override void Serve()
        {
            // Incremented before the comparison, so the first tick counts as 1.
            _internalTimer += 1; // count one server tick 
            // _nextQSSN starts at 0, so the first tick always checks. A failed check at tick 5
            // sets the next one for tick 20, and a passing one for tick 6.
            if(_nextQSSN <= _internalTimer) 
            {
                if (_statistics.CheckTransferGroupsConsistency()) // STATISTICS ARE OKAY
                {
                    // if statistics are okay then now we can check them next tick
                    _nextQSSN = _internalTimer + ActiveStateNextQSSNInterval;
                }
                else  // STATISTICS ARE INCORRECT
                {
                    // If statistics are incorrect then we must wait before checking them again 
                    // (e.g. wait until transfer tasks will complete their work and then recount statistics once again)
                    _nextQSSN = _internalTimer + IdleStateNextQSSNInterval;
                }
            }                
        }
    }
}
