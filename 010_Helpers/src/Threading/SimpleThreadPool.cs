/*
 * Runs parameterless delegates on a SmartThreadPool through one work items group with concurrency
 * one, so at most one queued task runs at a time. The pool starts in the constructor.
 */
namespace Helpers.Threading
{
    using Amib.Threading;

    public class SimpleThreadPool
    {
        /// <summary>
        /// Declares its own parameterless void delegate, which hides System.Action inside this
        /// class.
        /// </summary>
        public delegate void Action();

        protected SmartThreadPool _threadPool;
        private IWorkItemsGroup _workItemsGroup;

        public SimpleThreadPool(string name, int minThreads, int maxThreads)
        {
            InitConnEventsPool(name, minThreads, maxThreads);
        }

        private void InitConnEventsPool(string name, int minThreads, int maxThreads)
        {
            _threadPool = new SmartThreadPool(int.MaxValue, minThreads, maxThreads)
            {
                Name = name
            };
            _workItemsGroup = _threadPool.CreateWorkItemsGroup(1);
            _workItemsGroup.Name = name;
            _threadPool.Start();
        }

        public IWorkItemResult QueueWorkItem(Action task)
        {
            // Queues tasks at Normal priority and returns the wrapping IWorkItemResult.
            return new IWorkItemResult(_workItemsGroup.QueueWorkItem(() =>
            {
                task();
            }, WorkItemPriority.Normal));
        }

        public void Cancel()
        {
            _threadPool.Cancel();
        }

        public void Shutdown()
        {
            _threadPool.Shutdown();
        }

        public string Name => _threadPool.Name;
        internal IWorkItemsGroup WorkItemsGroup => _workItemsGroup;

        public void WaitForIdle()
        {
            // Waits only for the items of this group, not for other work on the pool.
            _workItemsGroup.WaitForIdle();
        }
    }
}
