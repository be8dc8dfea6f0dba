/*
 * Database exception carrying the synchronization status that was rejected, optionally with a
 * message and an inner exception.
 */
using System;
using System.Runtime.Serialization;
using BaseStructures;


namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
	public class WrongStatusException : IBardDatabaseException
	{
		public readonly SynchronizationStatus Status;

		/// <summary>
		/// Status is not restored here and keeps its default value.
		/// </summary>
		protected WrongStatusException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		public WrongStatusException(SynchronizationStatus status)
		{
			Status = status;
		}

		public WrongStatusException(SynchronizationStatus status, string message) : base(message)
		{
			Status = status;
		}

		public WrongStatusException(SynchronizationStatus status, string message, Exception innerException) : base(message, innerException)
		{
			Status = status;
		}
	}
}
