/*
 * Asks the server which file and database backups are pending for one sid. It sends a
 * QuerySSNPackage, reads one reply package and stores the reply's two Guid arrays in public
 * properties. Both properties stay null until the request succeeds.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using System;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class QuerySSNRemoteAction : RSyncRemoteAction, IQuerySSNRemoteAction, IQSSNResponse
    {
        /// <summary>
        /// Set only by ProceedRequestInternal, so read it after the request has completed.
        /// </summary>
        public Guid[] PendingFileBackups { get; private set; }
        public Guid[] PendingDbBackups { get; private set; }

        private string _sid;

        public QuerySSNRemoteAction(ILoggedUserContext context, string sid, ILogger logger) : base(context, logger)
        {
            _sid = sid;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new QuerySSNPackage(_sid));
            var response = new ResponseQuerySSNPackage(stream.ReadPackage());
            PendingDbBackups = response.PendingDbBackups;
            PendingFileBackups = response.PendingFilesBackups;
        }
    }
}
