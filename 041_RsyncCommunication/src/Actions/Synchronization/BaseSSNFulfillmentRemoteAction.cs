/*
 * Reports the outcome of a transfer to the server together with its compressed log summary. A
 * subclass writes the opening package, which carries the outcome and the summary's byte length.
 * This class then streams the summary in chunks of at most 1024 bytes, sends an OK marker and
 * waits for a success reply.
 */
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using System;

namespace RsyncCommunication.Actions.Synchronization
{
    internal abstract class BaseSSNFulfillmentRemoteAction : RSyncRemoteAction
    {
        protected ITransferLogSummary _transferLogSummary;

        protected abstract void SendInitialPackage(PackageOrientedStream stream, SSNOutcome outcome, ulong logLength);

        public BaseSSNFulfillmentRemoteAction(ILoggedUserContext context, ITransferLogSummary logSummary, ILogger logger) : base(context, logger)
        {
            _transferLogSummary = logSummary;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            SSNOutcome outcome;
            byte[] summary = new byte[0];
            if (_transferLogSummary != null)
            {
                var logSummary = _transferLogSummary;
                // A Success with zero succeeded items sends no summary; any other outcome, or a
                // success with items, sends the compressed bytes.
                if (logSummary.Outcome != SSNOutcome.Success || logSummary.Succeeded != 0)
                {
                    summary = logSummary.CompressedSummary;
                }
                outcome = logSummary.Outcome;
            }
            else
            {
                // With no summary object the outcome is reported as Error, with length 0 and no
                // data packages.
                outcome = SSNOutcome.Error;
            }

            SendInitialPackage(stream, outcome, (ulong)summary.Length);

            if (summary.Length != 0)
            {
                int offset = 0;
                while (offset < summary.Length)
                {
                    // A 2500-byte summary yields chunks of 1024, 1024 and 452 bytes.
                    int count = Math.Min(summary.Length - offset, 1024);
                    stream.SendPackage(new FileDataPackage(summary, offset, count));
                    offset += count;
                }
                stream.SendOk();
                var response = new OperationSuccessfulPackage(stream.ReadPackage());
            }
        }
    }
}
