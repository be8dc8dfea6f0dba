/*
 * Holds one entry of the file and directory table: local path, remote path, local status, last
 * transfer status and modification date. Each constructor fills a different subset of these, and
 * anything it does not fill stays at its default.
 */
using System;
using BaseStructures;
using GarraNia.Paths;


namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	/// <summary>
	/// Klasa reprezentująca rekord w tabeli FilesAndDirectories.
	/// </summary>
	public class NonRootElement
	{
        public IBardLocalPath LocalPath
        {
            get;
            set;
        }

		public IBardVisualRemotePath RemotePath
		{
			get;
			set;
		}

		public LocalElementStatus LocalElementStatus
		{
			get;
			set;
		}

        public LastTransferStatus LastTransferStatus
        {
            get;
            set;
        }

		public DateTime ModificationDate
		{
			get;
			set;
		}

        /// <summary>
        /// LocalPath stays null, LocalElementStatus stays at its zero value and ModificationDate
        /// stays at DateTime.MinValue.
        /// </summary>
        public NonRootElement(IBardVisualRemotePath remotePath, LastTransferStatus lastTransferStatus)
        {
            RemotePath = remotePath;
            LastTransferStatus = lastTransferStatus;
        }

        public NonRootElement(IBardLocalPath locapPath, LastTransferStatus lastTransferStatus)
        {
            LocalPath = locapPath;
            LastTransferStatus = lastTransferStatus;
        }

		public NonRootElement(IBardLocalPath localPath, IBardVisualRemotePath remotePath, LocalElementStatus localElementStatus, LastTransferStatus lastTransferStatus, DateTime dateTime)
        {
            LocalPath = localPath;
			this.RemotePath = remotePath;
			LocalElementStatus = localElementStatus;
			LastTransferStatus = lastTransferStatus;
			ModificationDate = dateTime;
		}

		/// <summary>
		/// With no remote path given, RemotePath is set to a wrapped FullPrefix instead of being
		/// left null.
		/// </summary>
		public NonRootElement(IBardLocalPath localPath, LocalElementStatus localElementStatus, LastTransferStatus lastTransferStatus, DateTime dateTime)
        {
            LocalPath = localPath;
			this.LocalElementStatus = localElementStatus;
			this.LastTransferStatus = lastTransferStatus;
			this.ModificationDate = dateTime;
			RemotePath = IBardVisualRemotePath.Wrap(IBardVisualRemotePath.FullPrefix);
		}
	}
}
