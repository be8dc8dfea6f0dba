/*
 * Runs scheduled jobs on one background thread. ChronMaster owns the thread and a ChronQueue, and
 * the queue holds the registered ChronServant objects and the time the earliest of them is due.
 * Each loop pass asks the queue to recompute that time. It then either runs every due servant that
 * accepts the current connection type, or sleeps on a monitor until the due time. Registration,
 * unregistration, connection changes and Stop each pulse that monitor, so a sleeping thread wakes
 * early and recomputes. When a loop that still owns the master thread ends, the queue is emptied
 * and each servant gets OnUnregistered.
 */
using System.Diagnostics.CodeAnalysis;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Helpers.Chron
{
    public class ChronMaster
    {        
        private const string ThreadName = "ChronMasterThread";
        private static ThreadPriority ThreadPriority;
        
        private readonly ChronQueue _queue;
        /// <summary>
        /// The thread that Run compares itself with. A thread whose reference was replaced by a
        /// later Start leaves its loop at the next check of the condition.
        /// </summary>
        private Thread _masterThread;
        protected readonly ILogger _logger;

        /// <summary>
        /// Set for the length of one dispatch pass and cleared in finally even if a servant throws.
        /// Only Run reads or writes it.
        /// </summary>
        private bool _isRunning = false;
        
        /// <summary>
        /// _chronOperationLock serialises Start and Stop. _connectionLock guards reading and
        /// changing the connection type. _monitorObject is the Wait/Pulse object the loop sleeps
        /// on.
        /// </summary>
        private readonly object _chronOperationLock = new object();
        private readonly object _connectionLock = new object();
        private readonly object _monitorObject = new object();

        public bool IsStarted { get; private set; }


        public ChronMaster(ILogger logger)
        {
            _logger = logger;
            _queue = new ChronQueue(_logger);
        }

        /// <summary>
        /// Loops while started, while this thread is still the master thread, and while the token
        /// is not cancelled. Cancellation is only seen at the top of a pass, so a thread sleeping
        /// in Wait notices it at the next pulse or timeout.
        /// </summary>
        private void Run(CancellationToken userAuthToken)
        {
            while (IsStarted && _masterThread == Thread.CurrentThread && !userAuthToken.IsCancellationRequested)
            {
                _queue.RecalculateNextRunTime();
                // Zero or negative once the earliest servant is overdue. One day (86,400,000 ms)
                // when no servant is registered or none can work in the current state.
                var miliseconds = _queue.MilisecondsToNextWork;

                if (miliseconds <= 0 && _isRunning == false)
                {
                    try
                    {
                        _isRunning = true;
                        foreach (var servant in _queue.ServantsToNextWork)
                        {
                            // Checked again for each servant because ServantsToNextWork took its
                            // snapshot earlier, and the connection type may have changed while an
                            // earlier servant in the same pass was running.
                            if (servant.CanWorkInCurrentState(CurrentConnectionType)==false)
                            {
                                continue;
                            }

                            _logger.Trace("{message} {servantName}", "Executing servant job", servant.ServantName);
                            servant.ServeExclusiveWithWaiting();
                        }
                    }
                    finally
                    {
                        _isRunning = false;
                    }
                }
                else
                {
                    lock (_monitorObject)
                    {
                        // Rechecked under the monitor lock so a change made just before is not
                        // missed.
                        _queue.RecalculateNextRunTime();
                        miliseconds = _queue.MilisecondsToNextWork;
                        if (IsStarted && _masterThread == Thread.CurrentThread && miliseconds > 0)
                        {
                            // Sleeps for the computed time, for example 1500 ms if the next
                            // servant is due in 1.5 s. A Pulse ends the wait early and the loop
                            // recomputes.
                            System.Threading.Monitor.Wait(_monitorObject, TimeSpan.FromMilliseconds(miliseconds));
                        }
                    }
                }
            }

            // On exit every servant is told it was unregistered and the list is emptied, so a
            // later Start has nothing queued; a thread already replaced by a new Start leaves the
            // servants to the new thread.
            if (_masterThread == Thread.CurrentThread)
                ReleaseWorkers();
        }

        #region Public and out-visible methods

        /// <summary>
        /// Run the ChronMaster's master thread
        /// </summary>
        public void Start(CancellationToken userAuthToken)
        {
            // Refuses only a second start while the thread is alive. If the loop ended on its own
            // through the token, IsStarted is still true but the thread is dead, so Start creates
            // a fresh thread.
            lock (_chronOperationLock)
            {
                if ((IsStarted)
                    &&
                   (_masterThread != null)
                   &&
                   (_masterThread.IsAlive))
                {
                    throw new InvalidOperationException(GetType().Name + " multiple start calls");
                }

                // Make clear the old thread that could be still alive
                _masterThread = null;
                
                // The lambda captures the token, so each Start can bring its own token.
                _masterThread = new Thread(() => Run(userAuthToken));
                _masterThread.IsBackground = true;
                _masterThread.Name = ThreadName;
                _masterThread.Priority = ThreadPriority;
                // Set before the thread starts; otherwise Run could test IsStarted while it is
                // still false and exit at once.
                IsStarted = true;
                _masterThread.Start();
            }
        }

        /// <summary>
        /// Empties the queue, telling each servant OnUnregistered, then pulses so any thread
        /// waiting on the monitor wakes and rechecks its loop condition.
        /// </summary>
        private void ReleaseWorkers()
        {
            _queue.ReleaseWorkers();
            lock (_monitorObject)
            {
                System.Threading.Monitor.Pulse(_monitorObject);
            }
        }

        /// <summary>
        /// Stop the running master thread
        /// </summary>
        /// <param name="joinWorkerThread">True if join the master thread</param>
        public void Stop(bool joinWorkerThread)
        {
            _logger.Info("{massage}", "Stopping ChronMaster");

            // Does nothing when not started or when the thread has already ended.
            lock (_chronOperationLock)
            {
                if (!IsStarted
                    || (_masterThread == null)
                    || !_masterThread.IsAlive)
                {
                    return;
                }

                // IsStarted is cleared under the monitor lock and the pulse follows at once. A
                // loop about to Wait therefore either sees false in its recheck or is woken by
                // this pulse.
                lock (_monitorObject)
                {
                    IsStarted = false;
                    System.Threading.Monitor.Pulse(_monitorObject);
                }

                if ((_masterThread.IsAlive) && (joinWorkerThread))
                {
                    // Join runs while still holding _chronOperationLock, so a concurrent Start
                    // waits until the old thread has finished, including its ReleaseWorkers.
                    _masterThread.Join();
                }
            }

            _logger.Info("{massage}", "ChronMaster stopped");
        }

        /// <summary>
        /// Kindly add a servant to the list of runnable tasks
        /// </summary>
        public void RegisterServant(ChronServant servant)
        {
            // The pulse wakes a loop that may be sleeping for a full day with an empty queue, so a
            // new servant due in 5 s is not delayed.
            _queue.RegisterServant(servant);

            lock (_monitorObject)
            {
                System.Threading.Monitor.Pulse(_monitorObject);
            }
        }

        /// <summary>
        /// Remove a servant from the running task
        /// </summary>
        public void UnregisterServant(ChronServant servant)
        {
            // Unregistering pulses too, because the earliest due time may now be later or the
            // queue may be empty.
            _queue.UnregisterServant(servant);

            lock (_monitorObject)
            {
                System.Threading.Monitor.Pulse(_monitorObject);
            }
        }

        /// <summary>
        /// Reads and writes the queue's value under _connectionLock. The setter pulses only on a
        /// real change, so setting the same value twice does not wake the loop.
        /// </summary>
        public ChronType CurrentConnectionType
        {
            get
            {
                lock (_connectionLock)
                {
                    return _queue.CurrentConnectionType;
                }
            }

            set
            {
                lock (_connectionLock)
                {
                    if (_queue.CurrentConnectionType != value)
                    {
                        _queue.CurrentConnectionType = value;

                        lock (_monitorObject)
                        {
                            System.Threading.Monitor.Pulse(_monitorObject);
                        }
                    }
                }
            }
        }

        #endregion

        #region Respond to events

        public void RespondToConnectionChanged(bool connected)
        {
            // Maps connected to Connected and otherwise to Disconnected.
            CurrentConnectionType = connected ? ChronType.Connected : ChronType.Disconnected;
        }

        #endregion
    }

    /// <summary>
    /// Holds the tracking system for ChronServants in use
    /// </summary>
    internal class ChronQueue
    {
        protected readonly ILogger _logger;

        /// <summary>
        /// A plain list: registering the same servant twice adds it twice, and Remove takes out one
        /// occurrence. Every access is under operationLock.
        /// </summary>
        private ICollection<ChronServant> _allServants = new List<ChronServant>();
        /// <summary>
        /// Absolute UTC time when the earliest available servant is due. DateTime.MaxValue means
        /// servants exist but none can work in the current connection state.
        /// </summary>
        private DateTime _nextRunTime = DateTime.MinValue;

        private readonly double dayMs = TimeSpan.FromDays(1).TotalMilliseconds;

        private object operationLock = new object();

        public ChronQueue(ILogger logger)
        {
            _logger = logger;
        }

        #region Properties

        /// <summary>
        /// Checks the empty list separately because RecalculateNextRunTime leaves _nextRunTime
        /// unchanged when there are no servants, so a stale time could remain.
        /// </summary>
        public double MilisecondsToNextWork
        {
            get
            {
                lock (operationLock)
                {
                    if ((_nextRunTime == DateTime.MaxValue) || (!_allServants.Any()))
                    {
                        return dayMs;
                    }

                    return _nextRunTime.Subtract(DateTime.UtcNow).TotalMilliseconds;
                }
            }
        }

        /// <summary>
        /// Returns a new array rather than a live view, so Run can iterate it outside the lock
        /// while servants are registered or removed.
        /// </summary>
        public IEnumerable<ChronServant> ServantsToNextWork
        {
            get
            {
                lock (operationLock)
                {
                    var availableServants = _allServants.Where(s => s.CanWorkInCurrentState(CurrentConnectionType)).ToArray();
                    if (availableServants.Any())
                    {
                        return availableServants.Where(s => s.millisecondsToNextLaunchFromDate(DateTime.UtcNow) <= 0).ToArray();
                    }
                    
                    return new List<ChronServant>();
                }
            }
        }
        #endregion

        #region Registration and unregistration

        public void RegisterServant(ChronServant servant)
        {
            lock (operationLock)
            {
                _allServants.Add(servant);
                servant.OnRegistered();
                _logger.Info("{massage}, {ServantName}", "ChronMaster Register Servant", servant.ServantName);
                RecalculateNextRunTime();
            }
        }

        public void UnregisterServant(ChronServant servant)
        {
            lock (operationLock)
            {
                _allServants.Remove(servant);
                servant.OnUnregistered();
                _logger.Info("{massage}, {ServantName}", "ChronMaster Unregister Servant", servant.ServantName);
                RecalculateNextRunTime();
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Measures every available servant from one timestamp and keeps the smallest delay. With
        /// delays of 3000 and -200 ms, _nextRunTime lands 200 ms in the past and the loop
        /// dispatches at once.
        /// </summary>
        public void RecalculateNextRunTime()
        {
            lock (operationLock)
            {
                var recalculateTime = DateTime.UtcNow;

                if (_allServants.Any())
                {
                    var allAvailableServants = _allServants.Where(s => s.CanWorkInCurrentState(CurrentConnectionType));
                    if (allAvailableServants.Any())
                    {
                        var milliseconds = allAvailableServants.Min(s => s.millisecondsToNextLaunchFromDate(recalculateTime));
                        _nextRunTime = recalculateTime.Add(TimeSpan.FromMilliseconds(milliseconds));
                    }
                    else
                    {
                        _nextRunTime = DateTime.MaxValue;
                    }
                }
            }
        }

        internal void ReleaseWorkers()
        {
            lock (operationLock)
            {
                foreach (var servant in _allServants)
                {
                    servant.OnUnregistered();
                }
                _allServants.Clear();
            }
        }

        #endregion

        #region Current Connection Type
        /// <summary>
        /// Not locked here. ChronMaster reads and writes it under its _connectionLock, while the
        /// queue's own methods read it under operationLock.
        /// </summary>
        public ChronType CurrentConnectionType { get; set; }
        #endregion
    }
}
