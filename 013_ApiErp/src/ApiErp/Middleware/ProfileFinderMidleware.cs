/*
 * Second OWIN stage: four exact paths pass straight through, and every other request must carry an
 * Authorization header whose value maps to stored credentials. Those credentials are logged in
 * through the service administrator, and the resulting user facade is stored in the OWIN context
 * under serviceFacade for later stages. Failures propagate to ExceptionHandlingMiddleware.
 */
using AuthServices.Services.Interfaces;
using Helpers.Logging;
using Microsoft.Owin;
using Profiles.Interfaces;
using System.Threading.Tasks;
using ApiErp.Exceptions;
using AuthServices.UserFacadeInterfaces;
using NLog;

namespace ApiErp.Middleware
{
    public class ProfileFinderMidleware : OwinMiddleware
    {
        readonly IServiceAdministrator _serviceAdministrator;

        public ProfileFinderMidleware(OwinMiddleware next, IServiceAdministrator serviceAdministrator)
            : base(next)
        {
            _serviceAdministrator = serviceAdministrator;
        }

        public override async Task Invoke(IOwinContext context)
        {
            // The comparison is exact and case-sensitive, so /Token or /token/ is not treated as
            // anonymous and needs a token.
            if (context.Request.Path.HasValue &&
                ((context.Request.Path.Value == "/token") || (context.Request.Path.Value == "/connection-test")||(context.Request.Path.Value == "/windows-token")||(context.Request.Path.Value == "/login")))
            {
                // no token required
                await Next.Invoke(context);
            }
            else
            {
                IAuthCredentials creds = ValidateToken(context);
                var userFacade = await _serviceAdministrator.LogIn(creds);

                context.Set("serviceFacade", userFacade);

                await Next.Invoke(context);
            }
        }

        IAuthCredentials ValidateToken(IOwinContext context)
        {
            // The raw header value is used as the lookup key as is, with no scheme prefix removed.
            var token = context.Request.Headers.Get("Authorization");


            GetLogger(context).Info("{message}", "Validating token");

            var creds = _serviceAdministrator.Profiles.FindCredentials(token);

            if (creds == null)
            {
               
                // Missing or unknown tokens end here, and the outer middleware answers 401
                // TokenNotFound.
                throw new TokenNotFoundException();
            }

            return creds;
        }

        ILogger GetLogger(IOwinContext context)
        {
            var facade = context.Get<IUserFacade>("serviceFacade");
            if (facade == null)
                return IbardLogManager.ApplicationWideLogger; //wrong sso password scenario, etc

            return facade.LoggedUserContext.GetLogger();
        }
    }
}
