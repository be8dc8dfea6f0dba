/*
 * Runs one receive: BeginReceive builds a ReceiveAsyncWorker over the target, source and package
 * streams, copies AllowCompression onto it, hooks the optional progress handler, starts it and
 * returns it as the IAsyncResult. EndReceive takes that same object back, waits for it to finish
 * and rethrows any error it stored.
 */
using System;
using System.IO;
using RSyncLib.Events;

namespace RSyncLib.Actions
{
    public class RSyncReceiver
    {
        public bool AllowCompression { get; set; }

        public IAsyncResult BeginReceive(Stream targetStream, Stream sourceStream, PackageOrientedStream communicationStream, AsyncCallback callback, object state, EventHandler<DataReceivedEventArgs> eventHandlerMethod)
        {
            ReceiveAsyncWorker worker = new ReceiveAsyncWorker(targetStream, sourceStream, communicationStream, callback, state);

            // Copied before Run because the worker checks it while it reads packages, so changing
            // this property later does not reach a running worker.
            worker.AllowCompression = AllowCompression;

            if (eventHandlerMethod != null)
            {
                worker.DataReceived += eventHandlerMethod;
            }

            worker.Run();
            return worker;
        }

        public IAsyncResult BeginReceive(Stream targetStream, Stream sourceStream, PackageOrientedStream communicationStream, AsyncCallback callback, object state)
        {
            return BeginReceive(targetStream, sourceStream, communicationStream, callback, state, null);
        }

        public void EndReceive(IAsyncResult result)
        {
            ReceiveAsyncWorker worker = result as ReceiveAsyncWorker;
            if (worker == null)
            {
                throw new ArgumentException("worker");
            }

            if (!worker.IsCompleted)
            {
                worker.AsyncWaitHandle.WaitOne();
            }

            if (worker.Error != null)
            {
                throw worker.Error;
            }
        }
    }
}
