/*
 * An exception type with no message or data; its type alone carries the meaning.
 */
using System;

namespace RsyncCommunication {
    public class UploadCancelledByUserException : Exception {
        public UploadCancelledByUserException() {
            
        }
    }
}
