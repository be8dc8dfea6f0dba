/*
 * Wraps one queued filesystem operation as an IAsyncResult. Execute connects the share, runs the
 * passage and stores either its result in AsyncState or the exception in Error. Whatever the
 * outcome, it then disconnects the share, marks completion and signals the ManualResetEvent that
 * callers wait on. An UnauthorizedAccessException gets one reconnect and rerun only when retry was
 * requested.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Threading;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.SourceAccess;

using Helpers;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

using NLog;
using LogLevel = NLog.LogLevel;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
	public class WindowsNetworkQueueTask : IAsyncResult
	{
		private readonly Func<WindowsNetworkQueueTask, object> _passage;
		private object _state;
		/// <summary>
		/// A manual-reset event stays signaled, so a caller that starts waiting after completion
		/// returns at once.
		/// </summary>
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

		public WindowsNetworkQueueTask(ILoggedUserContext userContext,  SmbLocalPath networkPath, Func<WindowsNetworkQueueTask, object> passage, WindowsNetworkQueue queue, bool retry, OrdinaryCredentials credentials, ILogger logger)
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
					try
					{
						_queue.EstabilishConnection(true, _networkPath.GetShareName(),  _credentials);
						var result = _passage(this);
						_state = result;
					}
					catch (UnauthorizedAccessException e)
					{
						if (_retry)
						{
							try
							{
								// The second attempt connects with the flag set to false. Any
								// exception it throws replaces the original one in Error.
								_queue.EstabilishConnection(false, _networkPath.GetShareName(),  _credentials);
								var result = _passage(this);
								_state = result;
							}
							catch (Exception ee)
							{
								_error = ee;
							}
						}
						else
						{
							_error = e;
						}
					}
					catch (Exception e)
					{
						// Other exceptions, including InvalidCredentialException from
						// GetStatusInternal, are recorded without retry.
						_error = e;
					}
				
			}
			finally
			{
				try
				{
					// A failed disconnect is only logged and does not mark the task as failed.
					NativeMethods.DisconnectRemote(_networkPath.GetShareName(), true);
				}
				catch (Exception e)
				{
					_logger.Error(e);
				}
				// IsCompleted is set before the handle is signaled, so a released waiter sees the
				// task as complete. The error is logged afterwards, possibly after the caller has
				// resumed.
				_isCompleted = true;
				_waitHandle.Set();
				if (_error != null)
				{
					_logger.Error(_error,"{message} {network path}", "Network path error", _networkPath?.FullPath);
				}
			}

		}
	}
}
