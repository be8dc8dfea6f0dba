/*
 * Runs SMB share work on a single background worker thread that executes under an impersonated
 * Windows identity. Each connection created through CreateConnection is registered here: the first
 * one starts the worker and disposing the last one stops it. Callers hand work to EnqueueTask; the
 * worker drains the queue under _queueLock, renews impersonation from the configured credentials
 * each time it wakes, and then waits for a pulse. EstabilishConnection turns the result of a
 * network connect into either one retry or a typed exception, and uses the credentials recorded by
 * the last impersonation attempt to explain logon failures.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.IO;
using Helpers;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using GarraNia.Paths.LocalPaths;
using NLog;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    public class WindowsNetworkQueue
    {
        /// <summary>
        /// Live connections; the worker runs only while this list is non-empty. Access is guarded
        /// by _connectionsLock.
        /// </summary>
        private readonly List<ISourceConnection> _connections = new List<ISourceConnection>();
        private readonly object _connectionsLock = new object();
        /// <summary>
        /// Pending tasks, guarded by _queueLock, which is also the monitor used to wake the worker.
        /// </summary>
        private readonly Queue<WindowsNetworkQueueTask> _tasks = new Queue<WindowsNetworkQueueTask>();
        private readonly object _queueLock = new object();
        private Thread _workerThread;
        private ManualResetEvent _workerStopEvent;
        private readonly ICredentialsStore _credentialsStore;
        public readonly ProfileConfiguration configuration;
        private readonly ILoggedUserContext _userContext;
        /// <summary>
        /// Credentials from the last logon attempt. They are kept even after a failed logon so that
        /// EstabilishConnection can name them in its error.
        /// </summary>
        private OrdinaryCredentials _lastImpresonationCredentials = null;
        private bool _lastImpersonationResult = false;
        /// <summary>
        /// Token of the current impersonation, or IntPtr.Zero when none is active.
        /// CleanLastImpersonation keys on this value.
        /// </summary>
        private IntPtr _impersonationToken = IntPtr.Zero;
        protected readonly ILogger _logger;
        
        /// <summary>
        /// Forcibly drops every existing connection that GetConnections returns for the server
        /// root, so a retry can connect without clashing with them.
        /// </summary>
        private void DisconnectAnotherConnection(SmbLocalPath serverName)
        {
            foreach (SmbLocalPath connection in NativeMethods.GetConnections(serverName))
            {
                _logger.Info("{Disconnecting to}", connection.FullPath);
                NativeMethods.DisconnectRemote(connection, true);
            }
        }
        
        /// <summary>
        /// A share that already answers GetInfoInternal and whose LastWriteTime can be read counts
        /// as connected, and no new connection is made. Each retry branch calls itself once with
        /// firstAttempt false, and that call first disconnects other connections to the share's
        /// root. This allows at most two connect attempts.
        /// </summary>
        public void EstabilishConnection(bool firstAttempt, SmbLocalPath share, OrdinaryCredentials credentials)
        {
            IFSInfo info = WindowsNetworkConnection.GetInfoInternal(share, configuration);

            if (info != null)
            {
                try
                {
                    DateTime lastWriteTime = info.LastWriteTime;
                    return;
                }
                catch { }
            }

            if (!firstAttempt)
                DisconnectAnotherConnection((SmbLocalPath)share.GetRoot());

            int resConnect;
            if (credentials != null)
            {
                resConnect = NativeMethods.ConnectToRemote(share, credentials.User, credentials.Password);
            }
            else
            {
                resConnect = NativeMethods.ConnectToRemote(share, string.Empty, string.Empty);
            }

            // Even after a successful connect, the share name is probed again. A missing or
            // unreadable result is retried once before an exception is thrown.
            if (resConnect == 0 || resConnect == 1219) //connected or another connection
            {
                var newInfo = WindowsNetworkConnection.GetInfoInternal(share.GetShareName(), configuration);
                if (newInfo == null)
                {
                    if (resConnect == 1219)
                        if (firstAttempt)
                            EstabilishConnection(false, share, credentials);
                        else
                            throw new IOException(String.Format("AnotherConnectionsConflict", share.GetShareName()));
                    else
                        throw new IOException(String.Format("UnknownProblem", share.GetShareName()));
                }
                else
                {
                    try
                    {
                        var lastWriteTime = newInfo.LastWriteTime;
                    }
                    catch(Exception)
                    {
                        if (firstAttempt)
                            EstabilishConnection(false, share, credentials);
                        else
                            throw;
                    }
                }
            }
            else if (resConnect == 0x43 || resConnect == 53) //net name not found
            {
                throw new FileNotFoundException(String.Format("NotFoundPath", share.GetShareName()));
            }
            else if (resConnect == 0x05 || resConnect == 1326) //username or password is incorrect
            {
                if (firstAttempt)
                {
                    EstabilishConnection(false, share, credentials);
                    return;
                }
                throw new UnauthorizedAccessException(String.Format("AccessDenied", share.GetShareName(), resConnect));
            }

            else if (resConnect == 487)
            {
                if (firstAttempt)
                {
                    EstabilishConnection(false, share, credentials);
                    return;
                }
                else
                {
                    throw new FileNotFoundException(String.Format("InvalidPath", share.GetShareName()));
                }
            }
            else if (resConnect == 1312)
            {
                {
                    // When the last impersonation succeeded, this code returns without throwing.
                    // Otherwise the message depends on whether credentials were missing, had an
                    // empty password, or failed to log on.
                    if (!_lastImpersonationResult)
                    {
                        if (_lastImpresonationCredentials == null)
                            throw new UnauthorizedAccessException(String.Format("ImpersonationErrorNoCredentials", share.GetShareName()));

                        if (string.IsNullOrEmpty(_lastImpresonationCredentials.Password))
                            throw new UnauthorizedAccessException(String.Format("ImpersonationErrorEmptyPassword", _lastImpresonationCredentials.User, share.GetShareName()));
                        else
                            throw new UnauthorizedAccessException(String.Format("ImpersonationError", _lastImpresonationCredentials.User, share.GetShareName())); 
                    }
                }
            }
            else if (resConnect == 0x47 || resConnect == 69) //to many connections
            {
                if (firstAttempt)
                {
                    EstabilishConnection(false, share, credentials);
                    return;
                }
                else
                    throw new IOException(String.Format("TooManyConnections", share.GetShareName()));
            }
            else if (resConnect == 1385)
            {
                throw new UnauthorizedAccessException(String.Format("AccessDenied", share.GetShareName(), resConnect));
            }
            else
            {
                throw new IOException(String.Format("ConnectionProblem", share.GetShareName(), resConnect));
            }
        }

        /// <summary>
        /// Only stores its dependencies; no worker is started until the first connection is
        /// created.
        /// </summary>
        public WindowsNetworkQueue(ILoggedUserContext userContext, ICredentialsStore credentialsStore, ProfileConfiguration configuration, ILogger logger)
        {
            _credentialsStore = credentialsStore;
            this.configuration = configuration;
            _logger = logger;
            _userContext = userContext;
        }

        /// <summary>
        /// Adding the connection and starting the worker happen under the same lock as
        /// DisposeConnection, so a concurrent dispose of the last connection cannot stop a worker
        /// that was just started.
        /// </summary>
        public ISourceConnection CreateConnection(SmbLocalPath localPath, Credentials credentials)
        {
            lock(_connectionsLock)
            {
                var conn = new WindowsNetworkConnection(this, credentials);
                _connections.Add(conn);
                if (_workerThread == null)
                {
                    StartWorker();
                }
                return conn;
            }
        }

        /// <summary>
        /// The pulse wakes the worker if it is waiting in Monitor.Wait. The task is queued and
        /// signalled under _queueLock, so the worker either sees it in its drain loop or is woken
        /// by the pulse.
        /// </summary>
        public WindowsNetworkQueueTask EnqueueTask(SmbLocalPath networkPath, Func<WindowsNetworkQueueTask, object> task, bool retry, OrdinaryCredentials credentials)
        {
            WindowsNetworkQueueTask queueTask = new WindowsNetworkQueueTask(_userContext, networkPath, task, this, retry, credentials, _userContext.GetLogger());
            lock (_queueLock)
            {
                _tasks.Enqueue(queueTask);
                Monitor.Pulse(_queueLock);
            }
            return queueTask;
        }

        /// <summary>
        /// Removing the last registered connection stops the worker and blocks until its thread has
        /// exited.
        /// </summary>
        public void DisposeConnection(ISourceConnection connection)
        {
            lock(_connectionsLock)
            {
                _connections.Remove(connection);
                if (_connections.Count == 0)
                    StopWorker();
            }
        }

        /// <summary>
        /// The stop event is created fresh for each worker. StopWorker sets it and clears the field
        /// when the thread ends.
        /// </summary>
        private void StartWorker()
        {
            lock(_connectionsLock)
            {
                _workerStopEvent = new ManualResetEvent(false);
                _workerThread = new Thread(Work);
                _workerThread.Start();
            }
        }

        public void Stop()
        {
            StopWorker();
        }

        /// <summary>
        /// Setting the stop event alone cannot end a worker blocked in Monitor.Wait, so the queue
        /// monitor is also pulsed. Join then waits for the thread to finish its cleanup before the
        /// fields are reset. A call with no running worker does nothing.
        /// </summary>
        private void StopWorker()
        {
            lock (_connectionsLock)
            {
                if (_workerThread == null)
                {
                    return;
                }
                _workerStopEvent.Set();
                lock(_queueLock)
                {
                    Monitor.PulseAll(_queueLock);
                }
                _workerThread.Join();
                _workerThread = null;
                _workerStopEvent = null;
            }
        }

        /// <summary>
        /// An index of -1, or one whose stored entry is not OrdinaryCredentials, leaves the thread
        /// without impersonation. Otherwise any earlier impersonation is dropped and the user is
        /// logged on and impersonated again, so each call does a fresh logon.
        /// </summary>
        private void AssertImpersonation()
        {
            if (configuration.SmbCredentialsIdx == -1)
            {
                CleanLastImpersonation();
                return;
            }
            else
            {
                OrdinaryCredentials credentials = _credentialsStore.TryFindCredentials(configuration.SmbCredentialsIdx) as OrdinaryCredentials;
                if (credentials == null)
                {
                    CleanLastImpersonation();
                    return;
                }
                else
                {
                    // The previous impersonation is reverted and its token closed before logging
                    // on again, whether or not the credentials changed.
                    if (_impersonationToken != IntPtr.Zero)
                    {
                        CleanLastImpersonation();
                    }
                    _lastImpresonationCredentials = credentials;

                    IntPtr securityToken;
                    _lastImpersonationResult = NativeMethods.LogonUser(_lastImpresonationCredentials.User, ".", _lastImpresonationCredentials.Password, 8, 0, out securityToken);
                    // A failed logon leaves no token and _lastImpersonationResult false, and that
                    // flag is what EstabilishConnection reads.
                    if (!_lastImpersonationResult)
                        return;

                    _lastImpersonationResult = NativeMethods.ImpersonateLoggedOnUser(securityToken);
                    if (!_lastImpersonationResult)
                    {
                        CleanLastImpersonation();
                    }
                    // The token is stored even when impersonation fails, so the next
                    // AssertImpersonation or CleanLastImpersonation closes it.
                    _impersonationToken = securityToken;
                }
            }
        }

        /// <summary>
        /// Reverts the thread to its own identity and closes the token only if one is held. The
        /// result flag is reset in every case, but the last credentials are kept.
        /// </summary>
        private void CleanLastImpersonation()
        {
            if (_impersonationToken != IntPtr.Zero)
            {
                NativeMethods.RevertToSelf();
                NativeMethods.CloseHandle(_impersonationToken);
                _impersonationToken = IntPtr.Zero;
            }
            _lastImpersonationResult = false;
        }

        /// <summary>
        /// Impersonation affects only the calling thread, so it is set up on the worker itself, and
        /// every task runs under that identity. The finally block reverts it when the loop ends,
        /// including when a task throws.
        /// </summary>
        private void Work()
        {
            AssertImpersonation();
            try
            {
                while (!_workerStopEvent.WaitOne(0))
                {
                    lock (_queueLock)
                    {
                        // Called again on every wake-up so that changed configured credentials
                        // take effect before the next batch of tasks runs.
                        AssertImpersonation();
                        while (_tasks.Count != 0)
                        {
                            var task = _tasks.Dequeue();
                            task.Execute();
                        }
                        // Wait releases _queueLock until a pulse arrives. A pulse sent before the
                        // worker reaches Wait is lost: its tasks were already drained by the loop
                        // above, and a stop is seen by checking the stop event again here.
                        if (!_workerStopEvent.WaitOne(0))
                        {
                            Monitor.Wait(_queueLock);
                        }
                    }
                }
            }
            finally
            {
                CleanLastImpersonation();
            }
        }
    }
}
