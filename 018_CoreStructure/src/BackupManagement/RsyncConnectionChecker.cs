/*
 * Tracks whether the rsync server is reachable and lets callers block until it is. A background
 * thread pings once, then after each result sleeps five seconds and waits on a gate event that is
 * open only while the state is disconnected. While connected, the thread sits idle. Once the state
 * is marked disconnected, by a failed ping or by InformConnectionChanged(false), the thread pings
 * every five seconds and switches the connector's address after each failure, until a ping
 * succeeds.
 */
using CoreStructure.RemoteCommunication.Rsync;
using Helpers.Chron;
using NLog;
using System;
using System.Threading;

namespace BackupManagement
{
    public class RsyncConnectionChecker : IInternetConnectionChronServant
    {
        private readonly IRSyncConnector _rsyncConnector;

        /// <summary>
        /// Set while connected, which releases WaitUntilConnectionIsAlive; reset while
        /// disconnected, so callers block.
        /// </summary>
        private ManualResetEvent _mreWaitUntilRsyncConnected = new ManualResetEvent(false);
        private ManualResetEvent _mreCheckPeriodically = new ManualResetEvent(false);
        private readonly Object _lock = new Object();

        private bool _isRsyncConnected = false;

        public bool IsRsyncConnected {
            get {
                lock (_lock) {
                    return _isRsyncConnected;
                }
            }
        }

        public RsyncConnectionChecker(IRSyncConnector rsyncConnector) {
            _rsyncConnector = rsyncConnector;
            // The state starts as connected before any ping, so waiters are not blocked until a
            // check or a report says otherwise.
            SetStateAsConnected();
            new Thread(() => { CheckPeriodicallyLoop(); }) { IsBackground = true }.Start();
        }



        public void WaitUntilConnectionIsAlive() {
            _mreWaitUntilRsyncConnected.WaitOne();
        }

        public void CheckPeriodicallyLoop() {
            while (true) {
                if (CheckRsyncIsConnected()) {
                    SetStateAsConnected();
                }
                else {
                    SetStateAsDisconnected();
                    _rsyncConnector.ChangeAddress();
                }
                Thread.Sleep(5000);
                _mreCheckPeriodically.WaitOne();
            }
        }

        private bool CheckRsyncIsConnected() {
            using (var session = _rsyncConnector.CreatePingSession()) {
                return session.IsRSyncServerAlive();
            }
        }





        /// <summary>
        /// Only a false report acts; true is ignored, which leaves recovery to the periodic check.
        /// SetStateAsDisconnected takes this same lock again, which Monitor allows.
        /// </summary>
        public void InformConnectionChanged(bool isRsyncConnected) {
            lock (_lock) {
                if (!isRsyncConnected) {
                    SetStateAsDisconnected();
                }
            }
        }


        private void SetStateAsConnected() {
            lock (_lock) {
                _mreWaitUntilRsyncConnected.Set();
                StopCheckingPeriodically();
                _isRsyncConnected = true;
            }
        }


        private void SetStateAsDisconnected() {
            lock (_lock) {
                _mreWaitUntilRsyncConnected.Reset();
                StartCheckingPeriodically();
                _isRsyncConnected = false;
            }
        }

        private void StopCheckingPeriodically() {
            _mreCheckPeriodically.Reset();
        }

        private void StartCheckingPeriodically() {
            _mreCheckPeriodically.Set();
        }
    }
}
