/*
 * Shared helpers for two-way synchronization actions: a Revision result that subclasses set from
 * server replies, reading a local file's write time, relabelling dates as UTC, wiring upload
 * progress to a position-reporting stream and moving a file after clearing its read-only flag.
 */
using LorvaRex.RSync;
using System;
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using Helpers;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using NLog;

namespace RsyncCommunication.Actions.TwoWaySynchronization
{
    internal abstract class BaseTwoWaySynchronizationRemoteAction : RSyncRemoteAction, ITwoWaySynchronizationAction
    {
        protected BaseTwoWaySynchronizationRemoteAction(ILoggedUserContext context, ILogger logger):
            base(context, logger)
        {
        }

        public long Revision
        {
            get;
            protected set;
        }

        protected DateTime FileModificationDate(string path)
        {
            return new FileInfo(path).LastWriteTime;
        }

        /// <summary>
        /// Keeps the same tick count and only changes Kind from Local to Utc, with no offset
        /// applied; Utc and Unspecified dates come back unchanged.
        /// </summary>
        protected DateTime UtcDate(DateTime date)
        {
            if (date.Kind == DateTimeKind.Local)
                return new DateTime(date.Ticks, DateTimeKind.Utc);
            else
                return date;
        }

        /// <summary>
        /// Progress becomes Position*100/fileSize, e.g. 512 of 2048 bytes gives 25; a zero size
        /// skips the hook, so no division by zero happens.
        /// </summary>
        protected void HookUpToProgressChange(PositionReportingFileStream stream, long fileSize)
        {
            if(fileSize != 0)
            stream.PositionChanged += (object s, EventArgs args) => 
                Progress = (stream.Position * 100.0f / fileSize);
        }

        /// <summary>
        /// Clears the read-only flag on the source, then moves it only if it exists.
        /// </summary>
        protected void MoveFile(string fromPath, string toPath)
        {
            var file = new FileInfo(fromPath) {IsReadOnly = false};
            if (file.Exists)
                file.MoveTo(toPath);
        }

    }
}
