/*
 * Signals a source path reported as missing; every constructor passes the path, message and cause
 * straight to SourceAccessException, which builds the text, and the protected one restores it from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace BackupManagement.SourceAccess.Exceptions.Common
{
	[Serializable]
	class FileNotFoundException : SourceAccessException
	{
		public FileNotFoundException(IBardLocalPath localPath) : base(localPath) { }
		public FileNotFoundException(IBardLocalPath localPath, string message) : base(localPath, message) { }
		public FileNotFoundException(IBardLocalPath localPath, Exception innerException) : base(localPath, innerException) { }
		public FileNotFoundException(IBardLocalPath localPath, string message, Exception innerException) : base(localPath, message, innerException) { }
		protected FileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
