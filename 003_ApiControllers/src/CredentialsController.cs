/*
 * Stores a login and password pair as ordinary credentials and returns the id that the credentials
 * store assigns to it.
 */
using ApiControllers.Requests;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using Microsoft.AspNetCore.Mvc;

namespace ApiControllers
{
    public class CredentialsController : ApiController
    {
        private readonly ICredentialsStore _store;

        public CredentialsController(ICredentialsStore store)
        {
            _store = store;
        }
        
        public IActionResult AddCredential([FromBody] CredentialsRequest request)
        {
            var id = _store.SaveCredential(new OrdinaryCredentials(request.Login, request.Password));
            return Ok(id);
        }
    }
}
