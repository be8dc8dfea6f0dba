/*
 * Reads exactly a requested number of bytes from a stream using the Begin/End async pattern.
 * BeginRead stores the target buffer and counters and starts the first read. ReadCallback adds
 * each result and issues another read for the rest until the count is filled or the stream fails.
 * It then completes a LazyAsyncResult, whose callback runs on the thread pool, and EndRead returns
 * the total. Only one read may be pending at a time, which _endCalled tracks.
 */
using System;
using System.IO;
using System.Threading;

namespace RSyncLib
{
    public class FixedSizeReader
    {
        #region Fields

        private Stream _baseStream;
        private int _bytesRead;
        private int _bytesLeft;
        private int _offset;
        private byte[] _buffer;
        private bool _done;
        private LazyAsyncResult result;
        /// <summary>
        /// Starts true so the first BeginRead is allowed. BeginRead clears it and EndRead sets it
        /// again.
        /// </summary>
        private bool _endCalled = true;

        #endregion

        #region Construction/Destruction

        public FixedSizeReader(Stream baseStream)
        {
            if (baseStream == null)
            {
                throw new ArgumentNullException("baseStream");
            }
            _baseStream = baseStream;

            if (!_baseStream.CanRead)
            {
                throw new IOException("Stream cannot read");
            }
        }

        #endregion

        #region Interface

        public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback asyncCallback, object state)
        {
            if (_baseStream == null)
            {
                throw new ObjectDisposedException("baseStream");
            }
            // _endCalled is read under the same lock that ReadCallback takes when completing.
            bool v = false;
            lock (this)
            {
                _done = false;
                v = !_endCalled;
            }
            if (v)
            {
                throw new InvalidOperationException("Previous call has not completed yet");
            }
            _endCalled = false;
            result = new LazyAsyncResult(asyncCallback, state);
            _offset = offset;
            _bytesLeft = count;
            _bytesRead = 0;
            _buffer = buffer;

            // The reader itself is passed as the state, so the static ReadCallback can reach the
            // counters and buffer.
            _baseStream.BeginRead(buffer, offset, count, ReadCallback, this);
            return result;
        }

        private static void ReadCallback(IAsyncResult result)
        {
            // True means this callback ends the operation and must complete the result. It is
            // cleared only after another read has been issued.
            bool flag = true;
            FixedSizeReader asyncState = result.AsyncState as FixedSizeReader;

            try
            {
                int num = asyncState._baseStream.EndRead(result);
                // Example with count 10: a read of 6 leaves 4 bytes to go at offset+6. The next
                // read of 4 brings that to 0, and the operation completes with 10 bytes read.
                asyncState._bytesLeft -= num;
                asyncState._offset += num;
                // _bytesRead is reset by BeginRead, so EndRead returns the total for the last
                // request only.
                asyncState._bytesRead += num;

                if (asyncState._bytesLeft < 0)
                {
                    asyncState.result.Exception = new IOException("Bad receive size");
                    return;
                }
                if (asyncState._bytesLeft == 0)
                    return;

                // A zero-byte read before the count is filled means the stream has ended. The
                // stream reference is dropped, so any later BeginRead throws
                // ObjectDisposedException.
                if (num == 0)
                {
                    asyncState.result.Exception = new IOException("Unexpected end of stream");
                    asyncState._baseStream = null;
                    return;
                }
                asyncState._baseStream.BeginRead(asyncState._buffer, asyncState._offset, asyncState._bytesLeft, ReadCallback, asyncState);
                flag = false;
                return;
            }
            catch (Exception ex)
            {
                asyncState.result.Exception = ex;
                flag = true;
                return;
            }
            finally
            {
                // Checking _done under the lock makes Complete run only once per operation.
                lock (asyncState)
                {
                    if (flag && !asyncState._done)
                    {
                        asyncState.result.Complete();
                        asyncState._done = true;
                    }
                }
            }
        }

        public int EndRead(IAsyncResult result)
        {
            if (result != this.result)
            {
                throw new InvalidOperationException("Wrong IAsyncResult");
            }
            _endCalled = true;
            if (!this.result.IsCompleted)
            {
                throw new InvalidOperationException("!this.result.IsCompleted");
            }
            // An end-of-stream failure is not rethrown. EndRead returns the bytes read so far, for
            // example 6 of 10, so the caller must compare the result with the count it asked for.
            if (this.result.Exception != null
                && this.result.Exception.Message != "Unexpected end of stream")
            {
                throw this.result.Exception;
            }
            return _bytesRead;
        }
        #endregion
    }

    class LazyAsyncResult : IAsyncResult
    {
        private readonly object _state;
        private readonly AsyncCallback _callback;

        public LazyAsyncResult(AsyncCallback callback, object state)
        {
            _state = state;
            _callback = callback;
        }

        public object AsyncState => _state;

        /// <summary>
        /// There is no wait handle, so callers learn of completion only through the callback or by
        /// polling IsCompleted.
        /// </summary>
        public WaitHandle AsyncWaitHandle => throw new NotSupportedException();

        public bool CompletedSynchronously => false;

        public bool IsCompleted { get; private set; }

        public void Complete()
        {
            IsCompleted = true;
            // The callback is queued to the thread pool instead of running inside Complete.
            if (_callback != null)
                ThreadPool.QueueUserWorkItem(_ => _callback(this));
        }

        public Exception Exception { get; internal set; }
    }
}
