using System;

namespace Helpers
{
    /// <summary>
    /// Backing store of an event whose handlers may be added, removed and raised from several
    /// threads: handlers are swapped under a lock and raised from a snapshot.
    /// </summary>
    public class ThreadSafeEventWrapper<TEventArgs> where TEventArgs : EventArgs
    {
        private readonly object _sync = new object();
        private EventHandler<TEventArgs> _handlers;

        public void AddHandler(EventHandler<TEventArgs> handler)
        {
            lock (_sync)
                _handlers += handler;
        }

        public void RemoveHandler(EventHandler<TEventArgs> handler)
        {
            lock (_sync)
                _handlers -= handler;
        }

        public void Raise(object sender, TEventArgs e)
        {
            EventHandler<TEventArgs> handlers;
            lock (_sync)
                handlers = _handlers;
            handlers?.Invoke(sender, e);
        }
    }
}
