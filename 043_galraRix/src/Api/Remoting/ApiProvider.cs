/*
 * Remoting entry point: every CreateApi call returns a new IbardComUserFacade built on the static
 * ServiceAdministrator, which is read at call time.
 */
using System;
using AuthServices.Services.Interfaces;
using galraRix.Api;

namespace galraRix.Api.Remoting
{
    public class ApiProvider : MarshalByRefObject, IApiProvider
    {
        internal static IServiceAdministrator ServiceAdministrator { get; set;}

        public IGalraRixSecured CreateApi(IApiCallback callback)
        {
            return new galraRix.ApiServices.IbardComUserFacade(ServiceAdministrator);
        }
    }
}
