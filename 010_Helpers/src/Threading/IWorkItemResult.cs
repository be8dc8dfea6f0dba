/*
 * A class wrapping a SmartThreadPool work item result under the same name as the library
 * interface. Every member forwards to the wrapped object and adds no behaviour of its own.
 */
namespace Helpers.Threading
{
    using Amib.Threading;

    public class IWorkItemResult
    {
        /// <summary>
        /// Set only by the constructor and never replaced.
        /// </summary>
        private Amib.Threading.IWorkItemResult del;

        public Amib.Threading.IWorkItemResult GetWorkItemResult()
        {
            return del.GetWorkItemResult();
        }

        /// <summary>
        /// Returns the library's typed view of the same work item, not a wrapped one.
        /// </summary>
        public IWorkItemResult<TResult> GetWorkItemResultT<TResult>()
        {
            return del.GetWorkItemResultT<TResult>();
        }

        /// <summary>
        /// Blocks until the work item finishes. The overloads with a timeout or a wait handle limit
        /// that wait as the library defines.
        /// </summary>
        public object GetResult()
        {
            return del.GetResult();
        }

        public object GetResult(int millisecondsTimeout, bool exitContext)
        {
            return del.GetResult(millisecondsTimeout, exitContext);
        }

        public object GetResult(System.TimeSpan timeout, bool exitContext)
        {
            return del.GetResult(timeout, exitContext);
        }

        public object GetResult(int millisecondsTimeout, bool exitContext, System.Threading.WaitHandle cancelWaitHandle)
        {
            return del.GetResult(millisecondsTimeout, exitContext, cancelWaitHandle);
        }

        public object GetResult(System.TimeSpan timeout, bool exitContext, System.Threading.WaitHandle cancelWaitHandle)
        {
            return del.GetResult(timeout, exitContext, cancelWaitHandle);
        }

        /// <summary>
        /// The out Exception overloads hand back any exception thrown by the work item through e,
        /// instead of the caller catching it.
        /// </summary>
        public object GetResult(out System.Exception e)
        {
            return del.GetResult(out e);
        }

        public object GetResult(int millisecondsTimeout, bool exitContext, out System.Exception e)
        {
            return del.GetResult(millisecondsTimeout, exitContext, out e);
        }

        public object GetResult(System.TimeSpan timeout, bool exitContext, out System.Exception e)
        {
            return del.GetResult(timeout, exitContext, out e);
        }

        public object GetResult(int millisecondsTimeout, bool exitContext, System.Threading.WaitHandle cancelWaitHandle, out System.Exception e)
        {
            return del.GetResult(millisecondsTimeout, exitContext, cancelWaitHandle, out e);
        }

        public object GetResult(System.TimeSpan timeout, bool exitContext, System.Threading.WaitHandle cancelWaitHandle, out System.Exception e)
        {
            return del.GetResult(timeout, exitContext, cancelWaitHandle, out e);
        }

        public bool Cancel()
        {
            return del.Cancel();
        }

        /// <summary>
        /// Forwards abortExecution unchanged; what cancelling means for a running item is decided
        /// by the library.
        /// </summary>
        public bool Cancel(bool abortExecution)
        {
            return del.Cancel(abortExecution);
        }

        public bool IsCompleted => del.IsCompleted;

        public bool IsCanceled => del.IsCanceled;

        public object State => del.State;

        public WorkItemPriority WorkItemPriority => del.WorkItemPriority;

        public object Result => del.Result;

        public object Exception => del.Exception;

        /// <summary>
        /// The constructor is internal, so instances come from code in this assembly, such as
        /// SimpleThreadPool.QueueWorkItem.
        /// </summary>
        internal IWorkItemResult(Amib.Threading.IWorkItemResult del)
        {
            this.del = del;
        }
    }
}
