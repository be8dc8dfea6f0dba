/*
 * A transfer token that starts out valid and reads or writes its validity flag under a private
 * lock, so one thread can invalidate it while another reads it. Disposing the token only raises
 * TokenDisposed through a thread-safe event wrapper. SimpleUploadToken's repository uses that
 * event to drop the token from its list.
 */
#region my files

using CoreStructure.TransferTasksManagement;

#endregion

namespace BackupManagement.TransferTaskManagement
{
    class SimpleUploadToken : ITransferToken, System.IDisposable
    {
        private bool _isValid;

        private readonly object _lockObject = new object();

        public SimpleUploadToken()
        {
            IsValid = true;
        }

        public bool IsValid
        {
            get
            {
                lock (_lockObject)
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

        private Helpers.ThreadSafeEventWrapper<TokenDisposedEventArgs> _tokenDisposed =
            new Helpers.ThreadSafeEventWrapper<TokenDisposedEventArgs>();

        public event System.EventHandler<TokenDisposedEventArgs> TokenDisposed
        {
            add { _tokenDisposed.AddHandler(value); }
            remove { _tokenDisposed.RemoveHandler(value); }
        }

        protected virtual void OnTokenDisposed(TokenDisposedEventArgs e)
        {
            _tokenDisposed.Raise(this, e);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The event is raised with null arguments. Dispose leaves IsValid unchanged, and each
            // further call raises the event again.
            OnTokenDisposed(null);
        }

        #endregion
    }

    class TokenDisposedEventArgs : System.EventArgs
    {
    }
}
