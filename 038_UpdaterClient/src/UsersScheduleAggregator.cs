/*
 * Finds the earliest next run time across all file and database schedules of every authorized
 * user. It returns null when there are no users or no run times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AuthServices.Services.Interfaces;

namespace UpdaterClient
{
    public class UsersScheduleAggregator
    {
        private readonly IAuthorizedUsersService _authorizedUsersService;

        public UsersScheduleAggregator(IAuthorizedUsersService authorizedUsersService)
        {
            _authorizedUsersService = authorizedUsersService;
        }

        public DateTime? GetNextScheduleRunTime()
        {
            var usersFacades = _authorizedUsersService.GetAuthorizedUsers();
            if(!usersFacades.Any())
                return null;

            var runDateTimes = new List<DateTime?>();

            foreach (var userFacade in usersFacades)
            {
                var schedules = userFacade.ScheduleService.GetFileSchedules();
                var dbSchedules = userFacade.ScheduleService.GetDbSchedules();

                var scheduleList = new List<Schedules.Schedules.Schedule>(schedules);
                scheduleList.AddRange(dbSchedules);

                // Each schedule's next run time is looked up by id through that same user's
                // schedule service.
                scheduleList.ForEach(x => runDateTimes.Add(userFacade.ScheduleService.GetScheduleNextRunTime(x.Id)));
            }

            // Min over nullable values skips nulls and returns null for an empty or all-null list:
            // [null, 09:00, 08:30] gives 08:30.
            return runDateTimes.Min();

        }
    }
}
