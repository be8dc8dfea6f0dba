/*
 * Common base for local database exceptions. It passes message, inner exception or serialization
 * data straight to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
	[Serializable]
    public class IBardDatabaseException : System.Exception
	{
		protected IBardDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public IBardDatabaseException() : base() { }

		public IBardDatabaseException(string message) : base(message) { }

		/// <summary>
		/// Keeps the original failure as InnerException.
		/// </summary>
		public IBardDatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {}
	}
}
