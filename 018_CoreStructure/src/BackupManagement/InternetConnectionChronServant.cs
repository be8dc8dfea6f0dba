/*
 * Watches the rsync connection through a ChronServant base, which is given the current time and a
 * five-second interval. Each Serve call pings the server while holding a shared lock object. It
 * pulses all waiters when the server answers and switches the connector's address when it does
 * not. Waiters block on the same object, and an external report of a live rsync link also pulses
 * them.
 */
using Helpers.Chron;
using System;
using static Helpers.Chron.ChronServant;
using NLog;
using System.Threading;
using CoreStructure.RemoteCommunication.Rsync;

namespace BackupManagement
{
    public class InternetConnectionChronServant : ChronServant, IInternetConnectionChronServant
    {
        private readonly IRSyncConnector _rsyncConnector;
        private bool _rsyncConnected;

        /// <summary>
        /// Reading this property throws NotSupportedException, as does InformConnectionChanged.
        /// </summary>
        public bool IsRsyncConnected => throw new NotSupportedException();
        private static readonly TimeSpan RETRY_INTERVAL = TimeSpan.FromMilliseconds(5000);
        private readonly Object _listenersWaitObject = new Object();
        private ManualResetEventSlim _mre = new ManualResetEventSlim();

        public InternetConnectionChronServant(IRSyncConnector rsyncConnector, ILogger logger)
            : base(DateTime.UtcNow,
                 RETRY_INTERVAL,
                 ChronType.All,
                 ServantRestDelayStrategy.SinceWorkBegin,
                 "InternetConnectionChronServant",
                 logger) {
            if (rsyncConnector == null) {
                throw new ArgumentNullException(nameof(rsyncConnector));
            }

            _rsyncConnector = rsyncConnector;
        }

        /// <summary>
        /// Wait until there is connection
        /// </summary>
        public void WaitUntilConnectionIsAlive() {
            // Blocks until the next pulse, even if the connection is already alive, since
            // Monitor.Wait returns only on a pulse issued after it starts waiting.
            lock (_listenersWaitObject) {
                Monitor.Wait(_listenersWaitObject);
            }
        }

        /// <summary>
        /// A failed ping switches the connector's address before returning false, so the next round
        /// pings after the switch.
        /// </summary>
        Boolean AreConnectionsAlive() {
            bool rSyncAlive;
            using (var session = _rsyncConnector.CreatePingSession()) {
                rSyncAlive = session.IsRSyncServerAlive();
            }
            if (!rSyncAlive) {
                _rsyncConnector.ChangeAddress();
                return false;
            }
            return true;
        }

        public override void Serve() {
            // The ping runs while the lock is held, so callers of WaitUntilConnectionIsAlive stay
            // blocked on entry during it; those that enter afterward wait for a later pulse.
            lock (_listenersWaitObject) {
                if (AreConnectionsAlive()) {
                    this.WriteDebugText("Connection alive.. PULSE");
                    Monitor.PulseAll(_listenersWaitObject); //alive
                }
                else {
                    this.WriteDebugText("Connection is dead");
                }
            }
        }

        public void OnConnectionStateChangedExternally(bool isRSyncAlive, bool areWebServicesAlive) {
            // Only a report of a live rsync link has an effect: it records the flag and wakes all
            // waiters, while a dead report changes nothing.
            if (isRSyncAlive) {
                _rsyncConnected = true;
                lock (_listenersWaitObject) {
                    Monitor.PulseAll(_listenersWaitObject);
                }
            }
        }

        public void InformConnectionChanged(bool rsyncConnectionState) {
            throw new NotSupportedException();
        }

    }
}
