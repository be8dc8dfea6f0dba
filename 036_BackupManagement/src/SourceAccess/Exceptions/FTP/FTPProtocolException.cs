/*
 * Reports an FTP reply that has no more specific mapping, wrapping the server's status text in a
 * protocol-error template before the base class adds the path.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions.FTP
{
	[Serializable]
	class FTPProtocolException : SourceAccessException
	{
		private const string FTPProtocolExceptionMessage = "Wystąpił błąd protokołu FTP: {0}";

		public FTPProtocolException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, string.Format(FTPProtocolExceptionMessage, message), innerException) { }

		/// <summary>
		/// Without a cause, the message is passed on without the protocol-error template.
		/// </summary>
		public FTPProtocolException(IBardLocalPath localPath, string message) : base(localPath, message) { }

		protected FTPProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
