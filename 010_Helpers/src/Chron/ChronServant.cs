/*
 * Base class for repeating jobs: a subclass supplies Serve, and ServeExclusiveWithWaiting runs it
 * under a per-instance lock, so overlapping callers wait in turn. Around each run it moves the
 * next launch time forward according to the rest strategy. Exceptions go to the overridable
 * HandleException, which logs them by default. millisecondsToNextLaunchFromDate reports the time
 * left until that launch, and CanWorkInCurrentState filters runs by ChronType. OnRegistered and
 * OnUnregistered set a registration flag that is read and written under its own lock.
 */
using System;
using NLog;

namespace Helpers.Chron
{
	public abstract class ChronServant
	{

		public delegate void ServantAction();

		protected readonly ILogger _logger;
		private static readonly DateTime NotSpecified = DateTime.MinValue; // mark these as not applicable

		public abstract void Serve();

		public string ServantName => _name;

		public ServantRestDelayStrategy RestStrategy { set => _restStrategy = value; }

		public enum ServantRestDelayStrategy
		{
			SinceWorkBegin, // Schedule the next Serve to firstly expected time since the begin of Serve
			SinceWorkFinished // Schedule the next Serve to last call in time of very finished Serving
		}

		readonly DateTime _startTime = NotSpecified;
		readonly TimeSpan _delayTime = TimeSpan.FromDays (365.0); // Assumes no play calendar usage, a year is an eternity anyway
		readonly ChronType _chronServantType = ChronType.All;
		private readonly string _name;
		DateTime _nextLaunchTime = NotSpecified;
		private object _workingLock = new object ();

		private ServantRestDelayStrategy _restStrategy = ServantRestDelayStrategy.SinceWorkBegin;

		public bool IsRegistered
		{
			get
			{
				lock (_registeredLock)
				{
					return _isRegistered;
				}
			}
			protected set
			{
				lock (_registeredLock)
				{
					_isRegistered = value;
				}
			}
		}
		private bool _isRegistered = false;
		private readonly object _registeredLock = new object();

		protected ChronServant(DateTime start, TimeSpan every, ChronType type, ServantRestDelayStrategy restStrategy, string name, ILogger logger)
		{
			_startTime = start;
			_nextLaunchTime = _startTime;
			_delayTime = every;
			_chronServantType = type;
			_name = name;
			_logger = logger;
			_restStrategy = restStrategy;
		}

		private void CalculateNextRunTime()
		{
			switch (_restStrategy)
			{
			case ServantRestDelayStrategy.SinceWorkBegin:
				// Steps forward from the start time in whole periods until the time is past now,
				// so launches keep their original phase: start 10:00, every 15 min, now 10:40
				// gives 10:45.
				while (_nextLaunchTime <= DateTime.UtcNow)
				{
					_nextLaunchTime = _nextLaunchTime.Add(_delayTime);
				}
				break;
			case ServantRestDelayStrategy.SinceWorkFinished:
				_nextLaunchTime = DateTime.UtcNow.Add(_delayTime);
				break;
			}
		}

		private void ServeWithNextTimeCalculation(ServantAction _action)
		{
			// SinceWorkBegin fixes the next slot before the work runs. SinceWorkFinished
			// recalculates in the finally block, so it happens even if Serve throws: every 5 min,
			// work ends 10:07, next launch 10:12.
			if (_restStrategy == ServantRestDelayStrategy.SinceWorkBegin)
			{
				CalculateNextRunTime();
			}
			
			try 
			{
				_action.Invoke();
			}
			finally
			{
				if (_restStrategy == ServantRestDelayStrategy.SinceWorkFinished)
				{
					CalculateNextRunTime();
				}
			}
		}

		public void ServeExclusiveWithWaiting()
		{
			try
			{
				ServeWithNextTimeCalculation(delegate {
					// Only Serve is locked; the next-time calculation runs outside the lock.
					lock (_workingLock) Serve();
				});
			}
			catch (Exception ex)
			{
				// An override of HandleException may itself throw; that second error is logged
				// instead of escaping.
				try
				{
					HandleException(ex);
				}
				catch (Exception ex2)
				{
					_logger.Error(ex2);
				}
			}
		}

		public bool CanWorkInCurrentState(ChronType currentType)
		{
			// A servant of type All matches any current state.
			return _chronServantType == ChronType.All || _chronServantType == currentType;
		}

		protected virtual void HandleException(Exception ex)
		{
			_logger.Error(ex);
		}

		/// <summary>
		/// A negative result means the launch is overdue. Before the first run, the launch time is
		/// the constructor's start time.
		/// </summary>
		public double millisecondsToNextLaunchFromDate(DateTime checkTime)
		{
			return (_nextLaunchTime.Subtract(checkTime)).TotalMilliseconds;
		}

		protected void WriteDebugText(string format, params object[] args) 
		{
			_logger.Info("{chronservant} {format} {args}", _name, format, args);
		}

		protected internal virtual void OnRegistered()
		{
			IsRegistered = true;
		}

		protected internal virtual void OnUnregistered()
		{
			IsRegistered = false;
		}
	}
}
