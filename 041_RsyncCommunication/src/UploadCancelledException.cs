/*
 * A serializable exception with no message; its protected constructor rebuilds it from
 * serialization data, as Exception subclasses need for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace RsyncCommunication {
    [Serializable]
    public class UploadCancelledException : System.Exception {

        public UploadCancelledException() {
        }

        protected UploadCancelledException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
