/*
 * Implements a transfer token whose IsValid flag is read and written under a private lock, so
 * every thread sees a consistent value; a new token starts valid. Handlers attach through a
 * thread-safe event wrapper. Disposing the token raises TokenDisposed but does not clear the flag.
 */
using System;
using CoreStructure.TransferTasksManagement;
using Helpers;

namespace BackupManagement.TransferTaskManagement
{
    class SimpleUploadToken : ITransferToken
    {
        private object _lockObject = new object();
        private bool _isValid;
        private ThreadSafeEventWrapper<TokenDisposedEventArgs> _tokenDisposed
            = new ThreadSafeEventWrapper<TokenDisposedEventArgs>();

        public SimpleUploadToken()
        {
            IsValid = true;
        }

        public bool IsValid
        {
            get
            {
                lock(_lockObject)
                {
                    return _isValid;
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _isValid = value;
                }
            }
        }

        public event EventHandler<TokenDisposedEventArgs> TokenDisposed
        {
            add
            {
                _tokenDisposed.AddHandler(value);
            }
            remove
            {
                _tokenDisposed.RemoveHandler(value);
            }
        }

        protected virtual void OnTokenDisposed(TokenDisposedEventArgs e)
        {
            _tokenDisposed.Raise(this, e);
        }

        /// <summary>
        /// Raises TokenDisposed with null event arguments, so handlers get no argument object.
        /// IsValid is left unchanged, and each further call raises the event again.
        /// </summary>
        public void Dispose()
        {
            OnTokenDisposed(null);
        }
    }
}
