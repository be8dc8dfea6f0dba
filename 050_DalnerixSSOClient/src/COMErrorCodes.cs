using Dalnerix.SSO.Client.Utils;

namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// Class contains definitions of proper COM exceptions base on common error HResults
    /// </summary>
    public static class COMErrorCodes
    {
        /// <summary>
        /// Indicates general sso error.
        /// </summary>
        public static readonly int SSOGeneralError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 512);
       
        /// <summary>
        /// Indicates connection error.
        /// </summary>
        public static readonly int ConnectionError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 513);

		/// <summary>
		/// Indicates unexpected error.
		/// </summary>
		public static readonly int SSOUnexpectedError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 514);

        /// <summary>
        /// Indicates unauthorized operation.
        /// </summary>
        public static readonly int UnauthorizedOperationError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 515);

        /// <summary>
        /// Indicates invalid credentials.
        /// </summary>
        public static readonly int InvalidCredentialsError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 516);

        /// <summary>
        /// Indicates blocked account.
        /// </summary>
        public static readonly int AccountTemporaryBlockedError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 517);

        /// <summary>
        /// Indicates client certificate problems.
        /// </summary>
        public static readonly int CertificateConfigurationError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 518);

        /// <summary>
        /// Indicates common error
        /// </summary>
        public static readonly int GeneralError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 519);

        /// <summary>
        /// Indicates general csm error.
        /// </summary>
        public static readonly int CSMGeneralError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 520);

        /// <summary>
        /// Indicates unexpected csm error
        /// </summary>
        public static readonly int CSMUnexpectedError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 521);

        /// <summary>
        /// Indicates invalid csm avatar
        /// </summary>
        public static readonly int CSMInvalidAvatarError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 522);

        /// <summary>
        /// Indicates missing user
        /// </summary>
        public static readonly int CSMUserNotFoundError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 523);
        
        /// <summary>
        /// Indicates error caused by expired session
        /// </summary>
        public static readonly int SessionExpiredError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 524);

        /// <summary>
        /// Invalid CSM avatar size
        /// </summary>
        public static readonly int CSMInvalidAvatarSizeError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 525);

        /// <summary>
        /// Rid expired
        /// </summary>
        public static readonly int RidExpiredError = (int)COMUtils.MakeHR(COMUtils.SeverityError, 526);

       /// <summary>
        /// Indicates SuccessError
        /// </summary>
        public static readonly int SuccessError = 0;
    }
}
