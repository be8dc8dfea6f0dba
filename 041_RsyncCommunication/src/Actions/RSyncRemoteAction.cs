/*
 * Shared base for remote actions that run over a PackageOrientedStream. ExecuteAction checks the
 * session's stream, marks the action started and calls ProceedRequest. ProceedRequest records a
 * start time, runs the subclass's ProceedRequestInternal and then reads one more package as an
 * OperationSuccessfulPackage. Subclasses report work by setting BytesTransferred and Progress, and
 * Bitrate turns the bytes counted since its previous read into kilobytes per second. Writing
 * Progress raises ProgressChanged, and each counter has its own lock so threads reading it see
 * consistent values.
 */
using System;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.RemoteCommunication.Exceptions;
using System.Net.Sockets;

using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using NLog;

namespace RsyncCommunication.Actions
{
    public abstract class RSyncRemoteAction : IRemoteAction
    {
        #region Constants
        /// <summary>
        /// A tick is 100 ns, so bytes per tick times 10,000,000 gives bytes per second, and
        /// dividing by 1,000 gives kilobytes per second. Those two steps combine into this single
        /// factor of 10,000.
        /// </summary>
        private const float BytesPerTicks_to_KilobytesPerSecond = 10000f;
        #endregion

        #region LockObjects
        private readonly object _bitrateLock = new object();
        private readonly object _progressLock = new object();
        private readonly object _startedLock = new object();
        #endregion

        #region Fields
        private float _progress = 0;
        private bool _started;
        private long _startingTimeTicks = 0;
        private long _bytesTransferred = 0;
        private long _lastTicks;
        private long _lastBytes;

        private ThreadSafeEventWrapper<ProgressChangedEventArgs> _progressChanged = new ThreadSafeEventWrapper<ProgressChangedEventArgs>();
        protected ILoggedUserContext _userContext;
        protected readonly NLog.ILogger _logger;
        #endregion
        #region Accessors
        private bool IsStarted
        {
            get
            {
                lock (_startedLock)
                {
                    return _started;
                }
            }
            set
            {
                lock (_startedLock)
                {
                    _started = value;
                }
            }
        }
        
        /// <summary>
        /// Each read uses up its window: it measures from the previous read's tick and byte
        /// snapshots and then moves both to now, so callers polling at the same time split the
        /// interval between them. Example: 500,000 bytes over 5,000,000 ticks (half a second) gives
        /// 500000 × 10000 / 5000000 = 1000. The first read measures from tick zero and returns
        /// almost nothing.
        /// </summary>
        public float Bitrate
        {
            get
            {
                lock (_bitrateLock)
                {
                    long currentTicks = GetCurrentTicks();
                    #region Ticks calculations
                    long ticksDuration = currentTicks - _lastTicks;
                    _lastTicks = currentTicks;
                    // Two reads within the same tick would divide by zero, so they report 0.
                    if (ticksDuration == 0)
                        return 0f;
                    #endregion
                    #region Bytes calculations
                    // BytesTransferred takes _bitrateLock again; Monitor locks are reentrant, so
                    // this nested acquire on the same thread does not block.
                    long currentBytes = BytesTransferred;
                    long bytesTransferred = currentBytes - _lastBytes;
                    _lastBytes = currentBytes;
                    #endregion
                    return (bytesTransferred * BytesPerTicks_to_KilobytesPerSecond / ticksDuration);
                }
                
            }
        }         

        /// <summary>
        /// Gets or sets the amount of bytes that has been transferred
        /// threadsafe method
        /// </summary>
        protected long BytesTransferred
        {
            get
            {
                lock (_bitrateLock)
                {
                    return _bytesTransferred;
                }
            }
            set
            {
                lock (_bitrateLock)
                {
                    _bytesTransferred = value;
                }
            }
        }
        public float Progress
        {
            get
            {
                lock (_progressLock)
                {
                    return _progress;
                }
            }
            protected set
            {
                lock (_progressLock)
                {
                    _progress = value;
                }
                // Raised after the lock is released, so handlers run without holding
                // _progressLock.
                OnProgressChanged(new ProgressChangedEventArgs(this));
            }
        } 
        #endregion        
        protected long GetCurrentTicks()
        {
            return DateTime.Now.Ticks;
        }
        #region Constructor
        public RSyncRemoteAction(ILoggedUserContext userContext, NLog.ILogger logger)
        {
            _started = false;
            _userContext = userContext;            
            _logger = logger;
        }

        #endregion
        #region Methods
        public void ExecuteAction(INetworkSession session)
        {
            // Checked before IsStarted is set, so a missing stream throws ArgumentException
            // without touching the started flag.
            if (session.BaseStream == null)
                throw new ArgumentException("Remote action has no stream attached!");

            try
            {
                IsStarted = true;
                ProceedRequest(session.BaseStream);
            }
            finally
            {
                // Reset in finally so the flag clears even when ProceedRequest throws.
                IsStarted = false;
            }
        }
        public virtual void PrepareAction() 
        {
            
        }
        protected abstract void ProceedRequestInternal(PackageOrientedStream stream);

        protected virtual void ProceedRequest(PackageOrientedStream packageOrientedStream)
        {
            StartTimer();
            ProceedRequestInternal(packageOrientedStream);
            // The subclass's exchange must leave this closing package for the base to read here.
            OperationSuccessfulPackage successPackage = new OperationSuccessfulPackage(packageOrientedStream.ReadPackage());
        }

        private void StartTimer()
        {
            lock (_bitrateLock)
            {                
                _startingTimeTicks = GetCurrentTicks();
            }
        }

        public virtual void Dispose()
        {
        }
        #region Progress
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            add
            {
                _progressChanged.AddHandler(value);
            }
            remove
            {
                _progressChanged.RemoveHandler(value);
            }
        }        
        #endregion

        protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
        {
            _progressChanged.Raise(this, e);
        }
        #endregion       
    }
}
