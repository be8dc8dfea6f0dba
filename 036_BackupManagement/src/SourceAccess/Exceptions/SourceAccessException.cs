/*
 * Base error for any failure reaching a source path. Every constructor that takes a path formats
 * it into the message. It uses the one-placeholder template when only the path is known, and the
 * two-placeholder template to append a message or the cause's message.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions
{
	[Serializable]
	public class SourceAccessException : Exception
	{
		private const string SourceAccessExceptionMessage = "Wystąpił błąd w dostępie do ścieżki: {0}.";
		private const string SourceAccessExceptionMessage1 = "Wystąpił błąd w dostępie do ścieżki: {0}, {1}";

		public SourceAccessException(IBardLocalPath path) : base(string.Format(SourceAccessExceptionMessage, path))
		{
		}

		public SourceAccessException(IBardLocalPath path, string message) : base(string.Format(SourceAccessExceptionMessage1 , path, message))
		{
		}

		public SourceAccessException(IBardLocalPath path, string message, Exception innerException) : base(string.Format(SourceAccessExceptionMessage1, path, message), innerException)
		{
		}

		/// <summary>
		/// The cause's own message fills the second placeholder, so innerException must not be
		/// null.
		/// </summary>
		public SourceAccessException(IBardLocalPath path, Exception innerException) : base(string.Format(SourceAccessExceptionMessage1, path, innerException.Message), innerException)
		{
		}

		/// <summary>
		/// Wraps an already built exception and keeps its message unchanged, without formatting a
		/// path into it again.
		/// </summary>
		public SourceAccessException(SourceAccessException innerException) : base(innerException.Message, innerException)
		{
		}
		protected SourceAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
