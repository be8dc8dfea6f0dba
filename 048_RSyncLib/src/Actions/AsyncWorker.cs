/*
 * Runs a protocol action as a chain of asynchronous steps over a PackageOrientedStream and reports
 * the outcome through IAsyncResult. Run starts the chain by calling ProcessProtocol with null, and
 * ProcessProtocol's signature matches AsyncCallback, so it can also be handed to begin-style calls
 * as the continuation. Before each step, NextPhase is promoted to CurrentPhase, so a subclass
 * picks the following phase by setting NextPhase inside ProcessProtocolInternal. An exception
 * thrown by a step ends the action through CompleteAction. CompleteAction records Error, marks
 * IsCompleted, signals the wait handle if one exists, traces the outcome and finally invokes the
 * caller's callback.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace RSyncLib.Actions
{
    internal abstract class AsyncWorker : IAsyncResult
    {
        private readonly AsyncCallback _callback;
        private readonly object _myLock = new object();
        /// <summary>
        /// Created lazily on the first read of AsyncWaitHandle; volatile so the unlocked null check
        /// sees a handle published by another thread.
        /// </summary>
        private volatile ManualResetEvent _asyncWaitHandle;

        private uint _protocolState;

        public AsyncWorker(PackageOrientedStream communicationStream, AsyncCallback callback, object state)
        {
            CommunicationStream = communicationStream;
            _callback = callback;
            AsyncState = state;
        }

        public Exception Error { get; private set; }

        protected virtual TraceSource Source
        {
            get { return null; }
        }

        protected PackageOrientedStream CommunicationStream { get; set; }

        public bool IsCompleted { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (_asyncWaitHandle == null)
                {
                    lock (_myLock)
                    {
                        if (_asyncWaitHandle == null)
                        {
                            // Starting in the IsCompleted state means a handle first requested
                            // after completion is already signaled, so a waiter does not block
                            // forever.
                            _asyncWaitHandle = new ManualResetEvent(IsCompleted);
                        }
                    }
                }
                return _asyncWaitHandle;
            }
        }

        public object AsyncState { get; private set; }

        public bool CompletedSynchronously
        {
            // Every step is treated as asynchronous, even the first one that Run executes on the
            // caller's thread.
            get { return false; }
        }

        public void Run()
        {
            ProcessProtocol(null);
        }

        protected void ProcessProtocol(IAsyncResult result)
        {
            // If a step leaves NextPhase unchanged, the next call repeats the same phase.
            CurrentPhase = NextPhase;
            try
            {
                ProcessProtocolInternal(result);
            }
            catch (Exception ex)
            {
                // Any failure in a step completes the action with that exception instead of
                // letting it escape to the thread that ran the step.
                CompleteAction(ex);
            }
        }

        protected abstract void ProcessProtocolInternal(IAsyncResult result);

        public virtual string PhaseToString(uint phase)
        {
            return phase.ToString();
        }

        protected void CompleteAction(Exception exception = null)
        {
            Error = exception;

            // Setting IsCompleted and checking the handle under the same lock as its creation
            // closes the race: a handle is either created after this point, already signaled, or
            // it exists here and is Set.
            lock (_myLock)
            {
                IsCompleted = true;
                if (_asyncWaitHandle != null)
                {
                    _asyncWaitHandle.Set();
                }
            }

            // call the source if available
            if (Source != null)
            {
                Source.TraceInformation(Error == null ? "Completed" : Error.ToString());
            }

            // call user's call back method if available
            if (_callback != null)
            {
                // The callback runs on the thread that completed the action, after the wait handle
                // is signaled and Error is set, so it can read Error and IsCompleted.
                _callback(this);
            }
        }

        protected uint CurrentPhase
        {
            get { return _protocolState; }
            private set
            {
                lock (this)
                {
                    if (Source != null)
                        Source.TraceInformation("Transition from {0} to {1}",
                            PhaseToString(_protocolState),
                            PhaseToString(value));
                    _protocolState = value;
                }
            }
        }

        /// <summary>
        /// Read by ProcessProtocol at the start of every step; it holds the phase the next step
        /// will run.
        /// </summary>
        protected uint NextPhase { get; set; }
    }
}
