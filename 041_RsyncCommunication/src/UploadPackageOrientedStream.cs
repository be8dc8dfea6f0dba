using System;
using System.IO;
using Communication.Communication;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;

namespace RsyncCommunication {
    /// <summary>
    /// Package stream whose upload can be cancelled; once cancelled, every later raw send throws.
    /// </summary>
    class UploadPackageOrientedStream : PackageOrientedStream {
        ILoggedUserContext _userContext;
        readonly NLog.ILogger _logger;

        public bool IsCancelled {
            get;
            private set;
        }
        private object _lockObject = new object();
        public UploadPackageOrientedStream(ILoggedUserContext ctx, Stream stream, NLog.ILogger logger) : base(stream) {
            IsCancelled = false;
            _userContext = ctx;
            _logger = logger;
        }

        protected override void SendRawData(byte[] data) {
            // The same lock as CancelUpload, so a chunk that is being sent finishes before the
            // cancel can go out.
            lock(_lockObject) {
                if(IsCancelled) {
                    throw new UploadCancelledException();
                } else {
                    base.SendRawData(data);
                }
            }
        }

        public void CancelUpload() {
            // The lock stops a cancel from being reported while a chunk is still being pushed into
            // the stream.
            lock(_lockObject) { // to powinno rozwiązać sytuację gdy jak jest wysyłany chunk i wcześniej mam HaveRead, to jednak wysyłania chunka kończy się i daje mi znać, że kończę wysyłać. Bez tego mógłbym powiedzieć, że skończyłem, a stream nadal by mnie wpychał dane.
                try {
                    if(BaseStream.CanWrite) {
                        this.SendPackage(new CancelUploadPackage());
                    }
                } catch(Exception e) {                
                    _logger.Error(e);
                }
                // Set even when sending the cancel package failed, so no further data goes out.
                IsCancelled = true;
            }
        }
    }
}
