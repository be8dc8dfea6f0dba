/*
 * Abstract contract for wrapping upload and download streams, predicting the wrapped upload size
 * and reporting a byte that identifies the decorator.
 */
using System.IO;

namespace CoreStructure.FunctionalSubsystems.Crypt
{
    public abstract class StreamDecoratorProvider
    {
        public abstract Stream DecorateUploadStream(Stream s);
        public abstract Stream DecorateDownloadStream(Stream s);
        public abstract long EvaluateUploadStreamSize(Stream s);

        public abstract byte GetFileDecoratorNumber();
    }
}
