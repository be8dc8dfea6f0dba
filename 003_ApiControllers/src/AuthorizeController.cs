/*
 * Starts and ends authorization sessions that are keyed by an opaque token. Login creates the
 * token here and hands it to the service administrator with the caller's identifiers. Logout sends
 * the raw Authorization header back to the same service.
 */
using System.Threading.Tasks;
using AuthServices.Services.Interfaces;
using Helpers;
using Microsoft.AspNetCore.Mvc;
using ApiControllers.Requests;

namespace ApiControllers
{
    [Route("api")]
    [ApiController]
    public class AuthorizeController : ApiController
    {
        private readonly IServiceAdministrator _serviceAdministrator;
        
        public AuthorizeController(IServiceAdministrator serviceAdministrator)
        {
            _serviceAdministrator = serviceAdministrator;
        }

        [HttpPost("authorize")]
        public async Task<IActionResult> Post([FromBody]LoginRequest loginRequest)
        {
            // The token is created before the administrator call so the same value is both
            // registered and returned as {"token": ...} to the client.
            var token = CryptoUtils.GenerateToken();
            await _serviceAdministrator.StartAuthorization(loginRequest.Alt, loginRequest.AccountId, loginRequest.UserHash, token, loginRequest.SystemUserId);
            return Ok(new { token = token });
        }

        [HttpPost("logout")]
        public async Task<IActionResult> Logout()
        {
            // The header value is passed on exactly as received, with no prefix removed, so it has
            // to match the token given out by Post.
            var token = Request.Headers["Authorization"];
            await _serviceAdministrator.Logout(token);
            return Ok();
        }
    }
}
