/*
 * Runs one send: BeginSend wraps the local stream and the package stream in a SenderAsyncWorker,
 * copies Compress onto it and starts it. EndSend waits on that worker, rethrows any error it
 * stored and returns the MD5 it computed over every byte read from the stream.
 */
using System;
using System.IO;

namespace RSyncLib.Actions
{
    public class RSyncSender
    {
        public IAsyncResult BeginSend(Stream stream, PackageOrientedStream communicationStream, AsyncCallback callback, object state)
        {
            SenderAsyncWorker worker = new SenderAsyncWorker(stream, communicationStream, callback, state);
            worker.CompressPackages = Compress;
            worker.Run();
            return worker;
        }

        public bool Compress { get; set; }

        public byte[] EndSend(IAsyncResult result)
        {
            SenderAsyncWorker worker = result as SenderAsyncWorker;
            if (worker == null)
            {
                throw new ArgumentException("result");
            }

            if (!worker.IsCompleted)
            {
                worker.AsyncWaitHandle.WaitOne();
            }

            if (worker.Error != null)
            {
                throw worker.Error;
            }

            return worker.Md5;
        }
    }
}
