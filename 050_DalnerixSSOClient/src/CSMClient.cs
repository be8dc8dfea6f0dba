/*
 * COM-visible client for the market and profile services. Each public call builds a request
 * through the factory and sends it through one of two REST executors: GetRid uses the market base,
 * and every other call uses the profile base. The work runs inside the exception recorder, whose
 * ErrorCode and ErrorMessage are what GetLastErrorCode and GetLastErrorMessage return. Every
 * constructor runs DoInitClient and then InitExecutor, so all fields are set before any API call.
 */
using System;
using System.Net;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using Common.Logging;

using RestSharp;

using Dalnerix.SSO.Client.Utils;
using Dalnerix.SSO.Client.Communication;

using CommunicationCSM = Dalnerix.SSO.Client.Communication.Responses.CSM;
using CommunicationSSO = Dalnerix.SSO.Client.Communication.Responses.SSO;

namespace Dalnerix.SSO.Client
{
    /// <summary>
    /// The fixed GUID is the class's COM identity, so changing it changes how COM clients find the
    /// class.
    /// </summary>
    [Guid("E2F6EB72-0739-45A6-AC17-A50DA4AC0E22")]
    [ComVisible(true)]
    public class CSMClient : ICSMClient
    {
        #region Fields

        /// <summary>
        /// Static, so one logger is shared by every client instance.
        /// </summary>
        private static readonly ILog ClientLog = LogManager.GetLogger(typeof(CSMClient));

        /// <summary>
        /// Per instance, so each client keeps its own last error code and message.
        /// </summary>
        private ExceptionRecorder<Exceptions.CSM.CSMClientException, Exceptions.CSM.CSMUnexpectedErrorException> _exRecorder;

        private CSMRequestsFactory _requestsFactory;

        private CSMAddresses _addresses;

        private IRestExecutor _profileRestExector;

        private IRestExecutor _csmRestExector;

        #endregion


        #region Init

        /// <summary>
        /// COM creates objects through this constructor; InitClient's default argument makes it use
        /// production addresses.
        /// </summary>
        public CSMClient() { InitClient(); }

        public CSMClient(bool isProductionEnvironment) { InitClient(isProductionEnvironment); }

        /// <summary>
        /// Addresses must be built before InitExecutor, which reads both base URIs from them.
        /// </summary>
        private void InitClient(bool isProductionEnvironment = true)
        {
            _addresses = new CSMAddresses(isProductionEnvironment);

            DoInitClient();
            InitExecutor(_addresses.CSMBase, _addresses.ProfileBase);
        }

        /// <summary>
        /// Explicit URIs skip CSMAddresses, so _addresses stays null on this path; no shown code
        /// reads it after construction.
        /// </summary>
        public CSMClient(Uri csmBaseUrl, Uri profileBaseUrl)
        {
            DoInitClient();
            InitExecutor(csmBaseUrl, profileBaseUrl);
        }

        private void DoInitClient()
        {
            _exRecorder = new ExceptionRecorder<Exceptions.CSM.CSMClientException, Exceptions.CSM.CSMUnexpectedErrorException>(ClientLog);

            ClientLog.InfoFormat("Dalnerix CSM Client Init, v. {0}", Assembly.GetExecutingAssembly().GetName().Version);

            _requestsFactory = new CSMRequestsFactory();
        }
        
        private void InitExecutor(Uri csmBaseUrl, Uri profileBaseUrl)
        {
            ClientLog.InfoFormat("[CSM RemoteAddress = {0}, Profile RemoteAddress = {1}]", csmBaseUrl, profileBaseUrl);

            // Both executors validate responses with CSMResponseValidator and differ only in base
            // URI.
            _csmRestExector = new RestExecutor<CSMResponseValidator>(csmBaseUrl);
            _profileRestExector = new RestExecutor<CSMResponseValidator>(profileBaseUrl);

        }

        #endregion

        #region API
        
        public string GetRid()
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                ClientLog.InfoFormat("GetRid []");

                var request = _requestsFactory.CreateRidRequest();
                var response = _csmRestExector.Execute<CommunicationCSM.CSMRid>(request);

                // A response with a null or empty Rid is turned into an unexpected-error exception
                // inside the recorder instead of being returned.
                if (string.IsNullOrEmpty(response.Rid))
                {
                    throw new Exceptions.CSM.CSMUnexpectedErrorException("Error while creating CSM rid.");
                }

                return response.Rid;
            });
        }

        public CommunicationCSM.IProfile GetProfile(CommunicationSSO.ISSOSessionParameters sessionParameters, string rid)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                ClientLog.InfoFormat("GetProfile [ rid = {0}]", rid);

                // sessionParameters is dereferenced inside the lambda, so a null argument fails
                // inside the recorder's body.
                IRestRequest request = _requestsFactory.CreateGetProfileRequest(sessionParameters.Tgt, rid);
                return _profileRestExector.Execute<CommunicationCSM.Profile>(request);
            });
        }

        public CommunicationCSM.IAvatar GetAvatar(string ssoUserHash, int avatarSize)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                ClientLog.InfoFormat("GetAvatar [ userHash = {0}, avatarSize = {1}]", ssoUserHash, avatarSize );

                // Example: 48 is in AvatarSizes and passes; 50 throws InvalidAvatarSizeException
                // before any request is built.
                if(!CSMConstants.AvatarSizes.Contains(avatarSize))
                {
                    throw new Exceptions.CSM.InvalidAvatarSizeException();
                }

                var request = _requestsFactory.CreateGetAvatarRequest(ssoUserHash, avatarSize);
                // The untyped Execute returns the raw response, so the image bytes and
                // Last-Modified header can be read from it.
                return CreateGetAvatarResponse(_profileRestExector.Execute(request));
            });
        }

        public CommunicationCSM.IAvatar GetAvatar(CommunicationSSO.ISSOSessionParameters sessionParameters, int avatarSize)
        {
            return GetAvatar(sessionParameters.UserHash, avatarSize);
        }

        /// <summary>
        /// Unlike the two-argument overload, this one does not check avatarSize against
        /// AvatarSizes.
        /// </summary>
        public CommunicationCSM.IAvatar GetAvatar(string ssoUserHash, int avatarSize, DateTime lastModified)
        {
            return _exRecorder.ByPassExceptions(() =>
            {
                ClientLog.InfoFormat("GetAvatar [ userHash = {0}, avatarSize = {1}, lastModified = {2}]", ssoUserHash, avatarSize, lastModified);

                var request = _requestsFactory.CreateGetAvatarRequest(ssoUserHash, avatarSize, lastModified);
                var response = _profileRestExector.Execute(request);

                // A 304 response means there is nothing newer than lastModified, so the result
                // carries null bytes and the caller's own timestamp.
                if(response.StatusCode != HttpStatusCode.NotModified)
                {
                    return CreateGetAvatarResponse(response);
                }

                CommunicationCSM.IAvatar retAvatar = new CommunicationCSM.Avatar(null, lastModified);

                return retAvatar;
            });
        }

        public CommunicationCSM.IAvatar GetAvatar(CommunicationSSO.ISSOSessionParameters sessionParameters, int avatarSize, DateTime lastModified)
        {
            return GetAvatar(sessionParameters.UserHash, avatarSize, lastModified);
        }

        public void SetAvatar(CommunicationSSO.ISSOSessionParameters sessionParameters, string rid, Byte[] avatar)
        {
            _exRecorder.ByPassExceptions(() =>
            {
                // The null-conditional lets a null avatar be logged before the check below rejects
                // it.
                ClientLog.InfoFormat("SetAvatar [ rid = {0}, avatar.Length = {1}]", rid, avatar?.Length);
                
                // Null and zero-length images are both rejected before any request is built.
                if(avatar == null || avatar.Length == 0)
                {
                    throw new ArgumentException(Properties.Resource.EmptyAvatarExceptionMessage, "avatar");
                }

                var request = _requestsFactory.CreatePostAvatarRequest(sessionParameters.Tgt, rid, avatar);
                _profileRestExector.Execute(request);
            });
        }

        public void DeleteAvatar(CommunicationSSO.ISSOSessionParameters sessionParameters, string rid)
        {
            _exRecorder.ByPassExceptions(() =>
            {
                ClientLog.InfoFormat("DeleteAvatar [ rid = {0}]", rid);
                var request = _requestsFactory.CreateDeleteAvatarRequest(sessionParameters.Tgt, rid);
                _profileRestExector.Execute(request);
            });
        }

        /// <summary>
        /// Reads the recorder state left by earlier wrapped calls on this instance.
        /// </summary>
        public int GetLastErrorCode()
        {
            return _exRecorder.ErrorCode;
        }

        public string GetLastErrorMessage()
        {
            return _exRecorder.ErrorMessage;
        }

        #endregion

        #region Private

        private static CommunicationCSM.IAvatar CreateGetAvatarResponse(IRestResponse response)
        {
            // new DateTime() is DateTime.MinValue, which remains the result when the header is
            // absent or cannot be parsed, because TryParse also writes MinValue on failure.
            System.DateTime date = new System.DateTime();
            // The header name is matched with ==, so the comparison is exact and case-sensitive.
            var time = response.Headers.FirstOrDefault(x => x.Name == "Last-Modified");
            if (time?.Value != null)
            {
                System.DateTime.TryParse(time.Value.ToString(), out date);
            }

            return new CommunicationCSM.Avatar(response.RawBytes, date);;
        }

        #endregion
        
    }
}
