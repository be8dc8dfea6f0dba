using System;

namespace MSSqlServerBackup.Services
{
    /// <summary>
    /// Runs the function on the first read and keeps its result once a call returns without an
    /// exception; a call that throws caches nothing, so the next read tries again.
    /// </summary>
    public class ExecuteAndCacheIfOk<T>
    {
        private readonly Func<T> _function;
        private readonly object _locker = new object();
        private bool _hasValue;
        private T _value;

        public ExecuteAndCacheIfOk(Func<T> function)
        {
            _function = function;
        }

        public T GetValue()
        {
            lock (_locker)
            {
                if (!_hasValue)
                {
                    _value = _function();
                    _hasValue = true;
                }

                return _value;
            }
        }
    }
}
