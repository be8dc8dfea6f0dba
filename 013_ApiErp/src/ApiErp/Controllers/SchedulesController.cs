/*
 * Serves the schedules route. It fetches every schedule from the request's user facade and keeps
 * only those whose HasPredefinedName is true. ConverterHelper then turns the filtered list into
 * the response.
 */
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using ApiErp.Exceptions;
using ApiErp.Requests;
using ApiErp.Response;
using AuthServices.Services.Interfaces;
using NLog;
using Schedules;
using Schedules.Enums;

namespace ApiErp.Controllers
{
    public class SchedulesController : ControllerBase
    {
        [HttpGet]
        [Route(RoutePath.GetSchedules)]
        public IHttpActionResult Schedules(bool onlyPreDefinedSchedules)
        {
            var request = Request;
            var serviceFacade = GetServiceFacade(request);
            var schedules = serviceFacade.ScheduleService.GetDbSchedules();
            var result = ConverterHelper.ToScheduleResponse(schedules
                .Where(x => x.HasPredefinedName)
                .ToList());
            return Ok(result);
        }
    }
}
