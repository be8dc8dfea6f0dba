namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    /// <summary>
    /// States follow the order below, from unbound to disposed.
    /// </summary>
    enum SynchronizationRequestState
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Unbinded,

        /// <summary>
        /// Crash recovery state.
        /// </summary>
        BindedNewlyRecovered,

        /// <summary>
        /// Request is in observer pending collections.
        /// </summary>
        BindedPending,

        /// <summary>
        /// Transfer is finished.
        /// </summary>
        Completed,

        /// <summary>
        /// Destructor was called, so request is not more to process.
        /// </summary>
        Disposed
    }
}
