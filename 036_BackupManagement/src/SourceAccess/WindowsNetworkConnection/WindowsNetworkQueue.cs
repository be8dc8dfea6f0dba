/*
 * Runs network-share work on a single worker thread that impersonates the configured SMB
 * credentials. CreateConnection registers a connection and starts the worker for the first one.
 * DisposeConnection stops the worker once the last connection is removed. EnqueueTask adds tasks
 * to a queue guarded by _queueLock and wakes the worker, which drains the queue and then waits.
 * EstabilishConnection maps a share, retries once on several Win32 errors, and turns the remaining
 * errors into exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.Configuration;
using Helpers;
using GarraNia.Paths.LocalPaths;
using Microsoft.Win32.SafeHandles;
using NLog;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
    public class WindowsNetworkQueue
	{
		public WindowsNetworkQueue(ILoggedUserContext userContext, ICredentialsStore credentialsStore, ProfileConfiguration configuration, ILogger logger)
		{
			_credentialsStore = credentialsStore;
			_configuration = configuration;
			_logger = logger;
		    _userContext = userContext;
		}
		public ISourceConnection CreateConnection(
			SmbLocalPath localPath,
			Credentials credentials)
		{
			// Adding the connection and starting the worker under one lock keeps two callers from
			// both starting a worker.
			lock (_connectionsLock)
			{
				var connection = new WindowsNetworkConnection(this, credentials);
				_connections.Add(connection);
				if (_workerThread == null)
				{
					StartWorker();
				}
				return connection;
			}
		}
		public void DisposeConnection(ISourceConnection connection)
		{
			lock (_connectionsLock)
			{
				_connections.Remove(connection);
				// StopWorker takes _connectionsLock again, which works because Monitor locks are
				// reentrant on the same thread.
				if (_connections.Count == 0)
				{
					StopWorker();
				}
			}
		}
		void DisconnectAnotherConnection(SmbLocalPath serverName)
		{
			// Drops every existing connection to the server. This runs only on the second attempt,
			// to clear sessions whose credentials conflict.
			var connections = NativeMethods.GetConnections(serverName);

			foreach (SmbLocalPath connectionPath in connections)
			{
                _logger.Info(string.Format("Disconnecting to {0}", connectionPath.FullPath));
				NativeMethods.DisconnectRemote(connectionPath, true);
			}
		}
		public void EstabilishConnection(
			bool firstAttempt,
			SmbLocalPath share,
			OrdinaryCredentials credentials)
		{
			var remoteInfo = WindowsNetworkConnection.GetInfoInternal(share);
			// If the share already answers a LastWriteTime read, it is reachable and nothing needs
			// mapping; an exception from that read falls through to connecting.
			if (remoteInfo != null)
			{
				try
				{
                    DateTime test = remoteInfo.LastWriteTime;
					return;
				}
				catch
				{ 
				}
			}
			if (!firstAttempt)
			{
				// The second attempt first disconnects everything mapped on the share's root.
				DisconnectAnotherConnection(((SmbLocalPath) share.GetRoot()));
			}
			var result = credentials == null
				? NativeMethods.ConnectToRemote(share, string.Empty, string.Empty)
				: NativeMethods.ConnectToRemote(share, credentials.User, credentials.Password);
			// NoError and SessionCredentialConflict (1219) both go on to verify that the share
			// actually answers.
			if (result == WinErrors.NoError ||
				result == WinErrors.SessionCredentialConflict)
			{
				var remoteShareInfo = WindowsNetworkConnection.GetInfoInternal(share.GetShareName());
				if (remoteShareInfo == null)
				{
					if (result == WinErrors.SessionCredentialConflict)
					{
						if (firstAttempt)
						{
							// A conflict on the first attempt retries once with firstAttempt
							// false, which disconnects the other connections first.
							EstabilishConnection(false, share, credentials);
							return;
						}
						throw new IOException(string.Format("AnotherConnectionsConflict", share.GetShareName()));
					}
					throw new IOException(string.Format("UnknownProblem", share.GetShareName()));
				}
				try
				{
					DateTime test = remoteShareInfo.LastWriteTime;
				}
				catch (Exception)
				{
					// A share that maps but cannot be read gets one more attempt; on the second
					// attempt the original exception is rethrown.
					if (firstAttempt)
					{
						EstabilishConnection(false, share, credentials);
					}
					else
					{
						throw;
					}
				}
			}
			else if (result == WinErrors.BadNetName
					 || result == WinErrors.BadNetPath)
			{
				throw new FileNotFoundException(string.Format("NotFoundPath", share.GetShareName()));
			}
			else if (result == WinErrors.AccessDenied
					 || result == WinErrors.LogonFailure)
			{
				if (firstAttempt)
				{
					EstabilishConnection(false, share, credentials);
					return;
				}
				throw new UnauthorizedAccessException(
					string.Format("AccessDenied", share.GetShareName(), result));
			}
			else if (result == WinErrors.InvalidAddress)
			{
				if (firstAttempt)
				{
					EstabilishConnection(false, share, credentials);
					return;
				}
				throw new FileNotFoundException(string.Format("InvalidPath", share.GetShareName()));
			}
			else if (result == WinErrors.NoSuchLogonSession)
			{
				// NoSuchLogonSession throws only when the last impersonation failed; otherwise the
				// method returns without an exception.
				if (!_lastImpersonationResult)
				{
					if (_lastImpresonationCredentials == null)
					{
						throw new UnauthorizedAccessException(
							string.Format("ImpersonationErrorNoCredentials", share.GetShareName()));
					}
					else if (string.IsNullOrEmpty(_lastImpresonationCredentials.Password))
					{
						throw new UnauthorizedAccessException(
							string.Format("ImpersonationErrorEmptyPassword", _lastImpresonationCredentials.User, share.GetShareName()));
					}
					throw new UnauthorizedAccessException(
					string.Format("ImpersonationError", _lastImpresonationCredentials.User, share.GetShareName()));
				}
			}
			else if (result == WinErrors.RequestNotAccepted
					 || result == WinErrors.TooManySessions)
			{
				// Busy-server errors are retried once before reporting too many connections.
				if (firstAttempt)
				{
					EstabilishConnection(false, share, credentials);
					return;
				}
				throw new IOException(string.Format("TooManyConnections", share.GetShareName()));
			}
            else if (result == WinErrors.LogonTypeNotGranted)
            {
                throw new UnauthorizedAccessException(
                    string.Format("AccessDenied", share.GetShareName(), result));
            }
			else
			{
				throw new IOException(
					string.Format("ConnectionProblem", share.GetShareName(), result));
			}
		}

		public WindowsNetworkQueueTask EnqueueTask(
			SmbLocalPath networkPath,
			Func<WindowsNetworkQueueTask, object> task,
			bool retry,
			OrdinaryCredentials credentials)
		{
			// Each task carries this queue and the logged user's logger, so its execution can call
			// back into the queue.
			var queueTask = new WindowsNetworkQueueTask(_userContext,
				networkPath,
				task,
				this,
				retry,
				credentials,
                _userContext.GetLogger());

			lock (_queueLock)
			{
				_tasks.Enqueue(queueTask);
				// Wakes the worker if it is blocked in Monitor.Wait on the same lock.
				Monitor.Pulse(_queueLock);
			}
			return queueTask;
		}

		public void Stop()
		{
			StopWorker();
		}

		#region Worker
		void StartWorker()
		{
			lock (_connectionsLock)
			{
				// A fresh stop event per start, because StopWorker clears it to null.
				_workerStopEvent = new ManualResetEvent(false);
				_workerThread = new Thread(Work);
				_workerThread.Start();
			}
		}

		void StopWorker()
		{
			lock (_connectionsLock)
			{
				if (_workerThread == null)
				{
					return;
				}
				// The event is set before the pulse, so a worker woken from Wait sees the stop
				// signal when its loop tests the event.
				_workerStopEvent.Set();
				lock (_queueLock)
				{
					Monitor.PulseAll(_queueLock);
				}
				// Join runs while _connectionsLock is held, so creating or disposing connections
				// blocks until the worker exits; the fields are then cleared so the next
				// CreateConnection starts a new worker.
				_workerThread.Join();
				_workerThread = null;
				_workerStopEvent = null;
			}
		}

		void Work()
		{
			// Impersonation applies per thread, so it is done on the worker itself.
			AssertImpersonation();
			try
			{
				while (!_workerStopEvent.WaitOne(0))
				{
					lock (_queueLock)
					{
						// Reapplied before each drain, so a change to the configured credentials
						// index takes effect on the next batch.
						AssertImpersonation();
						while (_tasks.Count != 0)
						{
							var task = _tasks.Dequeue();
							// Tasks run while _queueLock is held, so EnqueueTask blocks until the
							// current batch finishes.
							task.Execute();
						}

						// Rechecked before waiting so a stop signal raised during the batch ends
						// the loop instead of waiting.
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

		private void AssertImpersonation()
		{
			// An index of -1 means no SMB credentials are configured, so the worker reverts to its
			// own identity.
			if (_configuration.SmbCredentialsIdx == -1)
			{
				CleanLastImpersonation();
				return;
			}
			var creds = _credentialsStore.TryFindCredentials(_configuration.SmbCredentialsIdx) as OrdinaryCredentials;
			if (creds == null)
			{
				CleanLastImpersonation();
				return;
			}
			// Any previous token is reverted and closed before logging on again.
			if (_impersonationToken != IntPtr.Zero)
			{
				CleanLastImpersonation();
			}
			_lastImpresonationCredentials = creds;

			IntPtr token;
			// LOGON32_LOGON_NEW_CREDENTIALS uses the given credentials only for outbound network
			// access and keeps the local identity.
			_lastImpersonationResult = NativeMethods.LogonUser(_lastImpresonationCredentials.User, ".", _lastImpresonationCredentials.Password, NativeMethods.LOGON32_LOGON_NEW_CREDENTIALS, 0, out token);
			if (!_lastImpersonationResult)
			{
				// On logon failure, _lastImpersonationResult stays false and EstabilishConnection
				// reports it when it gets NoSuchLogonSession.
				return;
			}
			_lastImpersonationResult = NativeMethods.ImpersonateLoggedOnUser(token);
			if (!_lastImpersonationResult)
			{
				CleanLastImpersonation();
			}
			_impersonationToken = token;
		}

		private void CleanLastImpersonation()
		{
			// Revert and close only when a token is held; the result flag is reset either way.
			if (_impersonationToken != IntPtr.Zero)
			{
				NativeMethods.RevertToSelf();
				NativeMethods.CloseHandle(_impersonationToken);
				_impersonationToken = IntPtr.Zero;
			}
			_lastImpersonationResult = false;
		}
		#endregion

		/// <summary>
		/// Win32 error codes compared against the result of NativeMethods.ConnectToRemote.
		/// </summary>
		static class WinErrors
		{
			public const int NoError = 0;
			public const int AccessDenied = 5;
			public const int BadNetPath = 53;
			public const int BadNetName = 67;
			public const int TooManySessions = 69;
			public const int RequestNotAccepted = 71;
			public const int InvalidAddress = 487;
			public const int SessionCredentialConflict = 1219;
			public const int NoSuchLogonSession = 1312;
			public const int LogonFailure = 1326;
			public const int LogonTypeNotGranted = 1385;
		}

		readonly List<ISourceConnection> _connections = new List<ISourceConnection>();
		readonly object _connectionsLock = new object();
		readonly Queue<WindowsNetworkQueueTask> _tasks = new Queue<WindowsNetworkQueueTask>();
		readonly object _queueLock = new object();
		Thread _workerThread;
		ManualResetEvent _workerStopEvent;
		readonly ICredentialsStore _credentialsStore;
		readonly ProfileConfiguration _configuration;
        private readonly ILoggedUserContext _userContext;
        /// <summary>
        /// Credentials from the last impersonation attempt, used only to word the impersonation
        /// error messages.
        /// </summary>
        OrdinaryCredentials _lastImpresonationCredentials;
		bool _lastImpersonationResult;
		IntPtr _impersonationToken;
        protected readonly ILogger _logger;
	}
}
