/*
 * Reports an error as an Int32 code plus a Guid identifier, with the Guid sent as its 16-byte
 * array.
 */
using System;

namespace RSyncLib.DataPackages
{
	[Serializable]
	public class ErrorInfoPackage : DataPackage
	{
		private ErrorCodes _errorCode;
		private Guid _errorId;

		public ErrorInfoPackage(RawPackage package) 
			: base(PackageTypes.ErrorPackage)
		{
			// The expected tag here is ErrorPackage itself, so a mismatch can only end in
			// WrongPackageTypeException.
			ThrowIfPackageTypeDiffers(package);
			ProcessErrorDetails(package);
		}

		private void ProcessErrorDetails(RawPackage package)
		{
			_errorCode = (ErrorCodes)package.ReadInt32();
			// Guid's byte-array constructor throws ArgumentException unless exactly 16 bytes
			// arrive.
			_errorId = new Guid(package.ReadBytesArray());
		}

		public ErrorInfoPackage(ErrorCodes errorCode, Guid errorId) 
			: base(PackageTypes.ErrorPackage)
		{
			_errorCode = errorCode;
			_errorId = errorId;
		}

        public ErrorCodes ErrorCode => _errorCode;

        public Guid ErrorId => _errorId;

        internal override RawPackage GetRawPackage()
        {
            var rawPackage = new RawPackage((ushort)PackageType);
            rawPackage.WriteInt32((int)_errorCode);
            rawPackage.WriteBytesArray(_errorId.ToByteArray());
            return rawPackage;
        }
    }
}
