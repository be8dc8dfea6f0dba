/*
 * Reads the user facade that is stored in the request's OWIN environment under the
 * Constances.ServiceFacade key. It must be stored there before a derived controller's action runs,
 * because the actions use it without a null check.
 */
using System.Net.Http;
using System.Web.Http;
using AuthServices.UserFacadeInterfaces;
using Microsoft.Owin;

namespace ApiErp.Controllers
{
    public class ControllerBase : ApiController
    {
        protected static IUserFacade GetServiceFacade(HttpRequestMessage request)
        {
            IOwinContext owinContext = request.GetOwinContext();
            return owinContext.Get<IUserFacade>(Constances.ServiceFacade);
        }
    }
}
