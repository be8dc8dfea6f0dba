/*
 * Pass-through stream decorator: upload and download streams come back unchanged, and the reported
 * decorator number is 0.
 */
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace CoreStructure.FunctionalSubsystems.Crypt.MiddleLayerSubsystems.Crypt
{
    public class IdentityStreamDecoratorProvider : StreamDecoratorProvider
    {
        public override Stream DecorateUploadStream(Stream s)
        {
            return s;
        }

        /// <summary>
        /// Reads s.Length, so the stream must support seeking; a stream that does not support
        /// seeking throws NotSupportedException.
        /// </summary>
        public override long EvaluateUploadStreamSize(Stream s)
        {
            return s.Length;
        }

        public override Stream DecorateDownloadStream(Stream s)
        {
            return s;
        }

        public override byte GetFileDecoratorNumber()
        {
            return 0;
        }
    }
}
