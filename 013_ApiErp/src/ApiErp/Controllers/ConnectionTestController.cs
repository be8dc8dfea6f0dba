/*
 * Answers GET requests with an object whose ok field is true, and needs no user facade.
 */
using System.Web.Http;

namespace ApiErp.Controllers
{
    public class ConnectionTestController : ApiController
    {
        [Route(RoutePath.ConnectionTest)]
        [HttpGet]
        public IHttpActionResult GetConnectionTest()
        {
            const bool ok = true;
            return Ok(new { ok });
        }
    }
}
