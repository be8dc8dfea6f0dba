/*
 * Thrown by ChunkFramingStream when input ends inside a chunk.
 */
using System;

namespace MiddleLayer.Crypt.Exceptions {
    public class EncryptionFailedException : Exception {
        public EncryptionFailedException() {
        }
    }
}
