/*
 * Wraps a stream to exchange packages. Typed packages are turned into RawPackage bytes and
 * written, and incoming data is read back as RawPackage values for typed constructors to decode.
 * Each send has a blocking form that writes and flushes, and a Begin form that writes without
 * flushing and must be finished with EndSendPackage. Helpers send the shared ok package, error
 * packages and a bare protocol version.
 */
using System;
using System.IO;
using RSyncLib.DataPackages;

namespace RSyncLib
{
	public class PackageOrientedStream
	{
	    /// <summary>
	    /// A single payload-free instance is shared by every stream and every ok reply.
	    /// </summary>
	    protected static readonly OperationSuccessfulPackage _ok = new OperationSuccessfulPackage();

        private readonly Stream _baseStream;

        protected Stream BaseStream => _baseStream;

        public PackageOrientedStream(Stream baseStream)
		{
			_baseStream = baseStream;
        }

        #region RawPackage Related

        public virtual RawPackage ReadPackage() => new RawPackage(_baseStream);

        public virtual IAsyncResult BeginReadPackage(AsyncCallback callback, object state = null) => RawPackage.BeginRead(_baseStream, callback, state);

        public virtual RawPackage EndReadPackage(IAsyncResult asyncResult) => RawPackage.EndBeginRead(asyncResult);

        protected virtual void SendRawData(byte[] data)
        {
            _baseStream.Write(data, 0, data.Length);
            // Flushing after each write means a blocking send has left any stream buffer before it
            // returns.
            _baseStream.Flush();
        }

        protected virtual IAsyncResult BeginSendRawData(byte[] data, AsyncCallback callback, object state) => _baseStream.BeginWrite(data, 0, data.Length, callback, state);

        protected virtual void EndSendRawData(IAsyncResult asyncResult) => _baseStream.EndWrite(asyncResult);

        #endregion

        #region Protocol Version Related
        /// <summary>
        /// The version goes out as the two bytes from BitConverter, in the machine's byte order and
        /// with no package header, so the other end must read it as raw bytes.
        /// </summary>
        public IAsyncResult BeginSendProtocolVersion(ushort protocolVersion, AsyncCallback callback, object state) => BeginSendRawData(BitConverter.GetBytes(protocolVersion), callback, state);

        public void SendProtocolVersion(ushort protocolVersion) => SendRawData(BitConverter.GetBytes(protocolVersion));

        #endregion        

        #region Higher-level DataPackage sending

        public IAsyncResult BeginSendPackage(RawPackage package, AsyncCallback callback, object state) => BeginSendRawData(package.GetBytesToSend(), callback, state);

        public void SendPackage(RawPackage package) => SendRawData(package.GetBytesToSend());

        public virtual IAsyncResult BeginSendPackage(DataPackage package, AsyncCallback callback, object state) => BeginSendPackage(package.GetRawPackage(), callback, state);

        public virtual void EndSendPackage(IAsyncResult asyncResult) => EndSendRawData(asyncResult);

        public virtual void SendPackage(DataPackage package) => SendPackage(package.GetRawPackage());

        #endregion

        #region Higher-level response sending

        public IAsyncResult BeginSendOk(AsyncCallback callback, object state) => BeginSendPackage(_ok, callback, state);

        public void SendOk() => SendPackage(_ok);

        public IAsyncResult BeginSendError(ErrorCodes code, Guid errorId, AsyncCallback callback, object state) => BeginSendPackage(new ErrorInfoPackage(code, errorId), callback, state);

        public void SendError(ErrorCodes code, Guid errorId) => SendPackage(new ErrorInfoPackage(code, errorId));

        #endregion

        /// <summary>
        /// Flushes before closing so that written data is not left in the stream's buffer.
        /// </summary>
        public void Close()
        {
            BaseStream.Flush();
            BaseStream.Close();
        }
    }
}
