/*
 * Lets the client browse the local file system through the directories service taken from the user
 * facade of the current request. One GET returns the special directories and one POST returns the
 * children of a given directory.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using CoreStructure.SystemManagers.ApiRequests;
using ApiControllers.ExceptionFilterStuff.ExceptionsFilters;
using CoreStructure.SystemManagers;

namespace ApiControllers
{
    [Route("api/system")]
    [SystemExceptionFilter]
    public class SystemController : ApiController
    {
        private readonly IDirectoriesService _directoriesService;

        /// <summary>
        /// The service is resolved from the request's HttpContext at construction, so each request
        /// works with its own user's facade.
        /// </summary>
        public SystemController(IHttpContextAccessor httpContextAccessor)
        {
            var userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _directoriesService = userFacade.DirectoriesService;
        }

        [HttpGet("special-directories")]
        public IActionResult GetSpecialDirectories()
        {
            return Ok(_directoriesService.GetSpecialDirectories());
        }

        [HttpPost("get-directory-children")]
        public IActionResult GetDirectoryChildren([FromBody] DirectoryChildrenRequest directory)
        {
            // The request body is handed to the service unchanged, and its result is returned as
            // 200.
            return Ok(_directoriesService.GetDirectoryChildren(directory));
        }
    }
}
