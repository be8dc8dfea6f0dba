using System;

namespace CoreStructure
{
    /// <summary>
    /// Runs the lookup on the first read and keeps its result once it returns; a lookup that throws
    /// is not kept, so the next read runs it again.
    /// </summary>
    public class ExecuteAndCacheIfOk<T>
    {
        private readonly Func<T> _lookup;
        private readonly object _lock = new object();
        private bool _cached;
        private T _value;

        public ExecuteAndCacheIfOk(Func<T> lookup)
        {
            _lookup = lookup;
        }

        public T GetValue()
        {
            lock (_lock)
            {
                if (!_cached)
                {
                    _value = _lookup();
                    _cached = true;
                }
                return _value;
            }
        }
    }
}
