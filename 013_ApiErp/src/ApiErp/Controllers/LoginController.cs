/*
 * Accepts login posts from callers who are already authorized. It passes the username and password
 * to the administrator's LogIn with false as the third argument. The returned facade is not used,
 * and an empty 200 is sent once LogIn completes.
 */
using System.Transactions;
using System.Web.Http;
using ApiErp.Exceptions;
using ApiErp.Requests;
using AuthServices.Services.Interfaces;
using NLog;

namespace ApiErp.Controllers
{
    public class LoginController : ApiController
    {
        private readonly IServiceAdministrator _serviceAdministrator;
        
        public LoginController(IServiceAdministrator serviceAdministrator)
        {
            _serviceAdministrator = serviceAdministrator;
        }

        [Authorize]
        [HttpPost]
        [Route(RoutePath.Login)]
        public async System.Threading.Tasks.Task<IHttpActionResult> Post([FromBody] LoginRequest tokenRequest)
        {
            // Any exception from LogIn propagates out of the action, so Ok is reached only after a
            // successful login.
            await _serviceAdministrator.LogIn(tokenRequest.Username, tokenRequest.Password, false);
            return Ok();
        }
    }
}
