/*
 * CheckFirstTime answers true to the first call only and false to every later one. The lock makes
 * the check and the flip a single step, so two threads can never both get true.
 */
namespace HighLevel.SynchronizationDatabaseWrapper
{
    public class ThreadSafeDisposeController
    {
        private object _lockObject = new object();
        private bool _firstTime = true;
                
        public bool CheckFirstTime()
        {
            lock (_lockObject)
            {
                if (_firstTime)
                {
                    _firstTime = false;
                    return true;
                }
                return false;
            }
        }
    }
}
