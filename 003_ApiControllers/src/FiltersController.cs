/*
 * Exposes list, get, add, edit and delete endpoints for filters under api/filters. Each is a thin
 * pass-through to the filters manager taken from the current request's user facade. Reads return
 * the manager's result as JSON, while add, edit and delete return an empty 200.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using AuthServices.UserFacadeInterfaces;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevelLogic;

namespace ApiControllers
{
    [Route("api/filters")]
    public class FiltersController : ApiController
    {
        private readonly IUserFacade _userFacade;
        private readonly IFiltersManager _filtersManager;

        public FiltersController(IHttpContextAccessor httpContextAccessor)
        {
            _userFacade = GetUserFacade(httpContextAccessor.HttpContext);
            _filtersManager = _userFacade.FiltersManager;
        }

        [HttpGet]
        public IActionResult GetFilters()
        {
            return new JsonResult(_filtersManager.GetFilters());
        }

        [HttpGet("{id}")]
        public IActionResult GetFilter(int id)
        {
            return new JsonResult(_filtersManager.GetFilter(id));
        }

        [HttpPost]
        public IActionResult AddFilter([FromBody] FilterData filterData)
        {
            _filtersManager.AddFilter(filterData);
            return Ok();
        }

        /// <summary>
        /// Edit uses PUT on the collection route with no id segment, so the filter to change is
        /// identified only by what the body carries.
        /// </summary>
        [HttpPut]
        public IActionResult EditFilter([FromBody] FilterData filterData)
        {
            _filtersManager.EditFilter(filterData);
            return Ok();
        }

        [HttpDelete("{id}")]
        public IActionResult DeleteFilter(int id)
        {
            _filtersManager.DeleteFilter(id);
            return Ok();
        }
    }
}
