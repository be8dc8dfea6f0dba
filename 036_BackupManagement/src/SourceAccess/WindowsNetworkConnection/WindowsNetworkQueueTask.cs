/*
 * Wraps one queued SMB operation as an IAsyncResult that a caller waits on. Execute connects to
 * the share, runs the passage, and stores its result in AsyncState or its exception in Error. With
 * retry set, an UnauthorizedAccessException leads to a second connect and one more run. Execute
 * always attempts to disconnect the share afterwards. Only then does it mark the task complete and
 * set the wait handle, so waiters read a finished result.
 */
using System;
using System.Threading;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using Helpers;
using GarraNia.Paths.LocalPaths;
using LorvaRex.SourceAccess.Client;
using NLog;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
	public class WindowsNetworkQueueTask : IAsyncResult
	{
		/// <summary>
		/// Receives this task and returns the value that becomes AsyncState.
		/// </summary>
		private readonly Func<WindowsNetworkQueueTask, object> _passage;
		private object _state;
		private readonly ManualResetEvent _waitHandle;
		private bool _isCompleted;
		private Exception _error;
		private readonly bool _retry;
		private readonly WindowsNetworkQueue _queue;
		private readonly SmbLocalPath _networkPath;
		private readonly OrdinaryCredentials _credentials;
		private ILoggedUserContext _userContext;
		private readonly ILogger _logger;

		public object AsyncState
		{
			get => _state;
			set => _state = value;
		}

		public WaitHandle AsyncWaitHandle => _waitHandle;

		public bool CompletedSynchronously => false;

		public bool IsCompleted => _isCompleted;

		public Exception Error
		{
			get => _error;
			set => _error = value;
		}

		public WindowsNetworkQueueTask(ILoggedUserContext userContext, SmbLocalPath networkPath, Func<WindowsNetworkQueueTask, object> passage, WindowsNetworkQueue queue, bool retry, OrdinaryCredentials credentials, ILogger logger)
		{
			_passage = passage;
			_waitHandle = new ManualResetEvent(false);
			_isCompleted = false;
			_queue = queue;
			_networkPath = networkPath;
			_retry = retry;
			_credentials = credentials;
			_logger = logger;
			_userContext = userContext;
		}

		internal void Execute()
		{
			try
			{
				_queue.EstabilishConnection(true, _networkPath.GetShareName(), _credentials);
				object state = _passage(this);
				_state = state;
			}
			catch (UnauthorizedAccessException e)
			{
				// The second attempt passes false to EstabilishConnection. Any failure there, of
				// any type, replaces the original exception.
				if (this._retry)
				{
					try
					{
						_queue.EstabilishConnection(false, _networkPath.GetShareName(), _credentials);
						object state = _passage(this);
						_state = state;
					}
					catch (Exception ex)
					{
						_error = ex;
					}
				}
				else
				{ 
					_error = e;
				}
			}
			catch (Exception ex)
			{
				_error = ex;
			}
			finally
			{
				try
				{
					// A failed disconnect is only logged, so it cannot mask the passage's result
					// or leave waiters blocked.
					NativeMethods.DisconnectRemote(_networkPath.GetShareName(), true);
				}
				catch (Exception e)
				{
					_logger.Error(e);
				}

				_isCompleted = true;
				_waitHandle.Set();
			}
		}
	}
}
