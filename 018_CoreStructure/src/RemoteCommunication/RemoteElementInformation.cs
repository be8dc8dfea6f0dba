/*
 * Plain property bag describing one remote element: id, name, revision, encryption type, remote
 * status, file attributes and size, plus a nullable local modification date.
 */
using Helpers.Enums;
using System;

namespace CoreStructure.RemoteCommunication
{
	public class RemoteElementInformation
	{
		public long RemoteId { get; set; }
		public String Name { get; set; }
		public long Revision { get; set; }
		public FunctionalSubsystems.Crypt.EncryptionType Encryption { get; set; }
		public RemoteElementType RemoteStatus { get; set; }
		public DateTime? LocalModificationDate { get; set; }
		public System.IO.FileAttributes Attributes { get; set; }
		public long Size { get; set; }
	}
}
