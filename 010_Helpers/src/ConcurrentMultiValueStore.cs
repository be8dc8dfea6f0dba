using NLog;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Helpers
{
	/// <summary>
	/// Class intended to store counters for elements. It stores unique elements with count of duplicities.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class ConcurrentMultiValueStore<T>
	{
		private readonly ILogger _logger;

		private ConcurrentDictionary<T, long> _store = new ConcurrentDictionary<T, long>();
		private readonly object _lock = new object();

		public ConcurrentMultiValueStore(ILogger logger)
		{
			_logger = logger;
		}

		public void Add(T value)
		{
			// The lock makes the remove-then-reinsert in Remove look atomic to the other members.
			lock (_lock)
			{
				_store.AddOrUpdate(value, 1, (key, n) => n + 1);
			}
		}

		public void Remove(T value)
		{
			lock (_lock)
			{
				// The entry is taken out first and put back with one less, so a count above one
				// survives.
				if (_store.TryRemove(value, out long currentValue))
				{
					if (currentValue > 1)
					{
						_store[value] = currentValue - 1;
					}
					else if (currentValue == 1)
					{ 
						// it was removed, no reinsertion needed
					}
					// if it was 0, then no action, ignore;
				}
				else
				{
					_logger.Warn("{message}", "Trying to remove not existing value");
				}
			}
		}

		public bool Contains(T value)
		{
			lock (_lock)
			{
				return _store.ContainsKey(value);
			}
		}

		public List<T> GetListOfKeys()
		{
			lock (_lock)
			{
				return _store.Keys.ToList();
			}
		}
	}
}
