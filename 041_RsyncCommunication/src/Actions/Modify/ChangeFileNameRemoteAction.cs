/*
 * Renames a remote file. It sends one change-name package with the file id and the new name over
 * the package stream, then waits for the server's success reply, and only after that raises
 * FileNameChangedSuccessfully with the same id and name. Handlers live in a thread-safe wrapper
 * reached through custom add and remove accessors.
 */
using CoreStructure.RemoteCommunication.Actions.Modify;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using System;
using NLog;

namespace RsyncCommunication.Actions.Modify
{
    internal class ChangeFileNameRemoteAction : RSyncRemoteAction, IChangeFileNameAction
    {
        private long _fileId;
        private string _newElementName;

        public ChangeFileNameRemoteAction(ILoggedUserContext context, long fileId, string newElementName, ILogger logger) : base(context, logger)
        {
            _newElementName = newElementName;
            _fileId = fileId;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new ChangeFileNamePackage(_fileId, _newElementName));
            try
            {
                // If reading or wrapping the reply throws, the exception leaves the method before
                // the event below is raised, so subscribers hear only of confirmed renames.
                var response = new OperationSuccessfulPackage(stream.ReadPackage());
                OnFileNameChangedSuccessfully(new FileNameChangedSuccessfullyEventArgs(_fileId, _newElementName));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Holds the subscribers of FileNameChangedSuccessfully; the event accessors below forward
        /// to it, and OnFileNameChangedSuccessfully raises through it with this action as sender.
        /// </summary>
        private ThreadSafeEventWrapper<FileNameChangedSuccessfullyEventArgs> _fileNameChangedSuccessfully = new ThreadSafeEventWrapper<FileNameChangedSuccessfullyEventArgs>();
        public event EventHandler<FileNameChangedSuccessfullyEventArgs> FileNameChangedSuccessfully
        {
            add
            {
                _fileNameChangedSuccessfully.AddHandler(value);
            }
            remove
            {
                _fileNameChangedSuccessfully.RemoveHandler(value);
            }
        }

        protected virtual void OnFileNameChangedSuccessfully(FileNameChangedSuccessfullyEventArgs e)
        {
            _fileNameChangedSuccessfully.Raise(this, e);
        }
    }


}
