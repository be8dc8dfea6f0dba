/*
 * Issues access tokens after a login. Post authenticates with username and password, passing true
 * as the third LogIn argument. PostWindowsAuthorization requires an authorized caller and calls
 * LogInAndAllowRemoteAccess instead. Both hand the resulting facade to GenerateTokenResponse. That
 * method creates a token, records it in the administrator's Profiles, and returns it wrapped in a
 * TokenResponse.
 */
using System;
using System.Transactions;
using System.Web.Http;
using ApiErp.Exceptions;
using ApiErp.Requests;
using ApiErp.Response;
using AuthServices;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Helpers;
using CoreStructure;
using NLog;
using Schedules;

namespace ApiErp.Controllers
{
    public class TokenController : ApiController
    {
        private IServiceAdministrator _serviceAdministrator;

        public TokenController(IServiceAdministrator serviceAdministrator)
        {
            _serviceAdministrator = serviceAdministrator;
        }
        
        [HttpPost]
        [Route(RoutePath.PostToken)]
        public async System.Threading.Tasks.Task<IHttpActionResult> Post([FromBody] TokenRequest tokenRequest)
        {
            // The third argument is true here, while LoginController passes false to the same
            // call.
            IUserFacade userFacade = await _serviceAdministrator.LogIn(tokenRequest.Username, tokenRequest.Password, true);
            var tokenResponse = GenerateTokenResponse(tokenRequest, userFacade);
            return Ok(tokenResponse);
        }
        
        [Authorize]
        [HttpPost]
        [Route(RoutePath.WindowsToken)]
        public async System.Threading.Tasks.Task<IHttpActionResult> PostWindowsAuthorization([FromBody] TokenRequest tokenRequest)
        {
            // No token is generated unless this call returns a facade, because an exception ends
            // the action first.
            IUserFacade userFacade = await _serviceAdministrator.LogInAndAllowRemoteAccess(tokenRequest.Username, tokenRequest.Password);
            var tokenResponse = GenerateTokenResponse(tokenRequest, userFacade);
            return Ok(tokenResponse);
        }

        /// <summary>
        /// The token is stored against the logged user's group hash, SSO user hash and requested
        /// device before it is returned. If AddToken throws, the caller never receives the token.
        /// </summary>
        private TokenResponse GenerateTokenResponse(TokenRequest tokenRequest, IUserFacade serviceFacade)
        {
            var generatedToken = CryptoUtils.GenerateToken();

            _serviceAdministrator.Profiles.AddToken(serviceFacade.LoggedUserContext.GroupHash,
                serviceFacade.LoggedUserContext.SSOUserHash, generatedToken, tokenRequest.Device);
            return new TokenResponse
            {
                AccessToken = generatedToken
            };
        }
    }
}
