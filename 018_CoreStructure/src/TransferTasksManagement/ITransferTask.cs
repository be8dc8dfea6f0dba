/*
 * One transfer between a local path and a remote element. It is started with an
 * IRemoteActionSession and can be paused, resumed, stopped or hibernated. It reports size,
 * progress, bitrate, status and queue status, and raises Updated, Completed and ConnectionFailed.
 */
using System;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferTask
    {
        Guid Id { get; }
        IBardLocalPath LocalPath { get; }
        bool Paused { get; set; }
        RemoteElementInformation RemoteElement { get; }
        long Size { get; }
        long SizeOnCreation { get; }
        float Progress { get; }
        float Bitrate { get; }
        DateTime CreationDate { get; }
        DateTime CompletionDate { get; }
        TransferAction Action { get; }
        TransferStatus Status { get; }
        QueueStatus QueueStatus { get; }

        TransferDirection Direction { get; }

        event EventHandler<TransferTaskUpdatedEventArgs> Updated;
        event EventHandler<TransferTaskCompletedEventArgs> Completed;
        event EventHandler<ConnectionFailedEventArgs> ConnectionFailed;

        bool NeedsNewSession { get; }

        /// <summary>
        /// Start is the only member here that takes a session, an IRemoteActionSession that the
        /// caller supplies.
        /// </summary>
        void Start(IRemoteActionSession transferSession);
        void Pause();
        void Resume();
        void Stop();

        void Hibernate();

        bool BecameObsolete { get; }
        ITransferToken Token { get; }

        ExtendedTTState ExtendedState { get; }

        void OnRemovedFromQueue(bool ommited);

        /// <summary>
        /// Receives a QueueStatus value (BeforeAdd, Added, Rejected or Left), the same type the
        /// QueueStatus property exposes.
        /// </summary>
        void OnQueueStatusChanged(QueueStatus currentStatus);
        Exception LastException { get; }
        System.IO.StreamWriter TestWriter { get; set; }
        int TrialNumber { get; }
    }
}
